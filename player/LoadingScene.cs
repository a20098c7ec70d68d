// The loading scene (UILoadingScene) that ToolClass.LoadLevel goes through: a tip from the tips table on one of
// the backgrounds, the spinner and the running frames, and the kept objects its director calls (tables, ads).
using StandIn;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void RegisterLoading()
	{
		Driver.RegisterScene("UILoadingScene", BuildLoading);
	}

	static void BuildLoading()
	{
		SceneKit.XmlReader();
		new GameObject("HeyzapManager").AddComponent<HeyzapManager>();

		Transform canvas = SceneKit.Node("Canvas(Loading)", null).transform;
		UILoadingDirector loading = canvas.gameObject.AddComponent<UILoadingDirector>();
		loading.bgImage = SceneKit.Add<Image>("Image(BG)", canvas);
		loading.tipText = SceneKit.Text("Text(Tip)", canvas);
		SceneKit.Add<Image>("Image(Spinner)", canvas).gameObject.AddComponent<LoadingImg>();
		SequenceFrames frames = SceneKit.Add<Image>("Image(Frames)", canvas).gameObject.AddComponent<SequenceFrames>();
		frames.imgObj = frames.GetComponent<Image>();
		frames.sequenceFramesSprite = new Sprite[4];
		for (int i = 0; i < frames.sequenceFramesSprite.Length; i++)
			frames.sequenceFramesSprite[i] = Resources.Load<Sprite>("Images/Loading/Frame_" + (i + 1));
	}
}
