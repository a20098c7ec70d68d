// The home scene (UIHome) as its scene file held it: the kept objects (tables, ads, skins), the billing and the
// daily reset, the home director with its canvases (UIHomeTags.SubCanvasTags) and tips, the sounds and settings,
// the shop, mystery shop and skin store with their cell prefabs and store character; every control is bound to
// the scripts' handlers. The directors sit on objects of their own, which stay active while their canvases hide.
using System;
using System.Threading;
using ObveVo;
using StandIn;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static UIHomeTags;

public static partial class Scenes
{
	/// <summary>
	/// The home is built by BuildHome whenever the scene "UIHome" loads.
	/// </summary>
	static void RegisterHome()
	{
		Driver.RegisterScene("UIHome", BuildHome);
	}

	/// <summary>
	/// Lets the home start as the phone does while the user looks at it: frames run, in real time so that the
	/// privacy-version request can answer (offline it fails at once), until a canvas besides the background shows;
	/// at the latest the home's own 10 s fallback starts it; then one more frame, in which what the shown canvas holds
	/// starts (a follow button already rewarded hides). Does nothing outside the home or once it has started.
	/// </summary>
	public static void WaitForHomeStart()
	{
		UIHomeDirector home = UIHomeDirector.mInstance;
		// A reload makes a new director, which differs from s_StartedHome, so each loaded home is
		// waited for once.
		if (home == null || home == s_StartedHome) return;
		// 11 s leaves one second past the home's own 10 s fallback.
		float giveUp = Time.time + 11f;
		// The loop stops when the scene swaps the director out, when time runs out, or when some
		// canvas other than the background is active.
		while (UIHomeDirector.mInstance == home && Time.time < giveUp
			&& Array.TrueForAll(home.allCanvas, c => !c.activeSelf || c.name == SubCanvasTags.homeBGCanvas))
		{
			// Each frame also takes its step in wall-clock time; a 0.02 s step sleeps 20 ms.
			Thread.Sleep((int)(Driver.Step * 1000));
			Driver.Frame();
		}
		// The home is marked started before its last frame, so a call from within that frame
		// returns at once.
		s_StartedHome = home;
		Driver.Frame();
	}

	static UIHomeDirector s_StartedHome;

