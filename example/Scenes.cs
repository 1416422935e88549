/*
 * Registers one builder per scene name with the engine, which runs it when that scene loads; each
 * builder only creates named objects, parents them and gives scripts direct references to them.
 * Make places an object under an optional parent, Shown adds a Renderer to that, and Button adds a
 * box collider on top, so the builders are made from these three. MainScene reads the currentLevel
 * preference while it is built, so that preference must be set before the load; only level26 gets
 * the boss objects.
 */
using UnityEngine;

/// <summary>
/// The objects that the play scenes would hold (scenes are not written): each named and wired as the
/// scripts look them up, nothing more.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Each name is the key a scene load looks up; loading a name with no builder still clears
		// the old scene's root objects but creates nothing.
		Engine.RegisterScene("EmptyScene", BuildEmptyScene);
		Engine.RegisterScene("MainScene", BuildMainScene);
		Engine.RegisterScene("Credits", BuildCredits);
	}

	public static GameObject Make(string name, Transform parent = null, Vector3? localPosition = null)
	{
		var go = new GameObject(name);
		// The parent is set before the local position, so the position is taken relative to that
		// parent; with none given, the object sits at the parent's origin.
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = localPosition ?? Vector3.zero;
		return go;
	}

	static GameObject Shown(string name, Transform parent = null, Vector3? localPosition = null)
	{
		var go = Make(name, parent, localPosition);
		go.AddComponent<Renderer>();
		return go;
	}

	/// <summary>A visible object the main camera can click on.</summary>
	public static GameObject Button(string name, Transform parent, Vector3 localPosition)
	{
		var go = Shown(name, parent, localPosition);
		// The collider gives a click something to hit; every button gets the same 0.5 by 0.1 by
		// 0.3 box.
		go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.1f, 0.3f);
		return go;
	}

	static void BuildEmptyScene()
	{
		var loading = Make("EmptyScene");
		loading.AddComponent<GUITexture>();
		loading.AddComponent<EmptyScene>();
	}

	static void BuildMainScene()
	{
		// First in the scene, so that its Start makes the trigger tables before LoadLevel fills them.
		var manager = Make("GameplayManager");
		var camera = Make("Main Camera");
		// Tagged so that a lookup of the main camera by tag finds this object; the HUD items,
		// stars and banner below are its children.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		camera.AddComponent<CameraShake>();
		Shown("Thumbs", camera.transform);
		Shown("Thumbs2", camera.transform);
		Make("tiles");

		var leftFade = Make("LeftFadeHandle");
		Shown("LeftHandle", leftFade.transform);
		Shown("LeftShadow", leftFade.transform);
		var rightFade = Make("RightFadeHandle");
		Shown("RightHandle", rightFade.transform);
		Shown("RightShadow", rightFade.transform);

		// One effect object fills all eleven effect slots; if the load finds nothing, or something
		// that is not a GameObject, the as cast leaves every slot null.
		var effect = Resources.Load("Particles/Effect") as GameObject;
		var level = camera.AddComponent<LoadLevel>();
		level.LeftFadeHandle = leftFade;
		level.RightFadeHandle = rightFade;
		level.Explosion = level.Holopath = level.BeamUp = level.BeamDown = level.EMP = level.JumpBall = effect;
		level.PowerUp = level.Slow = level.Speed = level.Shield1 = level.Shield2 = effect;

		// HUD items sit in front of the camera, as children of it.
		var pauseButton = Button("PauseButton", camera.transform, new Vector3(2.4f, 1.2f, 3.5f));
		manager.AddComponent<AudioSource>();
		var gm = manager.AddComponent<GameplayManager>();
		gm.Star1 = Shown("Star1", camera.transform);
		gm.Star2 = Shown("Star2", camera.transform);
		gm.Star3 = Shown("Star3", camera.transform);
		gm.emptyStar1 = Shown("emptyStar1", camera.transform);
		gm.emptyStar2 = Shown("emptyStar2", camera.transform);
		gm.emptyStar3 = Shown("emptyStar3", camera.transform);
		gm.PauseButton = pauseButton;
		gm.OrbIcon = Shown("OrbIcon", camera.transform);
		gm.Orb = Make("OrbText", camera.transform).AddComponent<TextMesh>();

		var hud = Make("HUD");
		// The icons and gradients are children of the camera, not of the HUD object, and the HUD
		// script is given no references to them.
		foreach (var name in new[] { "Emp", "Laser", "Shield", "Slow", "Speed" })
		{
			Shown("Icon_" + name, camera.transform);
			Shown("Gradient_" + name, camera.transform);
		}
		Shown("Gradient_Holder", camera.transform);
		hud.AddComponent<HUD>();

		var pause = Make("PauseMenu");
		pause.AddComponent<AudioSource>();
		var menu = pause.AddComponent<PauseMenu>();
		menu.PauseButton = pauseButton;
		// The four pause buttons stand 0.6 apart on x, from -0.9 to 0.9; only the checkpoint
		// button is stored on the menu.
		Button("resumeGame", pause.transform, new Vector3(-0.9f, 0, 0));
		Button("retryStart", pause.transform, new Vector3(-0.3f, 0, 0));
		menu.checkpointButton = Button("retryCheckpoint", pause.transform, new Vector3(0.3f, 0, 0));
		Button("backMenu", pause.transform, new Vector3(0.9f, 0, 0));

		// The end screen eases to 3.05 right of, 41.6 below and 108.7 behind the camera; its
		// buttons are placed so that they then stand in the camera's view.
		var end = Make("EndScreen");
		end.AddComponent<AudioSource>();
		// With the eased position described above, the panel's x of -3.05 cancels the 3.05 to the
		// right, putting the panel level with the camera on x.
		var panel = Make("Panel", end.transform, new Vector3(-3.05f, 46.3f, 109.6f));
		var screen = end.AddComponent<EndScreen>();
		screen.Star1 = Shown("Star1", panel.transform);
		screen.Star2 = Shown("Star2", panel.transform);
		screen.Star3 = Shown("Star3", panel.transform);
		screen.required1 = Shown("required1", panel.transform);
		screen.required2 = Shown("required2", panel.transform);
		screen.required3 = Shown("required3", panel.transform);
		screen.required4 = Shown("required4", panel.transform);
		screen.Orb = Make("Orbs", panel.transform).AddComponent<TextMesh>();
		screen.Deaths = Make("Deaths", panel.transform).AddComponent<TextMesh>();
		screen.levelNameTextMesh = Make("LevelName", panel.transform).AddComponent<TextMesh>();
		// The end screen buttons form two rows: share, playNext and backMenu at z 0.3, the two
		// retry buttons at z -0.1; only playNext is stored on the script.
		Button("share", panel.transform, new Vector3(-0.9f, 0, 0.3f));
		screen.PlayNextButton = Button("playNext", panel.transform, new Vector3(-0.3f, 0, 0.3f));
		Button("backMenu", panel.transform, new Vector3(0.3f, 0, 0.3f));
		Button("retryFromStart", panel.transform, new Vector3(-0.3f, 0, -0.1f));
		Button("retryFromCheckpoint", panel.transform, new Vector3(0.3f, 0, -0.1f));

		Shown("EndscreenFade", camera.transform).AddComponent<EndscreenFade>();
		Shown("Flickering", camera.transform).AddComponent<Flickering>();

		// A flat box 3 below the origin, 40 wide and 4000 long, centred on z 0 so that it reaches
		// 2000 each way.
		var fall = Make("FallPlane", null, new Vector3(0, -3, 0));
		fall.AddComponent<BoxCollider>().size = new Vector3(40, 1, 4000);
		fall.AddComponent<DeathByFall>();

		// currentLevel is read at build time, so it must already hold level26 when MainScene loads
		// for the boss and gun to exist; otherwise gm.gun is never assigned here.
		if (PlayerPrefs.GetString("currentLevel") == "level26") BuildBoss(gm);

		var banner = Make("AchievementBanner", camera.transform, new Vector3(0, 1, 3));
		var achievements = banner.AddComponent<Achievements>();
		achievements.leftFrame = Shown("LeftFrame", banner.transform).transform;
		achievements.rightFrame = Shown("RightFrame", banner.transform).transform;
		achievements.Achievement = Shown("Achievement", banner.transform);
	}

	/// <summary>The boss fight's scene objects: the boss with its model, its path points and the player's gun, all over the gap between the lanes.</summary>
	static void BuildBoss(GameplayManager gm)
	{
		// The boss stands at x 0.5, midway between the point pairs at x 0 and 1; its trigger box
		// is 6 wide, so it covers x -2.5 to 3.5.
		var boss = Make("Endboss", null, new Vector3(0.5f, 1.5f, 14));
		boss.tag = "Endboss";
		var body = boss.AddComponent<BoxCollider>();
		body.isTrigger = true;
		body.size = new Vector3(6, 2, 2);
		var model = Shown("Endboss_model", boss.transform);
		model.AddComponent<AudioSource>();
		model.AddComponent<Animation>().clips = new[] { "laserToMine", "mineToStomp", "stompToLaser", "shootLaser", "dropMine", "stompTile" };
		Make("Endboss_Gun", Make("Endboss_rotate", model.transform).transform);
		var endboss = boss.AddComponent<Endboss>();
		GameObject Point(string name, float x, float y, float z)
		{
			var point = Make(name, null, new Vector3(x, y, z));
			point.AddComponent<EndbossMovingPoints>();
			return point;
		}
		// Four pairs, A at x 0 and B at x 1, stepping from z 12 for the first pair down to z 9 for
		// the fourth; the idle point is one unit above the boss at its x of 0.5 and z of 14.
		endboss.pointA1 = Point("pointA1", 0, 1.5f, 12); endboss.pointB1 = Point("pointB1", 1, 1.5f, 12);
		endboss.pointA2 = Point("pointA2", 0, 1.5f, 11); endboss.pointB2 = Point("pointB2", 1, 1.5f, 11);
		endboss.pointA3 = Point("pointA3", 0, 1.5f, 10); endboss.pointB3 = Point("pointB3", 1, 1.5f, 10);
		endboss.pointA4 = Point("pointA4", 0, 1.5f, 9); endboss.pointB4 = Point("pointB4", 1, 1.5f, 9);
		endboss.idlePoint = Point("idlePoint", 0.5f, 2.5f, 14);
		gm.gun = Shown("Gun", null, new Vector3(0.5f, 1, 1));
		gm.gun.AddComponent<EndbossMovingPoints>();
	}

	static void BuildCredits()
	{
		var camera = Make("Main Camera", null, new Vector3(0, 0, -10));
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		var title = Shown("Title");
		Shown("Fade", title.transform);
		title.AddComponent<Credits>().creditsRoll = Make("CreditsRoll");
		Button("BackButton", null, new Vector3(3, 2, 0));
	}
}
