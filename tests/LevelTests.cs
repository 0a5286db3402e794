/*
 * Plays levels through Game_Controller as a player would: each test loads a level with
 * EngineTest's helpers, may change the controller before its first frame, then clicks, taps dice,
 * sends controller messages and runs simulated seconds. Results are read back from controller
 * fields, PlayerPrefs, the engine log and objects found by name. Prefs set before Level or Started
 * act as the saved state the level reads at its start.
 */
using UnityEngine;
using Xunit;

public class LevelTests : EngineTest
{
	/// <summary>
	/// Names the spawned dice get as prefab clones; every test finds its dice by these names.
	/// </summary>
	const string White = "White_Game_Piece(Clone)", Red = "Red_Game_Piece(Clone)", Green = "Green_Game_Piece(Clone)";

	[Fact]
	public void LevelStartReadsPowerUpsGivesTenLivesAndPlayRollsTheIntroOutWithTheBanner()
	{
		PlayerPrefs.SetInt("freezePowerUpAmount", 1);
		Game_Controller game = Level();
		Assert.Equal(1, game.freezePowerUp);
		Assert.Equal(10, game.playerLives);
		Assert.Equal("Knock all the\nred dice off the\ntable and spare\nMo Green!", game.objectiveTextObject.text);
		Assert.True(game.introWindowGroup.active);

		// Play rolls the intro out; 1.2 simulated seconds let the roll-out finish before the
		// window and banner are checked.
		Scenes.Click("PlayButton");
		Engine.Run(1.2f);
		Assert.True(Logged("Animation Intro_Window_Roll_Out"));
		Assert.False(game.introWindowGroup.active);
		Assert.True(Logged("AdMob.createBanner"));
	}

	[Fact]
	public void ATimeAttackLevelNamesItsTimeAndRemovedAdsShowNoBanner()
	{
		PlayerPrefs.SetString("RemovedAds", "true");
		// The setup runs before the first frame, so the objective uses the 20-second target.
		Game_Controller game = Started(g => { g.timeAttackMode = true; g.targetTimeForTimeAttack = 20; });
		Assert.Equal("Get rid of the\nred dice before\nthey explode in\n20 seconds!", game.objectiveTextObject.text);
		Assert.False(Logged("AdMob.createBanner"));
	}

	[Fact]
	public void NoLivesLeftOpensTheLivesWindowInsteadOfTheIntro()
	{
		PlayerPrefs.SetInt("PlayerLives", 0);
		Game_Controller game = Level();
		Assert.True(game.livesWindow.active);
		Assert.False(game.introWindowGroup.active);
	}

	[Fact]
	public void EachSpawnPointMakesItsDieUnderTheContainerPushedByItsFallType()
	{
		Level();
		foreach (string die in new[] { White, Red, Green })
			Assert.Equal("GAMEOBJECT_CONTAINER", GameObject.Find(die).transform.parent.name);
		// Red spawns at height 1; red is pushed toward -x with +z torque, green the mirror way,
		// white not sideways.
		Assert.Equal(1, GameObject.Find(Red).transform.position.y);
		ConstantForce left = GameObject.Find(Red).rigidbody.constantForce, right = GameObject.Find(Green).rigidbody.constantForce;
		Assert.Equal(-10, left.force.x);
		Assert.Equal(5, left.relativeTorque.z);
		Assert.Equal(10, right.force.x);
		Assert.Equal(-5, right.relativeTorque.z);
		Assert.Equal(0, GameObject.Find(White).rigidbody.constantForce.force.x);
	}

	[Fact]
	public void TappingAWhiteDiePopsItForAMoveAndFiftyPoints()
	{
		Game_Controller game = Started();
		Tap(White);
		Assert.Null(GameObject.Find(White));
		// Moves go from 3 to 2: Level01 starts with three.
		Assert.Equal(2, game.currentMoves);
		Assert.Equal(50, game.playerScore);
		Assert.Equal("+ 50", game.bonusPointsTextLabel.text);
		Assert.True(Logged("PlayOneShot popsound"));
	}

	[Fact]
	public void ATapDoesNothingWithAWindowOpenOrNoMovesLeft()
	{
		Game_Controller game = Started();
		// The open power-ups window blocks the first tap; after it closes, zero moves block the
		// second.
		Send("OpenPowerups");
		Tap(White);
		Send("ClosePowerups");
		game.currentMoves = 0;
		Tap(White);
		Assert.NotNull(GameObject.Find(White));
		Assert.Equal(0, game.playerScore);
	}

