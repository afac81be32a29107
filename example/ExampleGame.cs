/*
 * Entry point of the example. Register maps scene names and prefab paths to their builders; Start
 * loads StartScene and then advances Host one frame.
 */
using UnityEngine;

public static class ExampleGame
{
	public static void Register()
	{
		Host.RegisterScene("StartScene", StartScene.Create);
		Host.RegisterScene("LevelScene", LevelScene.Create);
		Dialogs.Register();
		PlayWorld.Register();
	}

	public static void Start()
	{
		Application.LoadLevel("StartScene");
		Host.RunFrames(1);
	}
}

