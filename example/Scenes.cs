/*
 * Stands in for the level scene files: Engine calls Build through SceneBuilder each time it loads
 * a level, after removing the objects that are not kept. BuildLevel gives every object a script
 * may look up with GameObject.Find its name, wires the buttons' clicks to the Game_Controller and
 * makes the three die prefabs, which stay outside the scene and are handed to three spawn points.
 * Click, Tap and Fall take the place of the player's input and of the physics that would drop a
 * die into the kill zone.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part that Unity plays from the scene files: it builds the intro and any "LevelNN"
/// level in code, and turns the player's taps and the dice's falls into what the scripts receive.
/// A level holds a white die with a red die on it and Mo Green beside them.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// For example, "Level01" starts with "Level" and has the digit '0' at index 5, so it gets a
	/// level; a name of any other shape builds nothing.
	/// </summary>
	public static void Build(string level)
	{
		if (level == "Intro")
		{
			// A logoDisplayTime of 2 is shorter than the 2.5 seconds that Program.cs runs after
			// loading Intro and before it clicks PlayButton.
			IntroController intro = new GameObject("IntroController").AddComponent<IntroController>();
			intro.levelToLoad = "Level01";
			intro.logoDisplayTime = 2;
		}
		else if (level.StartsWith("Level") && char.IsDigit(level[5]))
			BuildLevel();
	}

	static void BuildLevel()
	{
		// The sound managers are kept across levels once they exist.
		if (GameObject.Find("SOUND_MANAGER") == null)
		{
			// VOICEOVERS hangs under SOUND_MANAGER, and the controller's SFXManager below finds it
			// by name, so both managers share its AudioSource whether it is made here or was made
			// earlier.
			GameObject soundManager = new GameObject("SOUND_MANAGER");
			GameObject voiceovers = new GameObject("VOICEOVERS");
			voiceovers.transform.parent = soundManager.transform;
			Sounds(soundManager, voiceovers.AddComponent<AudioSource>());
		}
		if (GameObject.Find("MusicManagerActive") == null)
			new GameObject("MusicManagerActive").AddComponent<AudioSource>();

		GameObject controller = new GameObject("GAME_CONTROLLER");
		controller.AddComponent<Game_Controller>();
		Sounds(controller, GameObject.Find("VOICEOVERS").GetComponent<AudioSource>());

		// Only names and component types matter here: each object carries just the NGUI component
		// that may be read from it, and the plain objects below hold only their Transform.
		foreach (string name in new[] { "TimeTextObj", "PowerUpChoiceText", "YouLostText", "MovesLeftTextObject", "PlayerLivesTextObject",
			"PointsTextObj", "ObjectiveText", "PowerUpConfirmText", "MakeItRainPowerupCount", "AddMovesPowerUpCount", "AddMovesPowerUpCount2",
			"FreezePowerUpCount", "ShieldPowerUpCount", "RemoveRedPowerUpCount", "Score", "HighScore", "BonusScores", "ScoreCaptions", "NewHighScore" })
			new GameObject(name).AddComponent<UILabel>();
		foreach (string name in new[] { "TimeAttackTimeBar", "PointsProgressBar" })
			new GameObject(name).AddComponent<UISlider>();
		foreach (string name in new[] { "LivesWindow", "PowerupsWindow", "WinLossWindow", "LevelWonBackground", "LevelLostBackground", "WinFX",
			"PARTICLE_OBJECTS", "BonusScoreFX", "RainSpecialFX", "ShieldSpecialFX", "FireOutSmoke", "PinwheelPanel", "PauseMenu",
			"PowerUpPurchaseWindow", "FullLivesText", "RateGame", "SkipLevel", "RemoveAds", "Extinguish", "PowerupsBG", "UICamera",
			"MainMenuReturnButton", "RotateLeft_Button", "RotateRight_Button", "GAMEOBJECT_CONTAINER", "Camera_World_Rotater" })
			new GameObject(name);

		GameObject timeAttackLabel = new GameObject("TimeAttackLabel");
		timeAttackLabel.AddComponent<UILabel>();
		timeAttackLabel.AddComponent<TweenScale>();
		timeAttackLabel.AddComponent<TweenAlpha>();
		GameObject bonusPoints = new GameObject("BonusPointsTextObject");
		bonusPoints.AddComponent<UILabel>();
		bonusPoints.AddComponent<TweenPosition>();
		bonusPoints.AddComponent<TweenAlpha>();
		bonusPoints.AddComponent<TweenScale>();
		new GameObject("INTRO_WINDOW_GROUP").AddComponent<Animation>();

		// A click reaches the button's UIButtonMessage, which sends the function name to the
		// controller, so a click on PlayButton becomes SendMessage("StartLevel") on
		// GAME_CONTROLLER.
		Button("PlayButton", "StartLevel", controller);
		Button("NextLevelButton", "LoadNextLevel", controller);
		Button("ReplayLevelButton", "ReloadLevel", controller);
		Button("AddMoves2", "AddMovesPowerUp", controller);
		Button("YesButton", null, controller).AddComponent<UIButton>();
		Button("ShareForALife", "ShareForALife", controller).AddComponent<ShareForLifeFB>();

		GameObject loadingPanel = new GameObject("LoadingPanel");
		// The panel and the pinwheel's rotation start disabled, and Engine runs Update only on
		// enabled scripts.
		loadingPanel.AddComponent<UIPanel>().enabled = false;
		GameObject pinwheel = new GameObject("Pinwheel");
		pinwheel.transform.parent = loadingPanel.transform;
		pinwheel.AddComponent<SM_rotateThis>().enabled = false;

		// The MainCamera tag lets Camera.main find this camera; a tap at the white die's point
		// (0,0,0) then casts a ray from (0,0,-10) along +z, through the die.
		GameObject camera = new GameObject("3D_Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();

		// Engine.Prefab leaves each die out of the scene, so it neither updates nor is found by
		// name; its spawned copies get "(Clone)" added to their names, which Program.cs relies on.
		GameObject white = Die("White_Game_Piece", "WhiteDice");
		white.AddComponent<DiceDestruction>().ParticleFX = Engine.Prefab("PopFX");
		white.AddComponent<FrozenDiceScript>().frozenParticleFX = Engine.Prefab("FrozenFX");
		GameObject red = Die("Red_Game_Piece", "RedDice");
		red.AddComponent<RemoveRedDie>();
		GameObject green = Die("Green_Game_Piece", "GreenDice");
		green.AddComponent<ShieldGreenDice>().shieldSpecialFX = Engine.Prefab("ShieldFX");
		green.GetComponent<Die_Control>().faceType = FaceType.Happy;

		// The red die sits one unit above the white one at the origin, and the green one is two
		// units to the side.
		Spawn(new Vector3(0, 0, 0), DiceType.White, FallingType.None, white, red, green);
		Spawn(new Vector3(0, 1, 0), DiceType.Red, FallingType.Left, white, red, green);
		Spawn(new Vector3(2, 0, 0), DiceType.Green, FallingType.Right, white, red, green);

		GameObject killZone = new GameObject("KillZone");
		killZone.transform.position = new Vector3(0, -20, 0);
		killZone.AddComponent<DiceKillZone>();
	}

	/// <summary>An SFXManager and its AudioSource, with a blank clip for each sound, named after it.</summary>
	public static SFXManager Sounds(GameObject owner, AudioSource voiceovers)
	{
		// Every public AudioClip field gets a blank clip named after the field, so a sound that is
		// played shows up in the log under that name.
		SFXManager sfx = owner.AddComponent<SFXManager>();
		owner.AddComponent<AudioSource>();
		foreach (FieldInfo field in typeof(SFXManager).GetFields())
			if (field.FieldType == typeof(AudioClip))
				field.SetValue(sfx, new AudioClip { name = field.Name });
		sfx.voiceoversSource = voiceovers;
		return sfx;
	}

	static GameObject Button(string name, string functionName, GameObject target)
	{
		GameObject button = new GameObject(name);
		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
		return button;
	}

	static GameObject Die(string name, string tag)
	{
		GameObject die = Engine.Prefab(name);
		die.tag = tag;
		die.AddComponent<Collider>();
		die.AddComponent<Rigidbody>();
		die.AddComponent<ConstantForce>();
		die.AddComponent<Renderer>();
		// materialObject points at the prefab itself; Engine.Clone turns that reference into the
		// clone, so each copy refers to itself.
		die.AddComponent<Die_Control>().materialObject = die;
		return die;
	}

	static void Spawn(Vector3 position, DiceType diceType, FallingType fallType, GameObject white, GameObject red, GameObject green)
	{
		GameObject point = new GameObject("SpawnPoint");
		point.tag = "SpawnPoint";
		point.transform.position = position;
		SpawnPoints spawn = point.AddComponent<SpawnPoints>();
		spawn.diceType = diceType;
		spawn.fallType = fallType;
		spawn.fallingIntensity = 5;
		spawn.whitePrefab = white;
		spawn.redPrefab = red;
		spawn.timedRedPrefab = red;
		spawn.greenPrefab = green;
	}

	/// <summary>A click on an NGUI button.</summary>
	public static void Click(string button)
	{
		GameObject.Find(button).SendMessage("OnClick");
	}

	/// <summary>A tap, on the next frame, at the die's point on the screen.</summary>
	public static void Tap(string die)
	{
		Engine.Click(GameObject.Find(die).transform.position);
	}

	/// <summary>Reports, as physics would, that the die fell into the kill zone below the table.</summary>
	public static void Fall(string die)
	{
		// The die's Collider goes as the argument of OnTriggerEnter; DiceKillZone then counts the
		// die by its tag and destroys it.
		GameObject.Find("KillZone").SendMessage("OnTriggerEnter", GameObject.Find(die).GetComponent<Collider>());
	}
}