	[Fact]
	public void RedDiceFallingOffWinTheLevelWithTheBonusAndALife()
	{
		PlayerPrefs.SetInt("PlayerLives", 9);
		Game_Controller game = Started();
		Tap(White);
		// After 0.5 s the result shows 550: 50 from the white tap, so 500 came with the red die's
		// fall.
		Scenes.Fall(Red);
		Engine.Run(0.5f);
		Assert.True(game.winLossWindow.active);
		Assert.Equal(550, game.playerScore);

		// Over 2.5 more seconds a 2000 bonus brings 2550, saved as the high score; MaxLevelReached
		// becomes 2 and lives go from 9 to 10.
		Engine.Run(2.5f);
		Assert.Equal(2550, game.playerScore);
		Assert.Equal(2550, PlayerPrefs.GetInt("PlayerHighScore_Level01"));
		Assert.Equal(2, PlayerPrefs.GetInt("MaxLevelReached"));
		Assert.Equal(10, PlayerPrefs.GetInt("PlayerLives"));
		Assert.Equal("HIGHSCORE!  +1 Free Life!", GameObject.Find("NewHighScore").GetComponent<UILabel>().text);
		Assert.Equal("You Beat \n The Level!", game.winLoseTextObj.text);
	}

	[Theory]
	[InlineData(1, false, "\nYou Ran Out \n Of Moves!")]
	[InlineData(3, true, "\nYou Dropped \n Mo Green!")]
	[InlineData(3, false, "\nYou Ran Out \n Of Options!")]
	public void ALostLevelCostsALifeAndSaysWhy(int moves, bool greenFalls, string reason)
	{
		// One move runs out on the white tap; with three, whether green falls picks the reason.
		Game_Controller game = Started(g => g.setMovesForCurrentLevel = moves);
		Tap(White);
		if (greenFalls)
			Scenes.Fall(Green);
		Engine.Run(3.5f);
		Assert.True(game.winLossWindow.active);
		Assert.Equal(reason, game.winLoseTextObj.text);
		// Every loss takes lives from ten to nine.
		Assert.Equal(9, PlayerPrefs.GetInt("PlayerLives"));
	}

	[Theory]
	[InlineData(7, "false", true)]
	[InlineData(7, "true", false)]
	[InlineData(8, "false", true)]
	public void TheEighthPlayShowsAnInterstitialUnlessAdsWereRemoved(int playsBefore, string removedAds, bool shown)
	{
		// At 7 or 8 plays before, this play shows an interstitial unless RemovedAds is "true"; the
		// counter is back at 0 either way.
		PlayerPrefs.SetInt("PlaysSinceInterstitial", playsBefore);
		PlayerPrefs.SetString("RemovedAds", removedAds);
		Started();
		Tap(White);
		Engine.Run(3.5f);
		Assert.Equal(shown, Logged("AdMob.displayInterstital"));
		Assert.Equal(0, PlayerPrefs.GetInt("PlaysSinceInterstitial"));
	}

	[Fact]
	public void InTimeAttackTheClockRunsDownAndTheRedDieExplodes()
	{
		// Started's 1.2 s leave 2.8 of 4 seconds: 2.8 / 4 is the 0.7 on the slider, and 3 is 2.8
		// rounded. Four more seconds run it out.
		Game_Controller game = Started(g => { g.timeAttackMode = true; g.targetTimeForTimeAttack = g.startingTimeValue = 4; });
		Assert.Equal("3", game.timeOutputText.text);
		Assert.InRange(game.timeAttackUISlider.value, 0.69f, 0.71f);
		Engine.Run(4);
		Assert.True(Logged("PlayOneShot reddieexplode"));
		Assert.Equal("\nThe Red Die \n Exploded!", game.winLoseTextObj.text);
		Assert.Equal(9, game.playerLives);
	}