	static void BuildHome()
	{
		SceneKit.XmlReader();
		new GameObject("HeyzapManager").AddComponent<HeyzapManager>();
		new GameObject("SkinManager").AddComponent<SkinManager>();
		new GameObject("ServerTimeDirector").AddComponent<ServerTimeDirector>();
		// Purchases go the StoreBuy way.
		new GameObject("Purchaser").AddComponent<Purchaser>().purchaseWay = Purchaser.PurchaseWay.StoreBuy;
		new GameObject("JBEnum").AddComponent<JBEnum>();
		new GameObject("StringTest").AddComponent<StringTest>();
		// The atlas holds only the coin sprite.
		new GameObject("AtlasHelper").AddComponent<AtlasHelper>().sprites = new[] { Resources.Load<Sprite>("Images/Item/Coin") };

		UIAudios audios = new GameObject("UIAudios").AddComponent<UIAudios>();
		audios.bgmClip = Resources.Load<AudioClip>("Audios/HomeBGM");
		audios.UIClip_button = Resources.Load<AudioClip>("Audios/Button");
		// Music and click sounds get separate AudioSources, both children of the UIAudios object.
		audios.audioSource_bgm = SceneKit.Add<AudioSource>("AudioSource(BGM)", audios.transform);
		audios.audioSource_UI = SceneKit.Add<AudioSource>("AudioSource(UI)", audios.transform);

		// A scene button: its handler, then the click sound.
		Button Bind(Button b, UnityAction onClick)
		{
			// These are persistent listeners, as a saved scene stores them. The handler is added
			// before the click sound, so it runs first.
			UnityEventTools.AddPersistentListener(b.onClick, onClick);
			UnityEventTools.AddPersistentListener(b.onClick, audios.UIAudioButton);
			return b;
		}
		Button Btn(string name, Transform parent, UnityAction onClick) { return Bind(SceneKit.Button(name, parent), onClick); }
		// Only the background canvas is created active; the others stay hidden until the director
		// shows one.
		Transform Canvas(string name) { return SceneKit.Node(name, null, name == SubCanvasTags.homeBGCanvas).transform; }

		UIHomeDirector home = new GameObject("UIHomeDirector").AddComponent<UIHomeDirector>();
		home.gameObject.AddComponent<IphoneXUIAdapt>();
		// A separate SkinManager prefab is made for the director, apart from the SkinManager
		// object made above.
		home.skinManagerPrefab = Driver.Prefab(null, () => new GameObject("SkinManager", typeof(SkinManager)));

		Transform first = Canvas(SubCanvasTags.firstCanvas);
		home.firstnameIF = SceneKit.Input("InputField(Name)", first, home.OnFirstInputFieldValueChanged);
		home.firstCanvasErrorT = SceneKit.Text("Text(Error)", first, "Illegal or empty nickname!");
		Btn("Button(Create)", first, home.OnFirstCreateBtbPressed);

		Transform menu = Canvas(SubCanvasTags.mainMenuCanvas);
		menu.gameObject.AddComponent<IphoneXUIAdaptCenterNode>();
		// The nickname text is a child of the nickname button, which is bound to the nickname
		// click handler.
		home.nickNameT = SceneKit.Text("Text(NickName)", Btn("Button(NickName)", menu, home.OnHomeNickNameBtnClick).transform);
		Btn("Button(Multiplayer)", menu, home.OnMultiPlayerBtnPressed);
		Btn("Button(Shop)", menu, home.ToShopView);
		Btn("Button(Mystery)", menu, home.ToMysteryView);
		Btn("Button(WareHouse)", menu, home.ToWareHouseView);
		Btn("Button(Setting)", menu, home.ToSettingView);
		Btn("Button(MoreGame)", menu, home.ToMoreGameView);
		Btn("Button(Facebook)", menu, home.OpenURLFacebook);
		Btn("Button(Twitter)", menu, home.OpenURLTiwtter);
		Btn("Button(Mail)", menu, home.SendMail);
		// Each follow button carries its own SNSReward, whose buttonName tells the two apart. The
		// reward's OnClick is wired, then the click sound.
		foreach (SNSReward.ButtonName which in new[] { SNSReward.ButtonName.Facebook, SNSReward.ButtonName.Twitter })
		{
			Button follow = SceneKit.Button("Button(Follow" + which + ")", menu);
			SNSReward reward = follow.gameObject.AddComponent<SNSReward>();
			reward.buttonName = which;
			Bind(follow, reward.OnClick);
		}
		Button video = SceneKit.Button("Button(Video)", menu);
		UIUnityAdsInHome ads = video.gameObject.AddComponent<UIUnityAdsInHome>();
		// The red dot is a child of the video button and serves as the ads component's tip logo.
		ads.adsTipLogo = SceneKit.Add<Image>("Image(RedDot)", video.transform).gameObject;
		Bind(video, ads.AdsBtnPressed);
		// The screen-recording SDK is not in this build: its button and tip stay hidden, its prefabs empty.
		home.kamcordShowBtn = Btn("Button(Kamcord)", menu, home.EveryplayBtnPressed);
		home.kamcordShowBtn.gameObject.SetActive(false);
		home.videoTipsImg = SceneKit.Add<Image>("Image(VideoTips)", menu, false);
		// The recommended-app tip starts hidden; its open and close buttons live inside it.
		home.recommendAppTipNode = SceneKit.Node("Node(RecommendApp)", menu, false);
		Btn("Button(Open)", home.recommendAppTipNode.transform, home.OpenRecommendApp);
		Btn("Button(Close)", home.recommendAppTipNode.transform, home.CloseRecommendAppTipNode);

		Transform shop = Canvas(SubCanvasTags.shopCanvas);
		// The local Btn is passed as a delegate, so shop buttons get the same handler-then-sound
		// wiring.
		BuildShop(shop, home, Btn);

		Transform mystery = Canvas(SubCanvasTags.mysteryCanvas);
		UIMysteryDirector md = new GameObject("UIMysteryDirector").AddComponent<UIMysteryDirector>();
		md.mysteryCanvas = mystery.gameObject;
		md.MysteryCoinT = SceneKit.Text("Text(Coin)", mystery);
		md.refreshTimeT = SceneKit.Text("Text(RefreshTime)", mystery);
		Transform mGear = SceneKit.Node("Node(Gear)", mystery).transform;
		// The mystery shop has a single node, its gear node.
		md.MysteryNodes = new[] { mGear.gameObject };
		md.MysteryGearGrid = SceneKit.Node("Grid", mGear);
		md.MysteryGearGrid.AddComponent<ToggleGroup>();
		// The cell is named apart from the shop's, which is how GearPrefab tells the two kinds
		// apart.
		md.MysteryGearCellPrefab = GearCell("Toggle(MysteryGearCell)");
		md.unitImg = SceneKit.Add<Image>("Image(Unit)", mGear);
		md.unitNumberObj = SceneKit.Node("Node(UnitNumber)", mGear);
		md.MysteryGearOwnT = SceneKit.Text("Text(Own)", md.unitNumberObj.transform);
		// The handbook node starts hidden, with its text inside.
		md.unitHandbookObj = SceneKit.Node("Node(UnitHandbook)", mGear, false);
		md.handbookT = SceneKit.Text("Text(Handbook)", md.unitHandbookObj.transform);
		md.MysteryGearIntroT = SceneKit.Text("Text(Intro)", mGear);
		Btn("Button(Buy)", mGear, md.OnMysteryGearBuyBtnPressed);
		Btn("Button(Refresh)", mystery, md.OnMysteryGearRefreshBtnPressed);
		Btn("Button(Back)", mystery, md.BackToMainmenu);

		// The warehouse shows its panels by its tabs; the scene binds each tab to its panel's SetActive.
		Transform ware = Canvas(SubCanvasTags.wareHouseCanvas);
		ToggleGroup modes = ware.gameObject.AddComponent<ToggleGroup>();
		// The three mode toggles share one group and start with equip on. They have no handler.
		SceneKit.Toggle(WareHouseCanvasTags.equipToggle, ware, true, null, modes);
		SceneKit.Toggle(WareHouseCanvasTags.goodsToggle, ware, false, null, modes);
		SceneKit.Toggle(WareHouseCanvasTags.synthesizeToggle, ware, false, null, modes);
		ToggleGroup kinds = SceneKit.Node("Node(Tabs)", ware).AddComponent<ToggleGroup>();
		// Each row pairs a tab's name with its panel's name.
		string[,] tabs =
		{
			{ WareHouseCanvasTags.weaponToggle, WareHouseCanvasTags.weaponPlane }, { WareHouseCanvasTags.armorToggle, WareHouseCanvasTags.armorPlane },
			{ WareHouseCanvasTags.capeToggle, WareHouseCanvasTags.capePlane }, { WareHouseCanvasTags.petToggle, WareHouseCanvasTags.petPlane },
		};
		for (int i = 0; i < tabs.GetLength(0); i++)
		{
			// Only the first row's panel and tab start on, so the weapon panel shows first.
			GameObject panel = SceneKit.Node(tabs[i, 1], ware, i == 0);
			Toggle tab = SceneKit.Toggle(tabs[i, 0], kinds.transform, i == 0, null, kinds);
			// The toggle's bool goes straight to SetActive. Picking the armor tab turns the weapon
			// tab off, which hides its panel, and turns armor on, which shows its own.
			UnityEventTools.AddPersistentListener(tab.onValueChanged, panel.SetActive);
		}
		Btn("Button(Back)", ware, home.ToMainMenuView);

		Transform setting = Canvas(SubCanvasTags.settingCanvas);
		// The audio toggles sit on UIAudios but call the home director's handlers. All three start
		// on.
		audios.toggle_bgm = SceneKit.Toggle("Toggle(Music)", setting, true, home.OnSetttingBGMToggleValueChanged);
		audios.toggle_UI = SceneKit.Toggle("Toggle(Sound)", setting, true, home.OnSetttingUIToggleValueChanged);
		audios.toggle_View = SceneKit.Toggle("Toggle(FirstView)", setting, true, home.OnSetttingFirstViewToggleValueChanged);
		// Face camera starts off. The setting's object is the toggle's own object.
		home.faceCameraToggle = SceneKit.Toggle("Toggle(FaceCamera)", setting, false, home.OnSetttingFaceCamToggleValueChanged);
		home.faceCameraSettingObj = home.faceCameraToggle.gameObject;
		Btn("Button(Privacy)", setting, home.ToEulaView);
		Btn("Button(PrivacyData)", setting, home.OnProcessPrivacyDataBtnPressed);
		// The privacy-data panel starts hidden. Its three buttons are inside it, as is the
		// game-data panel's pair below.
		home.processPrivacyDataNode = SceneKit.Node("Node(PrivacyData)", setting, false);
		Btn("Button(UnityData)", home.processPrivacyDataNode.transform, home.OnProcessUnityDataBtnPressed);
		Btn("Button(AdsData)", home.processPrivacyDataNode.transform, home.OnProcessAdsDataBtnPressed);
		Btn("Button(Close)", home.processPrivacyDataNode.transform, home.OnCloseProcessPrivacyDataBtnPressed);
		Btn("Button(GameData)", setting, home.OnProcessGameDataBtnPressed);
		home.processGameDataNode = SceneKit.Node("Node(GameData)", setting, false);
		Btn("Button(Delete)", home.processGameDataNode.transform, home.OnDeleteGameDataBtnPressed);
		Btn("Button(Close)", home.processGameDataNode.transform, home.OnCloseProcessGameDataBtnPressed);
		Btn("Button(Back)", setting, home.ToMainMenuView);

		// The EULA canvas holds no controls, yet it is listed in allCanvas below.
		Transform eula = Canvas(SubCanvasTags.eulaCanvas);

		Transform more = Canvas(SubCanvasTags.moreGameCanvas);
		home.moregame_grid = SceneKit.Node("Grid", more);
		UnityAction[] games =
		{
			home.OnMoreGameGame0GetBtnPressed, home.OnMoreGameGame1GetBtnPressed, home.OnMoreGameGame2GetBtnPressed,
			home.OnMoreGameGame3GetBtnPressed, home.OnMoreGameGame4GetBtnPressed, home.OnMoreGameGame5GetBtnPressed,
		};
		// Button(Game i) is bound to handler i, six in all.
		for (int i = 0; i < games.Length; i++) Btn("Button(Game" + i + ")", home.moregame_grid.transform, games[i]);
		Btn("Button(Back)", more, home.ToMainMenuView);

		Transform bg = Canvas(SubCanvasTags.homeBGCanvas);
		// The background image is the only child of the only canvas created active.
		SceneKit.Add<Image>("Image(BG)", bg);

		Transform gdpr = Canvas(SubCanvasTags.gdprCanvas);
		// Agree starts off. The OK button is kept in a field as well as bound.
		home.gdprOKToggle = SceneKit.Toggle("Toggle(Agree)", gdpr, false, home.OnGDRPToggleValueChanged);
		home.gdrpOKBtn = Btn("Button(OK)", gdpr, home.CloseGDPRCanvas);
		Btn("Button(PrivacyPolicy)", gdpr, home.OpenPrivacyPolicy);
		Btn("Button(Terms)", gdpr, home.OpenUserAgreement);

		// WaitForHomeStart scans these ten canvases.
		home.allCanvas = Array.ConvertAll(new[] { first, menu, shop, mystery, ware, setting, eula, more, bg, gdpr }, t => t.gameObject);

		// The tips lie over every canvas; the scripts give their main buttons their listeners at run time.
		Transform tips = SceneKit.Node("Canvas(Tips)", null).transform;
		// Each tip is created hidden under the tips root. The assignment inside the parentheses
		// stores the tip's node in its field and hands on its transform.
		Transform general = (home.tips_generalTipNodeObj = SceneKit.Node("Tip(General)", tips, false)).transform;
		home.tips_generalIntroT = SceneKit.Text("Text(Intro)", general);
		Btn("Button(Close)", general, home.TipsExit);
		Transform generalButton = (home.tips_generalButtonTipNodeObj = SceneKit.Node("Tip(GeneralButton)", tips, false)).transform;
		home.tips_generalButtonIntroT = SceneKit.Text("Text(Intro)", generalButton);
		// This button gets no Bind here, so it has neither handler nor click sound until one is
		// given.
		home.tips_generalButtonBtn = SceneKit.Button("Button(OK)", generalButton);
		home.tips_generalButtonT = SceneKit.Text("Text", home.tips_generalButtonBtn.transform);
		home.tips_generalButtonTipCloseBtnObj = Btn("Button(Close)", generalButton, home.TipsExit).gameObject;
		Transform purchase = (home.tips_purchaseTipNodeObj = SceneKit.Node("Tip(Purchase)", tips, false)).transform;
		home.tips_purchaseIIntroT = SceneKit.Text("Text(Intro)", purchase);
		home.tips_purchaseNameT = SceneKit.Text("Text(Name)", purchase);
		home.tips_purchasePriceT = SceneKit.Text("Text(Price)", purchase);
		home.tips_purchaseLogoImg = SceneKit.Add<Image>("Image(Logo)", purchase);
		home.tips_purchaseBtn = SceneKit.Button("Button(Buy)", purchase);
		Btn("Button(Close)", purchase, home.TipsExit);
		home.tips_loadingObj = SceneKit.Node("Tip(Loading)", tips, false);
		// The spinner image carries LoadingImg.
		SceneKit.Add<Image>("Image(Spinner)", home.tips_loadingObj.transform).gameObject.AddComponent<LoadingImg>();
		Transform input = (home.tips_generalInputFieldObj = SceneKit.Node("Tip(InputField)", tips, false)).transform;
		home.tips_generalInputfieldIntroT = SceneKit.Text("Text(Intro)", input);
		home.Tips_generalIF = SceneKit.Input("InputField(Name)", input, home.OnTipsInputFieldIFVauleChanged);
		home.Tips_generalInputFieldErrorT = SceneKit.Text("Text(Error)", input, "Illegal or empty nickname!");
		home.tips_generalInputFieldBtn = SceneKit.Button("Button(OK)", input);
		Btn("Button(Close)", input, home.TipsExit);
		Transform pack = (home.tips_newPlayerPackObj = SceneKit.Node("Tip(NewPlayerPack)", tips, false)).transform;
		// The starter pack tip's text is fixed at build time. Its claim button is left unwired.
		SceneKit.Text("Text(Intro)", pack, "Starter pack: a Cop Card, a Spy Card, a Sprint, a Rage and a Recovery Potion, two Gems of each level!");
		home.tips_newPlayerPackBtn = SceneKit.Button("Button(Claim)", pack);
	}

