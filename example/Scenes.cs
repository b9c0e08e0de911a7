// The scenes and prefabs the game loads, put together in code as the scene files would hold them.
// Scene 0 is the loading scene; scene 1 is the game scene (Menus and World); Prefabs holds
// "lev_1" … "lev_20" and "NewPlane".
using UnityEngine;

static class Scenes
{
	public static void Register()
	{
		Player.RegisterScene(0, LoadingScene);
		Player.RegisterScene(1, GameScene);
		Prefabs.Register();
	}

	static void LoadingScene()
	{
		Scene.New<GoogleAnalytics>("GoogleAnalytics", null, g => g.BundleID = "com.example.flightgame");
		GameObject ui = Scene.Obj("UI Root");
		UILabel progress = Scene.Label("ProgressPercent", ui, "Loading..");
		Scene.Add<LoadingScript>(ui, l => l.ProgressPercent = progress);
	}

	static void GameScene()
	{
		Menus.Build();
		World.Build();
		Menus.Wire();
		World.Wire();
	}
}