	[Fact]
	public void EscapeOrLeavingTheAppPausesTimeAndEscapeResumes()
	{
		Game_Controller game = Started();
		// Pausing sets timeScale to 0, so Time.time stays put through a simulated second.
		Press(KeyCode.Escape);
		float pausedAt = Time.time;
		Engine.Run(1);
		Assert.Equal(pausedAt, Time.time);
		Assert.True(game.pauseWindow.active);

		Press(KeyCode.Escape);
		Assert.Equal(1, Time.timeScale);
		Assert.False(game.pauseWindow.active);
		// The OnApplicationPause callback pauses too, without a key.
		game.gameObject.SendMessage("OnApplicationPause", true);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void EscapeClosesThePowerUpsWindowAndLeavesBeforeTheStartOrFromTheResult()
	{
		Game_Controller game = Started();
		Send("OpenPowerups");
		Assert.Equal(0, Time.timeScale);
		Press(KeyCode.Escape);
		Assert.False(game.powerupsWindow.active);
		Assert.Equal(1, Time.timeScale);

		Tap(White);
		Engine.Run(3.5f);
		// From the result window, and before Play on a fresh level, Escape loads level selection
		// within the pressed frame.
		Press(KeyCode.Escape);
		Assert.Equal("LevelSelectionScreen", Application.loadedLevelName);
		Level();
		Press(KeyCode.Escape);
		Assert.Equal("LevelSelectionScreen", Application.loadedLevelName);
	}

	[Fact]
	public void FreezeHoldsATappedWhiteDieAndRemoveRedTakesATappedRedDie()
	{
		Game_Controller game = Started();
		// Freeze spends no move, drops the die from whiteDice so a tap can't pop it, and takes the
		// count from 3 to 2.
		Send("FreezePowerUp");
		Assert.Equal("Tap a Die\nTo Freeze In Place", game.powerUpChoiceText.text);
		Tap(White);
		Assert.True(GameObject.Find(White).rigidbody.isKinematic);
		Assert.Equal(0, game.whiteDice.length);
		Assert.Equal(3, game.currentMoves);
		Assert.Equal(2, PlayerPrefs.GetInt("freezePowerUpAmount"));

		Send("RemoveRedPowerup");
		Tap(Red);
		Assert.Null(GameObject.Find(Red));
		Assert.False(game.powerUpChoiceText.active);
		Assert.Equal(550, game.playerScore);
		// With the one red die gone, the level is won within a second.
		Engine.Run(1);
		Assert.True(game.levelWon);
	}

	[Fact]
	public void AShieldGoesOnATappedGreenDie()
	{
		Game_Controller game = Started();
		Send("ShieldPowerUp");
		Tap(Green);
		Assert.Same(GameObject.Find(Green).transform, GameObject.Find("ShieldFX(Clone)").transform.parent);
		Assert.Equal(2, PlayerPrefs.GetInt("shieldPowerUpAmount"));
	}

	[Fact]
	public void MakeItRainStopsTheClockAndAddMovesGivesThreeAndTakesBackALoss()
	{
		Game_Controller game = Started(g => { g.timeAttackMode = true; g.setMovesForCurrentLevel = 1; });
		// Make it rain halts the clock: 2.5 s on, the target is unchanged, yet the one move spent
		// loses the level.
		Send("MakeItRainPowerUp");
		float timeLeft = game.targetTimeForTimeAttack;
		Tap(White);
		Engine.Run(2.5f);
		Assert.Equal(timeLeft, game.targetTimeForTimeAttack);
		Assert.True(game.levelLost);

		// Add moves on the result undoes the loss and gives three moves for one pack.
		Scenes.Click("AddMoves2");
		Assert.False(game.levelLost);
		Assert.False(game.winLossWindow.active);
		Assert.Equal(3, game.currentMoves);
		Assert.Equal(2, PlayerPrefs.GetInt("addMovesPowerUpAmount"));
	}

	[Fact]
	public void APowerUpWithNoneLeftShowsPlusAndGoesToTheStore()
	{
		PlayerPrefs.SetInt("shieldPowerUpAmount", 0);
		Game_Controller game = Started();
		Assert.Equal("+", game.shieldTextLabel.text);
		Send("ShieldPowerUp");
		Assert.True(Logged("IAP.purchaseConsumableProduct: 3shields"));
		Assert.False(Logged("Shield A Die!"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void PurchasesCreditOnlyWhatIsPaid(bool paid)
	{
		// Zero lives keep the lives window open; paidForTests decides whether each store purchase
		// succeeds, here lives, freeze and ad removal.
		PlayerPrefs.SetInt("PlayerLives", 0);
		Game_Controller game = Level();
		IAP.paidForTests = paid;
		Send("BuyLives");
		game.gameObject.SendMessage("BuyPowerup", "3freeze");
		Send("RemoveAds");
		Assert.Equal(paid ? 10 : 0, game.playerLives);
		Assert.Equal(!paid, game.livesWindow.active);
		Assert.Equal(paid ? 6 : 3, game.freezePowerUp);
		Assert.Equal(paid ? "true" : "false", PlayerPrefs.GetString("RemovedAds", "false"));
		Assert.False(GameObject.Find("LoadingPanel").GetComponent<UIPanel>().enabled);

		// Skipping a level is a purchase too: paid, Level02 loads after 1.2 s.
		Send("SkipLevel");
		Engine.Run(1.2f);
		Assert.Equal(paid ? "Level02" : "Level01", Application.loadedLevelName);
	}

	[Fact]
	public void TheConfirmWindowsYesButtonAddsThree()
	{
		Game_Controller game = Level();
		// Yes on either confirmation window adds a pack: both counts go from 3 to 6.
		Send("PurchaseMakeItRainWindow");
		Scenes.Click("YesButton");
		Send("PurchaseAddMovesWindow");
		Assert.True(game.powerUpPurchaseWindow.active);
		Scenes.Click("YesButton");
		Assert.False(game.powerUpPurchaseWindow.active);
		Assert.Equal(6, game.makeItRainPowerUp);
		Assert.Equal(6, game.addMovesPowerUp);
	}

	[Fact]
	public void SharingOnceADayRefillsLivesToThreeAndNeedsFacebook()
	{
		// With no facebookUserId saved the share button is left out.
		Level();
		Assert.Null(GameObject.Find("ShareForALife"));

		PlayerPrefs.SetString("facebookUserId", "42");
		PlayerPrefs.SetInt("PlayerLives", 0);
		Game_Controller game = Level();
		// A cancelled share gives nothing; a completed one sets lives to 3 and swaps the lives
		// window for the intro; a second share that day only shows the Sorry alert.
		Facebook.FB.cancelledForTests = true;
		Scenes.Click("ShareForALife");
		Assert.Equal(0, game.playerLives);
		Facebook.FB.cancelledForTests = false;
		Scenes.Click("ShareForALife");
		Assert.Equal(3, game.playerLives);
		Assert.False(game.livesWindow.active);
		Assert.True(game.introWindowGroup.active);
		Scenes.Click("ShareForALife");
		Assert.True(Logged("Alert: Sorry!"));
	}

	[Theory]
	[InlineData("Level09", "Level10")]
	[InlineData("Level150", "LevelSelectionScreen")]
	public void NextLevelLoadsAfterTheLoadingPanel(string level, string next)
	{
		// The pinwheel spins first and the next level loads between 0.9 and 1.1 s; Level150, the
		// last, goes back to level selection.
		Level(level);
		Send("LoadNextLevel");
		Assert.True(GameObject.Find("LoadingPanel/Pinwheel").GetComponent<SM_rotateThis>().enabled);
		Engine.Run(0.9f);
		Assert.Equal(level, Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.Equal(next, Application.loadedLevelName);
	}

	[Fact]
	public void ReplayReloadsAndSurrenderCostsALife()
	{
		Level();
		// A load lands at the end of a frame, hence each Frame; three surrenders take lives from
		// ten to seven, a replay none.
		Send("SurrenderLevelSelect");
		Engine.Frame();
		Assert.Equal("LevelSelectionScreen", Application.loadedLevelName);
		Level();
		Send("SurrenderMainMenu");
		Engine.Frame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Level("Level02");
		Send("SurrenderLevel");
		Engine.Frame();
		Assert.Equal("Level02", Application.loadedLevelName);
		Assert.Equal(7, PlayerPrefs.GetInt("PlayerLives"));

		Engine.Frame();
		Scenes.Click("ReplayLevelButton");
		Engine.Frame();
		Assert.Equal("Level02", Application.loadedLevelName);
		Assert.Null(GameObject.Find("OLD_GC"));
		Assert.Equal(7, PlayerPrefs.GetInt("PlayerLives"));
	}

	[Fact]
	public void RotateButtonsTurnTheWorldAndAPinchZoomsWithinItsLimits()
	{
		Started();
		Send("RotateLeft");
		// A second of turning gives -100 degrees; after StopRotating the angle holds.
		Engine.Run(1);
		Send("StopRotating");
		Engine.Run(1);
		Assert.InRange(GameObject.Find("Camera_World_Rotater").transform.localEulerAngles.y, -100.1f, -99.9f);

		Camera camera = GameObject.Find("3D_Camera").camera;
		// Positions minus deltas put the fingers 50 apart before and 100 after, giving a field of
		// view of 50; the next pinch, 1000 apart down to 0, stops at 110.
		Engine.Touch(new Touch(), new Touch { position = new Vector2(100, 0), deltaPosition = new Vector2(50, 0) });
		Engine.Frame();
		Assert.Equal(50, camera.fieldOfView, 3);
		Engine.Touch(new Touch(), new Touch { position = new Vector2(0, 0), deltaPosition = new Vector2(-1000, 0) });
		Engine.Frame();
		Assert.Equal(110, camera.fieldOfView);
	}
}