	/// <summary>The shop canvas: gear, skin and bag tabs, with its director, the skin store and the store character.</summary>
	static void BuildShop(Transform shop, UIHomeDirector home, Func<string, Transform, UnityAction, Button> Btn)
	{
		// The shop director, skin store and store character each get their own scene object
		// outside the shop canvas.
		UIShopDirector sd = new GameObject("UIShopDirector").AddComponent<UIShopDirector>();
		UISkinManagerInStore ss = new GameObject("UISkinManagerInStore").AddComponent<UISkinManagerInStore>();
		UIShopCharacter character = new GameObject("ShopCharacter").AddComponent<UIShopCharacter>();
		character.gameObject.AddComponent<ActRotatorExample>();
		// The store character's renderer is a Character built under it.
		character.pRenderer = Character(character.transform);
		// The skin camera has no parent and starts inactive.
		sd.skinCamera = SceneKit.Add<Camera>("SkinCamera", null, false).gameObject;

		sd.shopCoinT = SceneKit.Text("Text(Coin)", shop);
		Btn("Button(Back)", shop, sd.BackToMainmenu);
		ToggleGroup tabs = shop.gameObject.AddComponent<ToggleGroup>();
		// All three tabs share one group and one handler. Gear starts on, and the skin store keeps
		// the skin tab.
		ss.skinToggle = SceneKit.Toggle(ShopCanvasTags.skinToggle, shop, false, sd.OnShopTabToggleVualeChange, tabs);
		SceneKit.Toggle(ShopCanvasTags.gearToggle, shop, true, sd.OnShopTabToggleVualeChange, tabs);
		SceneKit.Toggle(ShopCanvasTags.bagToggle, shop, false, sd.OnShopTabToggleVualeChange, tabs);
		Transform skin = SceneKit.Node(ShopCanvasTags.skinNode, shop).transform;
		Transform gear = SceneKit.Node(ShopCanvasTags.gearNode, shop).transform;
		Transform bag = SceneKit.Node(ShopCanvasTags.bagNode, shop).transform;
		// The nodes are listed in the same order as the tabs: skin, gear, bag.
		sd.shopNodes = new[] { skin.gameObject, gear.gameObject, bag.gameObject };

		sd.shopGearGrid = SceneKit.Node("Grid", gear);
		sd.shopGearGrid.AddComponent<ToggleGroup>();
		sd.shopGearCellPrefab = GearCell("Toggle(ShopGearCell)");
		Transform unit = SceneKit.Node("Node(Unit)", gear).transform;
		sd.unitImg = SceneKit.Add<Image>("Image(Unit)", unit);
		sd.shopGearUnitNumObj = SceneKit.Node("Node(Num)", unit);
		sd.shopGearOwnT = SceneKit.Text("Text(Own)", sd.shopGearUnitNumObj.transform);
		sd.shopGearUnitActiveObj = SceneKit.Node("Node(Active)", unit, false);
		sd.unitActiveT = SceneKit.Text("Text(Active)", sd.shopGearUnitActiveObj.transform);
		sd.weaponImgsObj = SceneKit.Node("Node(WeaponImgs)", unit, false);
		sd.armorImgsObj = SceneKit.Node("Node(ArmorImgs)", unit, false);
		sd.shopGearIntroT = SceneKit.Text("Text(Intro)", gear);
		Btn("Button(Buy)", gear, sd.OnShopGearBuyBtnPressed);
		// Restore lives in the shop's gear node, but the home director holds its object.
		home.RestoreObj = Btn("Button(Restore)", gear, sd.Restore).gameObject;

		sd.shopBagGrid = SceneKit.Node("Grid", bag);
		sd.shopBagItemPrefab = ItemCell();
		sd.shopBagItemIntroT = SceneKit.Text("Text(Intro)", bag);

		// The skin tab's controls belong to the skin store; the shop director's own skin fields name the same objects.
		ss.skinNameText = sd.skinNameT = SceneKit.Text("Text(Name)", skin);
		Btn("Button(Left)", skin, ss.OnShopSkinLeft);
		Btn("Button(Right)", skin, ss.OnShopSkinRight);
		ss.buyNode = sd.shopSkinBuyNode = SceneKit.Node("Node(Buy)", skin);
		ss.shopSkinPriceText = sd.shopSkinPriceT = SceneKit.Text("Text(Price)", ss.buyNode.transform);
		Btn("Button(Buy)", ss.buyNode.transform, ss.OnShopSkinBuyBtnPressed);
		ss.equipBtn = sd.shopSkinEquipBtn = Btn("Button(Equip)", skin, ss.OnShopSkinEquipBtnPressed).gameObject;
		ss.equipStatusImg = sd.equipStatusImg = SceneKit.Add<Image>("Image(Equipped)", skin);
		// The lock image is a child of the Custom button; only the image's object is kept.
		ss.lockLogoObj = SceneKit.Add<Image>("Image(Lock)", Btn("Button(Custom)", skin, ss.CustomSkinrBtnPressed).transform).gameObject;
		// The custom-edit and skin-master nodes start hidden, with their buttons inside.
		ss.customSkinEditNode = SceneKit.Node("Node(CustomEdit)", skin, false);
		Btn("Button(Edit)", ss.customSkinEditNode.transform, ss.EditBtnPressed);
		Btn("Button(Delete)", ss.customSkinEditNode.transform, ss.DeleteBtnPressed);
		ss.skinMasterQuickPurchaseNode = SceneKit.Node("Node(SkinMaster)", skin, false);
		Btn("Button(Buy)", ss.skinMasterQuickPurchaseNode.transform, ss.BuySkinMasterBtnPressed);
		Btn("Button(Later)", ss.skinMasterQuickPurchaseNode.transform, ss.BuyLaterBtnPressed);
	}

