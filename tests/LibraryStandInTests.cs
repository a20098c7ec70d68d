using DG.Tweening;
using StandIn;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class LibraryStandInTests
{
	class Spinner : MonoBehaviour
	{
		void Start() { transform.DORotate(new Vector3(0, 0, -135), 1, RotateMode.Fast).SetLoops(-1, LoopType.Incremental); }
	}

	[Fact]
	public void IncrementalEndlessRotationAddsTheTurnEveryLoop()
	{
		Driver.Reset();
		var go = new GameObject("spinner");
		go.AddComponent<Spinner>();
		Driver.Frame();
		Driver.Run(1f);
		Assert.Equal(225, go.transform.eulerAngles.z, 0.01);
		Driver.Run(2f);
		Assert.Equal(315, go.transform.eulerAngles.z, 0.01);
	}

	class Listener : IStoreListener
	{
		public IStoreController controller;
		public string log = "";
		public void OnInitializeFailed(InitializationFailureReason error) { log += "init failed;"; }
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) { log += "paid " + e.purchasedProduct.definition.id + ";"; return PurchaseProcessingResult.Complete; }
		public void OnPurchaseFailed(Product i, PurchaseFailureReason p) { log += "failed " + i.definition.id + ";"; }
		public void OnInitialized(IStoreController c, IExtensionProvider extensions) { controller = c; }
	}

	[Fact]
	public void PurchaseIsUnpaidUnlessTheTestPaidForItOnce()
	{
		Driver.Reset();
		var listener = new Listener();
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		builder.AddProduct("coins", ProductType.Consumable, new IDs { { "coins", GooglePlay.Name } });
		UnityPurchasing.Initialize(listener, builder);
		listener.controller.InitiatePurchase("coins");
		StandInStore.MarkPaid("coins");
		listener.controller.InitiatePurchase("coins");
		listener.controller.InitiatePurchase("coins");
		Assert.Equal("failed coins;paid coins;failed coins;", listener.log);
	}
}