	/// <summary>A character for REPlayerRenderer: the six parts and the eight armor parts with their renderers, and
	/// the held item in the right hand (hidden while the hand is empty).</summary>
	public static REPlayerRenderer Character(Transform parent, string name = "Player")
	{
		// The root is named by the name argument, "Player" unless one is given.
		GameObject player = SceneKit.Node(name, parent);
		Transform Part(string name, Transform p)
		{
			// Each part is a node with a MeshRenderer, nested under the part passed in.
			Transform t = SceneKit.Node(name, p).transform;
			t.gameObject.AddComponent<MeshRenderer>();
			return t;
		}
		REPlayerRenderer r = player.AddComponent<REPlayerRenderer>();
		r.HeadObj = Part("Head", player.transform);
		r.BodyObj = Part("Body", player.transform);
		r.LArmObj = Part("LArm", player.transform);
		r.RArmObj = Part("RArm", player.transform);
		r.LLegObj = Part("LLeg", player.transform);
		r.RLegObj = Part("RLeg", player.transform);
		// Each armor part is a child of its limb, so it moves with it. Each leg carries two: leg
		// armor and a boot.
		r.ArmorHeadObj = Part("ArmorHead", r.HeadObj);
		r.ArmorBodyObj = Part("ArmorBody", r.BodyObj);
		r.ArmorLArmObj = Part("ArmorLArm", r.LArmObj);
		r.ArmorRArmObj = Part("ArmorRArm", r.RArmObj);
		r.ArmorLLegObj = Part("ArmorLLeg", r.LLegObj);
		r.ArmorRLegObj = Part("ArmorRLeg", r.RLegObj);
		r.ArmorLBootObj = Part("ArmorLBoot", r.LLegObj);
		r.ArmorRBootObj = Part("ArmorRBoot", r.RLegObj);
		REItemRenderer item = player.AddComponent<REItemRenderer>();
		// The item node hangs from the right arm.
		item.itemObj = Part("Item", r.RArmObj);
		// The item is at the arm's end and lies along the arm, which first person points where the camera
		// looks: a bow's arrow leaves along its item's (-1, 1, 0).
		item.itemObj.localPosition = new Vector3(0f, -0.75f, 0f);
		item.itemObj.localEulerAngles = new Vector3(0f, 90f, 135f);
		item.itemObj.gameObject.SetActive(false);
		return r;
	}

	/// <summary>The gear cell prefab of the shop and of the mystery shop; GearPrefab tells them apart by name.</summary>
	static GameObject GearCell(string name)
	{
		// The closure keeps the name, so the shop and mystery prefabs build separate cells from
		// one recipe.
		return Driver.Prefab(null, () =>
		{
			// The cell toggle starts off, with no handler and no group.
			Toggle toggle = SceneKit.Toggle(name, null, false);
			Transform t = toggle.transform;
			GearPrefab cell = toggle.gameObject.AddComponent<GearPrefab>();
			cell.logoImg = SceneKit.Add<Image>("Image(Logo)", t);
			cell.nameT = SceneKit.Text("Text(Name)", t);
			cell.costT = SceneKit.Text("Text(Cost)", t);
			// The shop discount, mystery discount and bell start hidden.
			cell.shopGear_discountObj = SceneKit.Node("Node(Discount)", t, false);
			cell.shopGear_discountT = SceneKit.Text("Text(Discount)", cell.shopGear_discountObj.transform);
			cell.mysteryGear_discountObj = SceneKit.Node("Node(MysteryDiscount)", t, false);
			cell.mysteryGear_discountT = SceneKit.Text("Text(Discount)", cell.mysteryGear_discountObj.transform);
			cell.bellLogo = SceneKit.Add<Image>("Image(Bell)", t, false);
			// Each change of the toggle calls OnGearToggleChoose with the cell's own toggle as a
			// fixed argument, not with the new bool.
			UnityEventTools.AddObjectPersistentListener(toggle.onValueChanged, cell.OnGearToggleChoose, toggle);
			return toggle.gameObject;
		});
	}

	/// <summary>The bag item cell prefab: the shop gives its button a listener per cell.</summary>
	static GameObject ItemCell()
	{
		return Driver.Prefab(null, () =>
		{
			// The button has no listener at build time; cell.btn points to it.
			Button button = SceneKit.Button("Button(ItemCell)", null);
			ItemPrefab cell = button.gameObject.AddComponent<ItemPrefab>();
			cell.btn = button;
			cell.logoImage = SceneKit.Add<Image>("Image(Logo)", button.transform);
			// The piece background starts hidden.
			cell.pieceBg = SceneKit.Add<Image>("Image(PieceBg)", button.transform, false);
			cell.numText = SceneKit.Text("Text(Num)", button.transform);
			return button.gameObject;
		});
	}
}
