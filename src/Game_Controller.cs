/*
 * Runs one dice level: it loads saved power-up counts, lives and this scene's best score from
 * PlayerPrefs, finds its UI objects by name in Start, and then each Update frame reads input,
 * turns and zooms the board, recounts dice and moves, and decides between a win and a loss.
 * LevelWon and LevelLost are coroutines latched by levelHasBeenWon and levelHasBeenLost, so
 * whichever outcome starts first blocks the other. The fields guiShown, timing and Time.timeScale
 * are shared by pause, the power-up window and the time-attack countdown: opening an overlay sets
 * guiShown and stops timing, and closing it restores both. Store purchases run through IAP
 * callbacks guarded by isPurchasingIAP.
 */
using System.Collections;
using UnityEngine;

public class Game_Controller : MonoBehaviour
{
	/// <summary>
	/// When true, Start shows the countdown label and slider, and Update counts
	/// targetTimeForTimeAttack down while timing is set. MakeItRainPowerUp clears it for the rest
	/// of the level.
	/// </summary>
	public bool timeAttackMode;
	public UILabel timeAttackModeLabel;
	public UISlider timeAttackUISlider;
	/// <summary>
	/// Gates the countdown in Update. Pausing, opening power-ups and every win or loss path clear
	/// it. StartLevel, UnPause and ClosePowerups set it again, but only in time-attack mode.
	/// </summary>
	private bool timing;
	/// <summary>
	/// The divisor for the countdown slider. With 30 here and 15 seconds left, the slider shows
	/// 0.5.
	/// </summary>
	public float startingTimeValue = 30;
	/// <summary>
	/// The seconds left in time-attack mode. Update subtracts Time.deltaTime from it, and at zero
	/// or below it stops timing and starts LevelLost.
	/// </summary>
	public float targetTimeForTimeAttack = 30;
	public UILabel timeOutputText;
	public UILabel powerUpChoiceText;

	public GameObject whiteDicePrefab;
	public GameObject redDicePrefab;
	public GameObject greenDicePrefab;
	public GameObject sfxManager;
	public GameObject musicManager;
	private GameObject[] spawnPoints;
	/// <summary>
	/// FindAllSceneDie fills these arrays. Update copies each array's length into the remaining
	/// counts, and RemoveRedDice and RemoveWhiteDice shorten that length, so the length serves as
	/// the live count.
	/// </summary>
	public UnityScript.Lang.Array whiteDice = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array greenDice = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array redDice = new UnityScript.Lang.Array();

	private Camera camera3d;
	private GameObject gamePieceContainer;
	private GameObject leftRotationButton;
	private GameObject rightRotationButton;
	private bool isLeftRotationButtonPressed;
	private bool isRightRotationButtonPressed;

	public GameObject fullLivesText;
	public GameObject nextLevelButton;
	public GameObject mainMenuReturnButton;
	public GameObject replayLevelButton;
	public GameObject winLossWindow;
	public GameObject winBackgroundSprite;
	public GameObject lossBackgroundSprite;
	public GameObject winSpecialFX;
	public UILabel winLoseTextObj;
	public UILabel movesForLevelText;
	public UILabel playerLivesText;
	public GameObject introWindowGroup;
	public UILabel playerPointsText;
	public UILabel objectiveTextObject;
	/// <summary>
	/// LevelWon clears this right after starting AddBonusPoints, so the end-of-level bonus is added
	/// only once.
	/// </summary>
	private bool addBonusPoints = true;
	public UILabel bonusPointsTextLabel;
	public GameObject bonusPointsSpecialFX;
	public GameObject makeItRainSpecialFX;
	public GameObject shieldSpecialFX;
	public GameObject fireOutSmoke;
	public GameObject livesWindow;
	public GameObject powerupsWindow;
	public GameObject pauseWindow;
	public GameObject pinwheelBg;
	public GameObject loseAddMoreMoves;
	public UISlider pointsProgressBar;

	/// <summary>
	/// Starts at 1 because Update runs UpdateRedDieAmount before copying redDice.length in. A zero
	/// here would make the first frame look like a cleared board.
	/// </summary>
	public int remainingRedDie = 1;
	public int remainingWhiteDie = 0;
	public bool levelLost;
	public bool levelWon;
	public int playerScore;
	public int playerHighScore;
	public int setMovesForCurrentLevel = 3;
	public int currentMoves;
	public bool noMovesLeft;
	public int playerLives;
	public bool allSleeping;
	public bool allGreenSleeping;
	/// <summary>
	/// Counts down only while no white dice remain and everything is at rest. When it reaches zero,
	/// LevelLost starts.
	/// </summary>
	private float killTimer = 3.0f;

	/// <summary>
	/// Defaults of 3 apply until Awake reads saved counts. At zero or below, Update shows "+" on
	/// the button, and the matching power-up method starts a purchase instead of using one.
	/// </summary>
	public int makeItRainPowerUp = 3;
	public int addMovesPowerUp = 3;
	public int freezePowerUp = 3;
	public int shieldPowerUp = 3;
	public int removeRedPowerUp = 3;

	public GameObject powerUpPurchaseWindow;
	public UILabel powerUpConfirmText;
	public UIButton yesButton;
	public UILabel makeItRainTextLabel;
	public UILabel addMovesTextLabel;
	public UILabel freezeTextLabel;
	public UILabel shieldTextLabel;
	public UILabel removeRedTextLabel;
	public UILabel scoreTextObject;
	public UILabel highScoreTextObject;

	private TweenPosition positionTweens;
	private TweenAlpha alphaTweens;
	private TweenScale scaleTweens;

	/// <summary>
	/// True while any overlay is up (intro, pause, power-ups, win/loss). PauseGame and OpenPowerups
	/// refuse to open while it is set, and receivedInterstitial shows an ad only while it is set.
	/// </summary>
	public bool guiShown = true;
	/// <summary>
	/// LevelWon subtracts this from Time.time to show the elapsed time.
	/// </summary>
	private float levelStartTime;
	public bool hasInitialized;
	/// <summary>
	/// Set by StartLevel. Before it is set, Escape returns to level selection instead of pausing.
	/// </summary>
	private bool hasLevelStarted;
	private bool isPaused;

	private bool isRotatingLeft;
	private bool isRotatingRight;
	private float perspectiveZoomSpeed = 0.2f;        // The rate of change of the field of view in perspective mode.
	private float orthoZoomSpeed = 0.2f;              // The rate of change of the orthographic size in orthographic mode.

	/// <summary>
	/// Set when a store purchase starts and cleared in both branches of its callback, so taps made
	/// while a purchase is pending are ignored.
	/// </summary>
	private bool isPurchasingIAP;
	/// <summary>
	/// Update resets this every time its five-second check fires. Outside time-attack mode,
	/// LevelLost ignores calls made within two seconds of it.
	/// </summary>
	public float lastMoveTime;

	/// <summary>
	/// Set by RemoveGreenDice. It turns any later LevelWon into a loss and picks the "dropped" loss
	/// text.
	/// </summary>
	private bool moGreenDropped;
	/// <summary>
	/// LevelLost sets this on its first run, which costs a life only once. AddMovesPowerUp clears
	/// it so the level can continue.
	/// </summary>
	private bool levelHasBeenLost;
	/// <summary>
	/// Once set, LevelWon runs its scoring only once and LevelLost exits at once.
	/// </summary>
	private bool levelHasBeenWon;

	/// <summary>
	/// Time.timeScale persists across scene loads, and PauseGame and OpenPowerups set it to 0, so
	/// it is restored before anything waits on scaled time.
	/// </summary>
	public void Awake ()
	{
		Time.timeScale = 1;
		levelStartTime = Time.time;

		// A saved count replaces the field default only when its key exists.
		if (PlayerPrefs.HasKey("makeItRainPowerUpAmount") == true)
		makeItRainPowerUp = PlayerPrefs.GetInt ("makeItRainPowerUpAmount");

		if (PlayerPrefs.HasKey("addMovesPowerUpAmount") == true)
		addMovesPowerUp = PlayerPrefs.GetInt ("addMovesPowerUpAmount");

		if (PlayerPrefs.HasKey("freezePowerUpAmount") == true)
		freezePowerUp = PlayerPrefs.GetInt ("freezePowerUpAmount");

		if (PlayerPrefs.HasKey("shieldPowerUpAmount") == true)
		shieldPowerUp = PlayerPrefs.GetInt ("shieldPowerUpAmount");

		if (PlayerPrefs.HasKey("removeRedPowerUpAmount") == true)
		removeRedPowerUp = PlayerPrefs.GetInt ("removeRedPowerUpAmount");
	
			else if (!(PlayerPrefs.HasKey("makeItRainPowerUpAmount")))
		PlayerPrefs.SetInt("makeItRainPowerUpAmount", makeItRainPowerUp);

			else if (!(PlayerPrefs.HasKey("addMovesPowerUpAmount")))
		PlayerPrefs.SetInt("addMovesPowerUpAmount", addMovesPowerUp);
	
			else if (!(PlayerPrefs.HasKey("freezePowerUpAmount")))
		PlayerPrefs.SetInt("freezePowerUpAmount", freezePowerUp);
	
			else if (!(PlayerPrefs.HasKey("shieldPowerUpAmount")))
		PlayerPrefs.SetInt("shieldPowerUpAmount", shieldPowerUp);
	
			else if (!(PlayerPrefs.HasKey("removeRedPowerUpAmount")))
		PlayerPrefs.SetInt("removeRedPowerUpAmount", removeRedPowerUp);
	
		CheckHighScoreSaveData();
	}

	/// <summary>
	/// Creates the per-scene best-score key with 100 when it is missing, so playerHighScore always
	/// comes from a stored value. The key is "PlayerHighScore_" plus the scene name, so each level
	/// keeps its own best.
	/// </summary>
	public void CheckHighScoreSaveData()
	{
		if (!PlayerPrefs.HasKey("PlayerHighScore_" + Application.loadedLevelName))
		PlayerPrefs.SetInt("PlayerHighScore_" + Application.loadedLevelName, 100);
		playerHighScore = PlayerPrefs.GetInt("PlayerHighScore_" + Application.loadedLevelName);
	}

	/// <summary>
	/// Because the test is &gt;=, a score that equals the best is written again. The label shows
	/// whichever is larger, but the playerHighScore field itself is not changed here.
	/// </summary>
	public void CheckHighScore()
	{
		if (playerScore >= playerHighScore)
		{
			PlayerPrefs.SetInt("PlayerHighScore_" + Application.loadedLevelName, playerScore);
			highScoreTextObject.text = "Best Score : " + playerScore.ToString();
		}
			else
		highScoreTextObject.text = "Best Score : " + playerHighScore.ToString();
	}

	/// <summary>
	/// Handler for the interstitial-received event. The ad is shown only while an overlay is up, so
	/// it does not cover active play.
	/// </summary>
	public void receivedInterstitial()
	{
		if (guiShown)  AdMob.displayInterstital();
	}

	/// <summary>
	/// Subscribing in OnEnable and unsubscribing in OnDisable keeps the handler from firing on a
	/// disabled or destroyed controller, for example after ReloadLevel destroys it.
	/// </summary>
	public void OnEnable() { AdMob.interstitialReceivedAdEvent += receivedInterstitial;	 }
	public void OnDisable() {AdMob.interstitialReceivedAdEvent -= receivedInterstitial;	}



	/// <summary>
	/// Pauses when the app goes to the background during play, but not if it is already paused or
	/// another overlay is showing.
	/// </summary>
	public void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus == true &&  !isPaused && !guiShown)
		PauseGame();
	}

	/// <summary>
	/// Every lookup here uses an exact object name. If one is missing, Start throws before
	/// hasInitialized is set, and Update then returns early on every frame.
	/// </summary>
	public void Start ()
	{
		GoogleAnalytics.LogScreen( "" );
	
		timeOutputText = GameObject.Find("TimeTextObj").GetComponent("UILabel") as UILabel;
		powerUpChoiceText = GameObject.Find("PowerUpChoiceText").GetComponent("UILabel") as UILabel;
		timeAttackModeLabel = GameObject.Find("TimeAttackLabel").GetComponent("UILabel") as UILabel;
		timeAttackUISlider = GameObject.Find("TimeAttackTimeBar").GetComponent("UISlider") as UISlider;
	
		livesWindow = GameObject.Find("LivesWindow");
		powerupsWindow = GameObject.Find("PowerupsWindow");
		loseAddMoreMoves = GameObject.Find("AddMoves2");
		// Hidden until a loss caused by running out of moves shows it.
		loseAddMoreMoves.active = false;
		nextLevelButton = GameObject.Find("NextLevelButton");
		mainMenuReturnButton = GameObject.Find("MainMenuReturnButton");
		replayLevelButton = GameObject.Find("ReplayLevelButton");
		winLossWindow = GameObject.Find("WinLossWindow");
		winBackgroundSprite = GameObject.Find("LevelWonBackground");
		lossBackgroundSprite = GameObject.Find("LevelLostBackground");
		winSpecialFX = GameObject.Find("WinFX");
		winSpecialFX.transform.parent = GameObject.Find("PARTICLE_OBJECTS").transform;
		winSpecialFX.transform.localPosition = new Vector3(0,0,0);
		winLoseTextObj = GameObject.Find("YouLostText").GetComponent("UILabel") as UILabel;
		movesForLevelText = GameObject.Find("MovesLeftTextObject").GetComponent("UILabel") as UILabel;
		playerLivesText = GameObject.Find("PlayerLivesTextObject").GetComponent("UILabel") as UILabel;
		introWindowGroup = GameObject.Find("INTRO_WINDOW_GROUP");
		playerPointsText = GameObject.Find("PointsTextObj").GetComponent("UILabel") as UILabel;	
		objectiveTextObject = GameObject.Find("ObjectiveText").GetComponent("UILabel") as UILabel;	
		bonusPointsTextLabel = GameObject.Find("BonusPointsTextObject").GetComponent("UILabel") as UILabel;	
		bonusPointsSpecialFX = GameObject.Find("BonusScoreFX");
		makeItRainSpecialFX = GameObject.Find("RainSpecialFX");	
		shieldSpecialFX = GameObject.Find("ShieldSpecialFX");	
		fireOutSmoke = GameObject.Find("FireOutSmoke");	
		pinwheelBg = GameObject.Find("PinwheelPanel");
		pauseWindow = GameObject.Find("PauseMenu");

		// The WIN_FX object is destroyed here, while winSpecialFX was found by the name WinFX and
		// is kept.
		Destroy(GameObject.Find("WIN_FX"));

		pointsProgressBar = GameObject.Find("PointsProgressBar").GetComponent("UISlider") as UISlider;

		powerUpPurchaseWindow = GameObject.Find("PowerUpPurchaseWindow");
		powerUpConfirmText = GameObject.Find("PowerUpConfirmText").GetComponent("UILabel") as UILabel;
		yesButton = GameObject.Find("YesButton").GetComponent("UIButton") as UIButton;
		makeItRainTextLabel = GameObject.Find("MakeItRainPowerupCount").GetComponent("UILabel") as UILabel;
		addMovesTextLabel = GameObject.Find("AddMovesPowerUpCount").GetComponent("UILabel") as UILabel;
		freezeTextLabel = GameObject.Find("FreezePowerUpCount").GetComponent("UILabel") as UILabel;
		shieldTextLabel = GameObject.Find("ShieldPowerUpCount").GetComponent("UILabel") as UILabel;
		removeRedTextLabel = GameObject.Find("RemoveRedPowerUpCount").GetComponent("UILabel") as UILabel;
		fullLivesText = GameObject.Find("FullLivesText");
		fullLivesText.active = false;
		scoreTextObject = GameObject.Find("Score").GetComponent("UILabel") as UILabel;	
		highScoreTextObject =  GameObject.Find("HighScore").GetComponent("UILabel") as UILabel;
	
		// Assumes the scene name is "Level" followed by digits: Substring(5) drops the five
		// letters, so "Level07" gives "07" and then 7. Any other name makes int.Parse throw.
		string currentLevel = Application.loadedLevelName.Substring(5);
		int currentLevelNumber = int.Parse(currentLevel);
		// RateGame is removed below level 10. SkipLevel is removed when this level is below the
		// highest level reached, meaning it has already been passed.
		if (currentLevelNumber < 10)
		Destroy(GameObject.Find("RateGame"));
		if (currentLevelNumber < PlayerPrefs.GetInt("MaxLevelReached", 1))
		Destroy(GameObject.Find("SkipLevel"));
	
		hasInitialized = true;

		// These tweens on the bonus label are cached once and replayed by RemoveRedDice,
		// RemoveWhiteDice and AddBonusPoints.
		positionTweens = bonusPointsTextLabel.GetComponent<TweenPosition>();
		alphaTweens = bonusPointsTextLabel.GetComponent<TweenAlpha>();	
		scaleTweens = bonusPointsTextLabel.GetComponent<TweenScale>();

		noMovesLeft = false;

		remainingRedDie = 1;
		remainingWhiteDie = 0;

		gamePieceContainer = GameObject.Find("Camera_World_Rotater");
		camera3d = GameObject.Find ("3D_Camera").camera;
		leftRotationButton = GameObject.Find("RotateLeft_Button");
		rightRotationButton = GameObject.Find("RotateRight_Button");
	
		// If the manager objects are absent, SendMessage calls go to GAME_CONTROLLER instead, so
		// they still have a target object.
		if (GameObject.Find("SOUND_MANAGER") != null)
		sfxManager = GameObject.Find("SOUND_MANAGER");
				else
		sfxManager = GameObject.Find("GAME_CONTROLLER");
	
		if (GameObject.Find("MusicManagerActive") != null)
		musicManager = GameObject.Find("MusicManagerActive");
			else
		musicManager = GameObject.Find("GAME_CONTROLLER");	
		
		spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
		FindAllSceneDie();

		// Time-attack mode shows the countdown and its objective text. The other mode hides the
		// Extinguish button and shrinks and moves the power-ups background to fill the gap.
		if (timeAttackMode == true)  
		{
			timeAttackModeLabel.active = true;
			timeAttackUISlider.active = true;
			objectiveTextObject.text = "Get rid of the\nred dice before\nthey explode in\n" + targetTimeForTimeAttack.ToString() + " seconds!";
		}
			else if (timeAttackMode == false) 
		{
			timeAttackModeLabel.active = false;
			timeAttackUISlider.active = false;
			objectiveTextObject.text = "Knock all the\nred dice off the\ntable and spare\nMo Green!";
			GameObject.Find("Extinguish").active = false;
			GameObject powerupsBg = GameObject.Find("PowerupsBG");
			Vector3 powerupsBgScale = powerupsBg.transform.localScale;
			powerupsBgScale.y = 1.7f;
			powerupsBg.transform.localScale = powerupsBgScale;
			Vector3 powerupsBgPosition = powerupsBg.transform.localPosition;
			powerupsBgPosition.y = 235;
			powerupsBg.transform.localPosition = powerupsBgPosition;
		}

		mainMenuReturnButton.active = false;
		nextLevelButton.active = false;
		winLossWindow.active = false;
		winSpecialFX.SetActiveRecursively(false);
		bonusPointsSpecialFX.SetActiveRecursively(false);
		makeItRainSpecialFX.SetActiveRecursively(false);
		winLoseTextObj.active = false;
		introWindowGroup.active = true;
		livesWindow.active = false;
		powerupsWindow.active = false;
		pinwheelBg.transform.localPosition = new Vector3(0,0,0);
		// Builds the level title: "Level07" becomes "Level7" and then "Level 7", while "Level12"
		// skips the first replace and becomes "Level 12".
		powerUpChoiceText.text = Application.loadedLevelName.Replace("Level0", "Level").Replace("Level","Level ");
		powerUpPurchaseWindow.active = false;
		winBackgroundSprite.active = false;
		lossBackgroundSprite.active = false;
		bonusPointsTextLabel.active = false;
		currentMoves = setMovesForCurrentLevel;

		// On the first run, lives are seeded at 10 in PlayerPrefs.
		if (PlayerPrefs.HasKey("PlayerLives"))
		playerLives = PlayerPrefs.GetInt("PlayerLives");
			else
		{
		PlayerPrefs.SetInt("PlayerLives", 10);
		playerLives = PlayerPrefs.GetInt("PlayerLives");
		}
	
		// The banner is removed here and StartLevel creates it again. Each Start counts one play
		// toward the interstitial threshold of 8 that LevelLost and LevelWon check.
		AdMob.destroyBanner();
		PlayerPrefs.SetInt("PlaysSinceInterstitial", PlayerPrefs.GetInt("PlaysSinceInterstitial", 0) + 1);
		// With no lives left, the lives window replaces the intro. While it is visible, both
		// LevelLost and LevelWon exit at once.
		if (playerLives <= 0)
		{
		livesWindow.active = true;
		Vector3 livesWindowPosition = livesWindow.transform.localPosition;
		livesWindowPosition.x = 0;
		livesWindow.transform.localPosition = livesWindowPosition;
		pinwheelBg.active = true;
		introWindowGroup.active = false;
		}
	}


	/// <summary>
	/// Rolls out the intro. guiShown clears at 0.4 s and the intro hides at 1.0 s, and both waits
	/// use scaled time. In time-attack mode it starts the countdown and plays the label tweens
	/// forward, then in reverse once the intro is gone.
	/// </summary>
	public IEnumerator StartLevel()
	{
		hasLevelStarted = true;
	
		if (timeAttackMode == true)  
		{
			timing = true;
			timeAttackModeLabel.GetComponent<TweenScale>().Play(true);
			timeAttackModeLabel.GetComponent<TweenAlpha>().Play(true);

		}
			else if (timeAttackMode == false)
		{
			timing = false;
		}
	
		introWindowGroup.animation.Play("Intro_Window_Roll_Out");
		pinwheelBg.active = false;
		yield return new WaitForSeconds (0.4f);
		guiShown = false;
		yield return new WaitForSeconds (0.6f);
		introWindowGroup.active = false;
	
			// The banner is created only while the RemovedAds pref is still "false".
			if (PlayerPrefs.GetString("RemovedAds", "false") == "false")
	      		AdMob.createBanner("YOUR_ADMOB_BANNER_UNIT_ID", "YOUR_ADMOB_BANNER_UNIT_ID_2", AdMobBanner.IABBanner, AdMobLocation.TopRight);
	
		if (timeAttackMode == true)  
		{
			timeAttackModeLabel.GetComponent<TweenScale>().Play(false);
			timeAttackModeLabel.GetComponent<TweenAlpha>().Play(false);
		}
	}

	/// <summary>
	/// Works as a toggle: a second call unpauses. It does nothing while another overlay has set
	/// guiShown.
	/// </summary>
	public void PauseGame()
	{
		if (isPaused == true)
		UnPause();
			else
		{
		if (guiShown == true)
		return;
		isPaused = true;
		guiShown = true;
		pauseWindow.active = true;
		pinwheelBg.active = true;
		Vector3 pauseWindowPosition = pauseWindow.transform.localPosition;
		pauseWindowPosition.x = 0;
		pauseWindow.transform.localPosition = pauseWindowPosition;
		// A time scale of 0 freezes physics, scaled-time waits and Time.deltaTime, which stops the
		// dice and the countdown.
		Time.timeScale = 0;
			if (timeAttackMode == true)  
		{
			timing = false;
		}
		}
	}

	/// <summary>
	/// Restores play unconditionally. OpenPowerups also calls it to close the pause menu before
	/// opening its own window.
	/// </summary>
	public void UnPause()
	{
		isPaused = false;
		guiShown = false;
		pauseWindow.active = false;
		pinwheelBg.active = false;
		Time.timeScale = 1;

			if (timeAttackMode == true)  
		{
			timing = true;
		}
	}



	/// <summary>
	/// StartLevel clears guiShown at 0.4 s, so the OpenPowerups call at 0.5 s succeeds. That call
	/// sets timeScale to 0, so StartLevel's remaining 0.6 s wait resumes only after ClosePowerups
	/// restores time.
	/// </summary>
	public IEnumerator StartGameOpenPowerups()
	{
		StartCoroutine(StartLevel());
		yield return new WaitForSeconds (0.5f);
		OpenPowerups();
	}


	/// <summary>
	/// If the game is paused, it unpauses first, which also clears guiShown, so the power-up window
	/// can replace the pause menu.
	/// </summary>
	public void OpenPowerups()
	{

		if (Time.timeScale == 0)
		UnPause();

		if (guiShown == true)
		return;
		GoogleAnalytics.LogScreen( "OpenedPowerups" );

		guiShown = true;
		powerupsWindow.active = true;
		pinwheelBg.active = true;
		Vector3 powerupsWindowPosition = powerupsWindow.transform.localPosition;
		powerupsWindowPosition.x = 0;
		powerupsWindow.transform.localPosition = powerupsWindowPosition;
	
		if (timeAttackMode == true)  
		{
			timing = false;
		}
		Time.timeScale = 0;
	}

	/// <summary>
	/// Does not check guiShown; it always restores time and hides the window.
	/// </summary>
	public void ClosePowerups()
	{
		Time.timeScale = 1;
	
		guiShown = false;
		powerupsWindow.active = false;
		pinwheelBg.active = false;
	
		if (timeAttackMode == true)  
		{
			timing = true;
		}
	}

	/// <summary>
	/// The rotate flags stay set until StopRotating is called. Update turns the board at 100
	/// degrees per second in the chosen direction.
	/// </summary>
	public void RotateLeft()
	{
		isRotatingLeft = true;
	}

	public void RotateRight()
	{
		isRotatingRight = true;
	}

	public void StopRotating()
	{
		isRotatingLeft = false;
		isRotatingRight = false;
	}


	/// <summary>
	/// Update calls this after five seconds without a refresh of lastMoveTime. It wins only when no
	/// red dice are counted and at least one green-tagged die is still in the scene.
	/// </summary>
	public void CheckGameState()
	{
		GameObject[] greenDiceInScene = GameObject.FindGameObjectsWithTag("GreenDice");
		int greenDiceAmount = greenDiceInScene.Length;
		Debug.Log("Remaining Red: " + remainingRedDie + " // Remaining Green: " + greenDiceAmount);
	
		if (remainingRedDie == 0 && greenDiceAmount > 0)
		StartCoroutine(LevelWon());
	}

	/// <summary>
	/// Runs once per frame in this order: Escape handling, a periodic state check, power-up labels,
	/// rotation, pinch zoom, tap-to-destroy, the win and loss checks, count refresh, UI refresh and
	/// the countdown.
	/// </summary>
	public void Update ()
	{
	if (hasInitialized == false)
	return;


	// Escape goes back to level select before the level starts and on the win/loss window, closes
	// the power-up window, and otherwise toggles pause.
	if (hasLevelStarted == false)
		{
			if	(Input.GetKeyDown(KeyCode.Escape))
			 Application.LoadLevel ("LevelSelectionScreen");
		}

		else if (powerupsWindow.active == true)
		{
			if	(Input.GetKeyDown(KeyCode.Escape))
			ClosePowerups();
		}

		else if (winLossWindow.active == true)
		{
			if	(Input.GetKeyDown(KeyCode.Escape))
			Application.LoadLevel ("LevelSelectionScreen");
		}
	
		else
		{
			if	(Input.GetKeyDown(KeyCode.Escape))
			PauseGame();
		}

		// Fires every five seconds unless lastMoveTime keeps being refreshed.
		if (Time.time - lastMoveTime > 5)
		{
			CheckGameState();
			lastMoveTime = Time.time;
			Debug.Log("Move inactivity... checking game state");
		}

		// A count at zero or below shows "+" to invite a purchase.
		if (makeItRainPowerUp <= 0)
		makeItRainTextLabel.text = "+";
			else
		makeItRainTextLabel.text = makeItRainPowerUp.ToString();
	
		if (addMovesPowerUp <= 0)
		addMovesTextLabel.text = "+";
			else
		addMovesTextLabel.text = addMovesPowerUp.ToString();
	
		if (freezePowerUp <= 0)
		freezeTextLabel.text = "+";
			else
		freezeTextLabel.text = freezePowerUp.ToString();
	
		if (shieldPowerUp <= 0)
		shieldTextLabel.text = "+";
			else
		shieldTextLabel.text = shieldPowerUp.ToString();
	
		if (removeRedPowerUp <= 0)
		removeRedTextLabel.text = "+";
			else
		removeRedTextLabel.text = removeRedPowerUp.ToString();

		if (isRotatingLeft == true)
		{
			Vector3 leftAngles = gamePieceContainer.transform.localEulerAngles;
			// Scaled by deltaTime: at 60 frames per second this is about 1.67 degrees per frame,
			// and nothing while paused.
			leftAngles.y = gamePieceContainer.transform.localEulerAngles.y	- 100 * Time.deltaTime;
			gamePieceContainer.transform.localEulerAngles = leftAngles;
		}

		if (isRotatingRight == true)
		{
			Vector3 rightAngles = gamePieceContainer.transform.localEulerAngles;
			rightAngles.y = gamePieceContainer.transform.localEulerAngles.y	+ 100 * Time.deltaTime;
			gamePieceContainer.transform.localEulerAngles = rightAngles;
		}

		if (Input.touchCount == 2)
		{
			// Store both touches.
			Touch touchZero = Input.GetTouch (0);
			Touch touchOne = Input.GetTouch (1);

			// Find the position in the previous frame of each touch.
			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

			// Find the magnitude of the vector (the distance) between the touches in each frame.
			float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

			// Find the difference in the distances between each frame.
			float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

			// If the camera is orthographic...
			if (camera3d.isOrthoGraphic)
			{
				// ... change the orthographic size based on the change in distance between the touches.
				camera3d.orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;

				// Make sure the orthographic size never drops below zero.
				camera3d.orthographicSize = Mathf.Max (camera3d.orthographicSize, 0.1f);
			}
			else
			{
				// Otherwise change the field of view based on the change in distance between the touches.
				camera3d.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;

				// Clamp the field of view to make sure it's between 0 and 180.
				camera3d.fieldOfView = Mathf.Clamp(camera3d.fieldOfView, 0.1f, 179.9f);
				// After the wide clamp, the field of view is narrowed to the 30 to 110 range. A
				// value of exactly 30 or 110 is reassigned to the same value.
				if (!(camera3d.fieldOfView > 30))
				camera3d.fieldOfView = 30;
				if (!(camera3d.fieldOfView < 110))
				camera3d.fieldOfView = 110;
			}
		}		

		// A click or tap that hits a die spawned from one of the three prefabs (matched by their
		// clone names) sends DestroyDie to that die's own components.
		if (Input.GetMouseButtonDown(0))
		{ 
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition); 
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit))
			{
				if (hit.collider.gameObject.name == "White_Game_Piece(Clone)" || hit.collider.gameObject.name == "Green_Game_Piece(Clone)" || hit.collider.gameObject.name == "Red_Game_Piece(Clone)")
				hit.collider.gameObject.SendMessage("DestroyDie");
			}
		}
	
		// The win and loss checks read the counts before the copies from the arrays below, so each
		// frame judges the previous frame's counts.
		UpdateRedDieAmount();
		UpdateWhiteDieAmount();
		CheckCurrentMoves();
		// A new scan coroutine starts every frame. It sets allSleeping during this call unless it
		// yields on a moving die.
		StartCoroutine (TrackAllDicePositions());
		remainingRedDie = redDice.length;
		remainingWhiteDie = whiteDice.length;
		movesForLevelText.text = currentMoves.ToString();
		playerPointsText.text = playerScore.ToString();
		// Progress is the score divided by the stored best plus 0.1; the 0.1 keeps the divisor
		// nonzero. With a score of 1500 and a best of 3000, the bar shows about 0.49998. The
		// default of 3000 applies only if the key is absent.
		pointsProgressBar.value = (playerScore / (PlayerPrefs.GetInt("PlayerHighScore_" + Application.loadedLevelName, 3000) + 0.1f));
		CheckPlayerLives();
		CheckPlayerMoves();
	
		if (timing == true)
		{
		targetTimeForTimeAttack -= Time.deltaTime;
		// "F0" rounds to whole seconds, so 4.6 seconds left shows "5".
		timeOutputText.text = targetTimeForTimeAttack.ToString("F0");
		timeAttackUISlider.sliderValue = (targetTimeForTimeAttack / startingTimeValue);
	
			if (targetTimeForTimeAttack <= 0)
			{
			timing = false;
			StartCoroutine(LevelLost());
			Debug.Log ("time's up! you lost");
			}
		}
	}

	/// <summary>
	/// Shows the loading spinner and buys the remove-ads product. On success, RemovedAds is set to
	/// "true", which StartLevel, LevelLost and LevelWon check before showing any ad.
	/// </summary>
	public void RemoveAds ()
	{
		bool stringToCheck = true;
		if (isPurchasingIAP == stringToCheck)
		return;

		isPurchasingIAP = true;
		UIPanel panel = GameObject.Find("LoadingPanel").GetComponent("UIPanel") as UIPanel;
		SM_rotateThis scriptRef = GameObject.Find("LoadingPanel/Pinwheel").GetComponent("SM_rotateThis") as SM_rotateThis;
		panel.enabled = true;
		scriptRef.enabled = true;

		string sku = "";
		sku = "removeads";
		IAP.purchaseConsumableProduct( sku, success => {
			Debug.Log( "purchase success: " + success );
			if( success == stringToCheck )
			{
				panel.enabled = false;
				scriptRef.enabled = false;
				isPurchasingIAP = false;
				EtceteraAndroid.showAlert ("Success!", "Purchase successful", "Ok");
			
				AdMob.destroyBanner();
		    	PlayerPrefs.SetString("RemovedAds", "true");
		    	Destroy (GameObject.Find("RemoveAds"));
			}
			else
			{
				panel.enabled = false;
				scriptRef.enabled = false;
				isPurchasingIAP = false;
			}
		} );
	}

	/// <summary>
	/// On a successful purchase, MaxLevelReached is raised to the next level (Level07 raises it to
	/// 8 if lower), and then LoadNextLevel runs.
	/// </summary>
	public void SkipLevel ()
	{
		bool stringToCheck = true;
		if (isPurchasingIAP == stringToCheck)
		return;

		isPurchasingIAP = true;
		UIPanel panel = GameObject.Find("LoadingPanel").GetComponent("UIPanel") as UIPanel;
		SM_rotateThis scriptRef = GameObject.Find("LoadingPanel/Pinwheel").GetComponent("SM_rotateThis") as SM_rotateThis;
		panel.enabled = true;
		scriptRef.enabled = true;

		string sku = "";
		sku = "skiplevel";
		IAP.purchaseConsumableProduct( sku, success => {
			Debug.Log( "purchase success: " + success );
			if( success == stringToCheck )
			{
				panel.enabled = false;
				scriptRef.enabled = false;
				isPurchasingIAP = false;
				EtceteraAndroid.showAlert ("Success!", "Purchase successful", "Ok");

				string level = Application.loadedLevelName.Substring(5);
				int lvl = int.Parse(level);
				int nextlvl = lvl+1;
				if (PlayerPrefs.GetInt("MaxLevelReached",1)<nextlvl)
				PlayerPrefs.SetInt("MaxLevelReached",nextlvl);
				LoadNextLevel();

			}
			else
			{
				panel.enabled = false;
				scriptRef.enabled = false;
				isPurchasingIAP = false;
			}
		} );	
	}

	/// <summary>
	/// Stores the current time as whole seconds since a fixed UTC instant. ShareForALife measures
	/// from the same instant.
	/// </summary>
	public void SharedForALifeSuccess()
	{
	  System.DateTime epochStart = new System.DateTime( 1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
	  int timestamp = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
	  PlayerPrefs.SetInt("lastShareTime",timestamp);
	}

	public void ShareForALife()
	{
		System.DateTime epochStart = new System.DateTime( 1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
		int timestamp = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
		int lastShareTime = PlayerPrefs.GetInt("lastShareTime",0);
		// On the first share the stored value defaults to 0, so the difference passes the check.
		if (timestamp-lastShareTime>=24*60*60)   // one day in seconds
			GameObject.Find("ShareForALife").SendMessage("ShareToFB");
		else
			EtceteraAndroid.showAlert ("Sorry!", "You can only do this once per day. Try again later.", "Ok");
	}


	/// <summary>
	/// A successful purchase refills lives to 10, saves them, and swaps the lives window for the
	/// intro so the level can start.
	/// </summary>
	public void BuyLives()
	{
		bool stringToCheck = true;
		if (isPurchasingIAP == stringToCheck)
		return;

		isPurchasingIAP = true;
		UIPanel panel = GameObject.Find("LoadingPanel").GetComponent("UIPanel") as UIPanel;
		SM_rotateThis scriptRef = GameObject.Find("LoadingPanel/Pinwheel").GetComponent("SM_rotateThis") as SM_rotateThis;
		panel.enabled = true;
		scriptRef.enabled = true;

		string sku = "";
		sku = "morelives";
		IAP.purchaseConsumableProduct( sku, success => {
			Debug.Log( "purchase success: " + success );
			if( success == stringToCheck )
			{
				panel.enabled = false;
				scriptRef.enabled = false;
				isPurchasingIAP = false;
				playerLives = 10;
				PlayerPrefs.SetInt("PlayerLives", 10);
				livesWindow.active = false;
				introWindowGroup.active = true;
				EtceteraAndroid.showAlert ("Success!", "Purchase successful", "Ok");
			}
			else
			{
				panel.enabled = false;
				scriptRef.enabled = false;
				isPurchasingIAP = false;
			}
		} );	
	}

	/// <summary>
	/// The product id doubles as the power-up selector, in either capitalization shown. Each match
	/// adds 3 and saves the count. An id that matches nothing still shows the success alert but
	/// changes no count.
	/// </summary>
	public void BuyPowerup (string powerupname)
	{
		bool stringToCheck = true;
		if (isPurchasingIAP == stringToCheck)
		return;

		isPurchasingIAP = true;
		UIPanel panel = GameObject.Find("LoadingPanel").GetComponent("UIPanel") as UIPanel;
		SM_rotateThis scriptRef = GameObject.Find("LoadingPanel/Pinwheel").GetComponent("SM_rotateThis") as SM_rotateThis;
		panel.enabled = true;
		scriptRef.enabled = true;

		IAP.purchaseConsumableProduct( powerupname, success => {
			Debug.Log( "purchase success: " + success );
			if( success == stringToCheck )
			{
				panel.enabled = false;
				scriptRef.enabled = false;
				isPurchasingIAP = false;
					if (powerupname == "3Extinguish" || powerupname == "3extinguish")
					{
					makeItRainPowerUp+=3;
					PlayerPrefs.SetInt("makeItRainPowerUpAmount", makeItRainPowerUp);
					}
					if (powerupname == "3Freeze" || powerupname == "3freeze")
					{
					freezePowerUp+=3;
					PlayerPrefs.SetInt("freezePowerUpAmount", freezePowerUp);
					}
					if (powerupname == "3Shields" || powerupname == "3shields")
					{
					shieldPowerUp+=3;
					PlayerPrefs.SetInt("shieldPowerUpAmount", shieldPowerUp);
					}
					if (powerupname == "3MovePacks" || powerupname == "3movepacks")
					{
					addMovesPowerUp+=3;
					PlayerPrefs.SetInt("addMovesPowerUpAmount", addMovesPowerUp);
					// Update refreshes only the first move-pack label, so this second label is set
					// directly here.
					UILabel movePacks2Text = GameObject.Find("AddMovesPowerUpCount2").GetComponent("UILabel") as UILabel;
					movePacks2Text.text = addMovesPowerUp.ToString();
					}
					if (powerupname == "3RemoveRed" || powerupname == "3removered")
					{
					removeRedPowerUp+=3;
					PlayerPrefs.SetInt("removeRedPowerUpAmount", removeRedPowerUp);
					}
				EtceteraAndroid.showAlert ("Success!", "Purchase successful", "Ok");
			}
			else
			{
				panel.enabled = false;
				scriptRef.enabled = false;
				isPurchasingIAP = false;
			}		
		} );
	}

	/// <summary>
	/// Only does anything in time-attack mode. It spends one charge, stops the countdown for the
	/// rest of the level by clearing timeAttackMode, hides the timer, and turns off every object
	/// tagged FuseSparks.
	/// </summary>
	public void MakeItRainPowerUp ()
	{
		if (timeAttackMode == true)
		{
			if (makeItRainPowerUp <= 0)
			{
			BuyPowerup("3extinguish");
			}
			else
			{
			ClosePowerups();
			sfxManager.SendMessage("PlaySound", "points1");
			timeAttackModeLabel.active = false;
			timeAttackModeLabel.text = "Make It Rain!";
			timeAttackModeLabel.active = true;
			timeAttackModeLabel.GetComponent<TweenScale>().Play(true);
			timeAttackModeLabel.GetComponent<TweenAlpha>().Play(true);

			Debug.Log("Make It Rain!");
			makeItRainPowerUp-=1;
			PlayerPrefs.SetInt("makeItRainPowerUpAmount", makeItRainPowerUp);
			makeItRainSpecialFX.SetActiveRecursively(true);
			timing = false;
			timeAttackMode = false;

			timeAttackUISlider.active = false;
			timeOutputText.enabled = false;
			makeItRainSpecialFX.SetActiveRecursively(true);
		
			GameObject[] fuseSparkObjects = GameObject.FindGameObjectsWithTag("FuseSparks");
			foreach (GameObject fuseSparks in fuseSparkObjects )
				{
			fuseSparks.active = false;
				}
			timeAttackModeLabel.GetComponent<TweenScale>().Play(false);
			timeAttackModeLabel.GetComponent<TweenAlpha>().Play(false);
			}
		}
	}

	/// <summary>
	/// If the level is already lost, the loss state and window are cleared first, so play resumes
	/// with 3 more moves. Because levelHasBeenLost is cleared too, a later loss runs again and
	/// costs another life.
	/// </summary>
	public void AddMovesPowerUp ()
	{
	
		if (addMovesPowerUp <= 0)
		{
		BuyPowerup("3movepacks");
		Debug.Log("all out!");
		}
			else
		{
			if (levelLost == true)
			{
			levelLost = false;
				
					guiShown = false;
					levelHasBeenLost = false;
					loseAddMoreMoves.active = false;
					winLossWindow.active = false;
			}
	
		ClosePowerups();
		sfxManager.SendMessage("PlaySound", "points1");
		timeAttackModeLabel.active = false;
		timeAttackModeLabel.text = "+3 Moves!";
		timeAttackModeLabel.active = true;
		timeAttackModeLabel.GetComponent<TweenScale>().Play(true);
		timeAttackModeLabel.GetComponent<TweenAlpha>().Play(true);
		Debug.Log("Add Some Moves!");
		addMovesPowerUp-=1;
		currentMoves+=3;
		PlayerPrefs.SetInt("addMovesPowerUpAmount", addMovesPowerUp);
		timeAttackModeLabel.GetComponent<TweenScale>().Play(false);
		timeAttackModeLabel.GetComponent<TweenAlpha>().Play(false);
		}
	}

	/// <summary>
	/// Spends a charge and sets canBeFrozen on the DiceDestruction component of every white-tagged
	/// die. The prompt then asks the player to tap one.
	/// </summary>
	public void FreezePowerUp ()
	{
		if (freezePowerUp <= 0)
		{
		BuyPowerup("3freeze");
		Debug.Log("all out!");
		}
			else
		{
		ClosePowerups();
		sfxManager.SendMessage("PlaySound", "points1");
		powerUpChoiceText.active = true;
		powerUpChoiceText.text = "Tap a Die\nTo Freeze In Place";
		freezePowerUp-=1;
		PlayerPrefs.SetInt("freezePowerUpAmount", freezePowerUp);
		GameObject[] whiteDice = GameObject.FindGameObjectsWithTag("WhiteDice");
		DiceDestruction diceDestructScript;
		foreach (GameObject whiteDie in whiteDice )
			{
			diceDestructScript = whiteDie.GetComponent<DiceDestruction>();
			diceDestructScript.canBeFrozen = true;
			}
		}	
	}

	/// <summary>
	/// Same pattern for red dice: it sets canBeRemoved on each red-tagged die's RemoveRedDie
	/// component.
	/// </summary>
	public void RemoveRedPowerup ()
	{
		if (removeRedPowerUp <= 0)
		{
		BuyPowerup("3removered");
		Debug.Log("all out!");
		}
			else
		{
		ClosePowerups();
		sfxManager.SendMessage("PlaySound", "points1");
		Debug.Log("Remove A Red Die!");
		removeRedPowerUp-=1;
		PlayerPrefs.SetInt("removeRedPowerUpAmount", removeRedPowerUp);
		GameObject[] redDice = GameObject.FindGameObjectsWithTag("RedDice");
		RemoveRedDie removeRedScript;
		foreach (GameObject redDie in redDice )
			{
			removeRedScript = redDie.GetComponent<RemoveRedDie>();
			removeRedScript.canBeRemoved = true;
			}
		powerUpChoiceText.active = true;
		powerUpChoiceText.text = "Tap a Red Die\nTo Remove";		
		}	
	}

	/// <summary>
	/// Same pattern for green dice: it sets canBeShielded on each green-tagged die's
	/// ShieldGreenDice component.
	/// </summary>
	public void ShieldPowerUp ()
	{
		if (shieldPowerUp <= 0)
		{
		BuyPowerup("3shields");
		Debug.Log("all out!");
		}
			else
		{
		ClosePowerups();
		sfxManager.SendMessage("PlaySound", "points1");
		Debug.Log("Shield A Die!");
		shieldPowerUp-=1;
		PlayerPrefs.SetInt("shieldPowerUpAmount", shieldPowerUp);
		GameObject[] greenDice = GameObject.FindGameObjectsWithTag("GreenDice");
		ShieldGreenDice shieldDiceScript;
		foreach (GameObject greenDie in greenDice )
			{
			shieldDiceScript = greenDie.GetComponent<ShieldGreenDice>();
			shieldDiceScript.canBeShielded = true;
			}
		powerUpChoiceText.active = true;
		powerUpChoiceText.text = "Tap a Green Die\nTo Protect";	
		}
	}

	/// <summary>
	/// Points the confirm window's Yes button at BuyRain by changing the UIButtonMessage
	/// functionName. BuyRain then adds 3 with no store call.
	/// </summary>
	public void PurchaseMakeItRainWindow()
	{
		powerUpPurchaseWindow.active = true;
		powerUpConfirmText.text = "Would you like \n to purchase \n (3) Make It Rains?";

		UIButtonMessage clickScriptToChange = yesButton.GetComponent<UIButtonMessage>();
		clickScriptToChange.functionName = "BuyRain";
	}

	public void BuyRain()
	{
		powerUpPurchaseWindow.active = false;
		makeItRainPowerUp+=3;
		PlayerPrefs.SetInt("makeItRainPowerUpAmount", makeItRainPowerUp);
	}

	/// <summary>
	/// Calls the store directly. The callback only logs the result and shows an alert on success.
	/// </summary>
	public void PurchaseShieldWindow()
	{
		string sku = "";
		sku = "3shields";
		IAP.purchaseConsumableProduct( sku, success => 
		{
			Debug.Log( "purchase success: " + success );
			if( success == true )
				EtceteraAndroid.showAlert ("Success!", "Purchase successful", "Ok");
		} );
	}

	public void BuyShield()
	{
		powerUpPurchaseWindow.active = false;
		shieldPowerUp+=3;
		PlayerPrefs.SetInt("shieldPowerUpAmount", shieldPowerUp);
	}

	public void PurchaseFreezeWindow()
	{
			string sku = "";
		sku = "3freeze";
		IAP.purchaseConsumableProduct( sku, success => 
		{
			Debug.Log( "purchase success: " + success );
			if( success == true )
				EtceteraAndroid.showAlert ("Success!", "Purchase successful", "Ok");
		} );
	}

	public void BuyFreeze()
	{
		powerUpPurchaseWindow.active = false;
		freezePowerUp+=3;
		PlayerPrefs.SetInt("freezePowerUpAmount", freezePowerUp);
	}

	/// <summary>
	/// Same rewiring as the Make It Rain window, pointing Yes at BuyMoves.
	/// </summary>
	public void PurchaseAddMovesWindow()
	{
		powerUpPurchaseWindow.active = true;
		powerUpConfirmText.text = "Would you like \n to purchase \n (3) Additional Moves?";

		UIButtonMessage clickScriptToChange = yesButton.GetComponent<UIButtonMessage>();
		clickScriptToChange.functionName = "BuyMoves";
	}

	public void BuyMoves()
	{
		powerUpPurchaseWindow.active = false;
		addMovesPowerUp+=3;
		PlayerPrefs.SetInt("addMovesPowerUpAmount", addMovesPowerUp);
	}

	public void ClosePurchaseWindow()
	{
		powerUpPurchaseWindow.active = false;
	}

	/// <summary>
	/// A loss needs exactly zero moves with all dice at rest. A negative count is clamped to 0 so a
	/// later frame can reach that branch.
	/// </summary>
	public void CheckCurrentMoves()
	{
		if (currentMoves == 0 && allSleeping == true)
		{
		StartCoroutine(LevelLost());
		timing = false;
		}
			else if (currentMoves < 0)
		{
		currentMoves = 0;
		}
	}


	/// <summary>
	/// Reloads lives from PlayerPrefs, defaulting to 10, and closes the lives window once at least
	/// one life is available.
	/// </summary>
	public void UpdateLives ()
	{
		playerLives = PlayerPrefs.GetInt("PlayerLives", 10);

		if (livesWindow.active == true && playerLives > 0)
		{
		  livesWindow.active = false;
		  introWindowGroup.active = true;
		}
	}

	/// <summary>
	/// The "full lives" text appears only at exactly 10. A negative count is clamped back to 0.
	/// </summary>
	public void CheckPlayerLives()
	{
		if (playerLives > 0)
		{
		playerLivesText.text = playerLives.ToString();

			if (playerLives == 10)
			fullLivesText.active = true;
				else
			fullLivesText.active = false;
		}
			else if (playerLives <= 0)
		{
		playerLives = 0;
		playerLivesText.text = "0";
		}
	}

	/// <summary>
	/// After a win this does nothing. Otherwise noMovesLeft records a loss with red dice still on
	/// the table, and LevelLost uses it to pick its text.
	/// </summary>
	public void CheckPlayerMoves()
	{
	if (levelWon == true) return;
		if (currentMoves <= 0 && allSleeping == true && remainingRedDie > 0)
		{
		noMovesLeft = true;
		StartCoroutine(LevelLost());
		}
			else if (currentMoves >= 1)
		noMovesLeft = false;
	}

	/// <summary>
	/// Takes a snapshot when the level starts. Dice created later are not added to these arrays.
	/// </summary>
	public void FindAllSceneDie()
	{
		whiteDice = GameObject.FindGameObjectsWithTag("WhiteDice");
		greenDice = GameObject.FindGameObjectsWithTag("GreenDice");
		redDice = GameObject.FindGameObjectsWithTag("RedDice");
	}

	/// <summary>
	/// Goes through every Rigidbody in the scene and considers only the three die clone names. A
	/// die moving faster than 0.25 sets allSleeping to false and ends the scan; otherwise the value
	/// ends true. With no dice present, the previous value is kept.
	/// </summary>
	public IEnumerator TrackAllDicePositions()
	{
		Rigidbody[] allRigidbodiesInScene;
		allRigidbodiesInScene = FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
		foreach (Rigidbody rigidBody in allRigidbodiesInScene)
			{
			if (rigidBody.transform.gameObject.name != "White_Game_Piece(Clone)" && rigidBody.transform.gameObject.name != "Green_Game_Piece(Clone)" && rigidBody.transform.gameObject.name != "Red_Game_Piece(Clone)")
			continue;
			else
			{
				if (rigidBody.velocity.magnitude <= 0.25f)
				allSleeping = true;
					else if (rigidBody.velocity.magnitude >= 0.25f)
				{
				allSleeping = false;
				yield return null;
				break;
				}
			}
			}
	}

	/// <summary>
	/// No red dice stops the countdown, and at rest it starts LevelWon. Update calls this every
	/// frame, and LevelWon's latch turns the repeat calls into no-ops.
	/// </summary>
	public void UpdateRedDieAmount()
	{
		if (remainingRedDie <= 0)
		timing = false;
	
			if (remainingRedDie == 0 && levelLost == false && allSleeping == true)
		{
		StartCoroutine(LevelWon());
		timing = false;
		}					
			if (remainingRedDie <0)
		{
		remainingRedDie = 0;
		}
	}

	/// <summary>
	/// With no white dice at rest, killTimer runs out and LevelLost starts. If red dice are also
	/// gone, UpdateRedDieAmount has already started LevelWon earlier in the same frame, and its
	/// latch makes LevelLost exit.
	/// </summary>
	public void UpdateWhiteDieAmount()
	{
		if (remainingWhiteDie == 0 && levelLost == false && allSleeping && remainingRedDie >=0)
		{
		killTimer-=Time.deltaTime;
			if (killTimer <= 0)
			{
			StartCoroutine(LevelLost());
			timing = false;
			}
		}
		if (remainingWhiteDie == 0 && allSleeping == true && remainingRedDie == 0)
		{
		StartCoroutine(LevelWon());
		timing = false;
		}
			if (remainingWhiteDie <0)
		{
		remainingWhiteDie = 0;
		}
	}

	/// <summary>
	/// Only the count matters here: setting the length drops the last entry of the array. Each call
	/// adds 500 points and replays the bonus popup for 1.6 seconds.
	/// </summary>
	public IEnumerator RemoveRedDice ()
	{
		redDice.length = redDice.length-1;
		playerScore+=500;
		bonusPointsTextLabel.active = true;
		bonusPointsTextLabel.text = "+ 500"; 
		positionTweens.ResetToBeginning();
		alphaTweens.ResetToBeginning();
		scaleTweens.ResetToBeginning();	
	
		bonusPointsSpecialFX.SetActiveRecursively(true);
		positionTweens.Play();
		alphaTweens.Play();
		scaleTweens.Play();	
		sfxManager.SendMessage("PlaySound", "fallsound");
		yield return new WaitForSeconds (1.6f);
		bonusPointsTextLabel.active = false;
		bonusPointsSpecialFX.SetActiveRecursively(false);
	}

	/// <summary>
	/// Same popup as RemoveRedDice, but worth 50 points and with no sound.
	/// </summary>
	public IEnumerator RemoveWhiteDice ()
	{
		whiteDice.length = whiteDice.length-1;
		playerScore+=50;
		bonusPointsTextLabel.active = true;
		bonusPointsTextLabel.text = "+ 50";
		positionTweens.ResetToBeginning();
		alphaTweens.ResetToBeginning();
		scaleTweens.ResetToBeginning();	
	
		bonusPointsSpecialFX.SetActiveRecursively(true);
		positionTweens.Play();
		alphaTweens.Play();
		scaleTweens.Play();	
		yield return new WaitForSeconds (1.6f);
		bonusPointsTextLabel.active = false;
		bonusPointsSpecialFX.SetActiveRecursively(false);
	}

	/// <summary>
	/// The flag is set even when the level is already lost or dice are moving, so a later LevelWon
	/// turns into a loss.
	/// </summary>
	public void RemoveGreenDice ()
	{
		moGreenDropped = true;
			if (levelLost == false && allSleeping == true)
			{
			Debug.Log("Green Dice Fell Off");
			StartCoroutine(LevelLost());
			timing = false;
			}
	}

	/// <summary>
	/// Exits while the lives window is up, within two seconds of lastMoveTime outside time-attack
	/// mode, or after a win. The first run costs one life and may request an interstitial. The
	/// window setup after it runs only once, because levelLost then stays set.
	/// </summary>
	public IEnumerator LevelLost ()
	{

	if (livesWindow.active == true)
	yield break;

	if (Time.time - lastMoveTime < 2 && timeAttackMode == false)
	yield break;

	if (levelHasBeenWon == true)
	yield break;

	if (!levelHasBeenLost)
	{
		levelHasBeenLost = true;
		playerLives-=1;
		PlayerPrefs.SetInt("PlayerLives", playerLives);
		if (PlayerPrefs.GetInt("PlaysSinceInterstitial", 0) >= 8 )
		{
			if (PlayerPrefs.GetString("RemovedAds", "false") == "false")
			AdMob.requestInterstital("YOUR_ADMOB_INTERSTITIAL_UNIT_ID", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID_2");
			PlayerPrefs.SetInt("PlaysSinceInterstitial", 0);
		}
		if (timing == false && timeAttackMode == true && targetTimeForTimeAttack <= 0)
		{
		sfxManager.SendMessage("PlaySound", "reddieexplode");
		yield return new WaitForSeconds (1);
			// Random.Range on integers excludes the upper bound, so this picks 1 to 4, and the
			// other branch's (1,4) picks 1 to 3.
			int randomSoundTime = Random.Range(1,5);
			Debug.Log("Playing win sound / voiceover: " + randomSoundTime);
			if (randomSoundTime == 1)
			sfxManager.SendMessage("PlaySound", "outoftime1");
			if (randomSoundTime == 2)
			sfxManager.SendMessage("PlaySound", "outoftime2");
			if (randomSoundTime == 3)
			sfxManager.SendMessage("PlaySound", "outoftime3");
			if (randomSoundTime == 4)
			sfxManager.SendMessage("PlaySound", "outoftime4");
		}
			else
		{
			int randomSound = Random.Range(1,4);
			if (randomSound == 1)
			sfxManager.SendMessage("PlaySound", "losesound1");
			if (randomSound == 2)
			sfxManager.SendMessage("PlaySound", "losesound2");
			if (randomSound == 3)
			sfxManager.SendMessage("PlaySound", "losesound3");
		}
	}
	// AddMovesPowerUp clears levelLost, which lets the loss window be built again after the player
	// resumes.
	if (levelLost == true)
	yield break;
	levelWon = false;
	levelLost = true;
	guiShown = true;
	pinwheelBg.active = true;
	highScoreTextObject.active = false;
	scoreTextObject.active = false;
	winBackgroundSprite.active = false;
	lossBackgroundSprite.active = true;
	mainMenuReturnButton.active = true;
	Vector3 mainMenuPosition = mainMenuReturnButton.transform.localPosition;
	mainMenuPosition.x = -120;
	mainMenuReturnButton.transform.localPosition = mainMenuPosition;
	replayLevelButton.active = true;
	Vector3 replayPosition = replayLevelButton.transform.localPosition;
	replayPosition.x = 139;
	replayLevelButton.transform.localPosition = replayPosition;
	replayPosition = replayLevelButton.transform.localPosition;
	replayPosition.y = -286.66f;
	replayLevelButton.transform.localPosition = replayPosition;
	mainMenuPosition = mainMenuReturnButton.transform.localPosition;
	mainMenuPosition.y = -286.66f;
	mainMenuReturnButton.transform.localPosition = mainMenuPosition;
	winLossWindow.active = true;
	nextLevelButton.active = false;
	winLoseTextObj.active = true;
	PlayerPrefs.SetInt("PlayerLives", playerLives);

	// Each later matching case overwrites the text, so a dropped green die wins over running out
	// of moves. Even then, the add-moves button stays shown if moves are at zero.
	if (remainingWhiteDie == 0 && remainingRedDie >= 1 && allSleeping == true)
	{
	winLoseTextObj.text = "\nYou Ran Out \n Of Options!";
	GoogleAnalytics.LogScreen("LostOutOfOptions" + Application.loadedLevelName);
	}
			if (timing == false && timeAttackMode == true && targetTimeForTimeAttack <= 0)
			{
			winLoseTextObj.text = "\nThe Red Die \n Exploded!";
			GoogleAnalytics.LogScreen("LostTimeAttack" + Application.loadedLevelName);
			}
	if (timing == false && timeAttackMode == true && noMovesLeft == true)
	{
	winLoseTextObj.text = "\nYou Ran Out \n Of Moves!";
	GoogleAnalytics.LogScreen("LostOutOfMoves" + Application.loadedLevelName);
	}

	if (currentMoves <= 0 && allSleeping == true)
	{
	winLoseTextObj.text = "\nYou Ran Out \n Of Moves!";
	loseAddMoreMoves.active = true;
	GoogleAnalytics.LogScreen("LostOutOfMoves" + Application.loadedLevelName);
	}

	if (moGreenDropped)
	{
	winLoseTextObj.text = "\nYou Dropped \n Mo Green!";
	GoogleAnalytics.LogScreen("LostDroppedGreen" + Application.loadedLevelName);
	}
	}

	/// <summary>
	/// After one second, adds 1000 per remaining move and per white-die array entry: 2 moves and 3
	/// whites give 5000. The total is saved as PlayerScore.
	/// </summary>
	public IEnumerator AddBonusPoints()
	{
		if (addBonusPoints == true)
		{
		yield return new WaitForSeconds(1);
		int bonusScore = currentMoves*1000 + (whiteDice.length*1000);
		playerScore += bonusScore;
		Debug.Log(bonusScore);
		bonusPointsTextLabel.active = true;
		positionTweens.ResetToBeginning();
		alphaTweens.ResetToBeginning();
		scaleTweens.ResetToBeginning();	
		positionTweens.Play();
		alphaTweens.Play();
		scaleTweens.Play();
		bonusPointsSpecialFX.SetActiveRecursively(true);	
		bonusPointsTextLabel.text = "+" + bonusScore;
		PlayerPrefs.SetInt("PlayerScore", playerScore);
		yield return new WaitForSeconds(3);
		bonusPointsTextLabel.active = false;
		bonusPointsSpecialFX.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Everything up to the first wait runs in the first call, including setting levelHasBeenWon,
	/// so later calls from Update hit the latch at once. A dropped green die turns the win into
	/// LevelLost.
	/// </summary>
	public IEnumerator LevelWon()
	{
		if (livesWindow.active == true)
		yield break;

		if (levelHasBeenLost == true) yield break;
	
		if (!levelHasBeenWon)
		{
	
			if (moGreenDropped)
			{
			StartCoroutine(LevelLost());
			timing = false;
			yield break;
			}
	
		musicManager.SendMessage("PlaySong2");
	
		int randomSound = Random.Range(1,5);
		Debug.Log("Playing win sound / voiceover: " + randomSound);
		if (randomSound == 1)
		sfxManager.SendMessage("PlaySound", "winsound1");
		if (randomSound == 2)
		sfxManager.SendMessage("PlaySound", "winsound2");
		if (randomSound == 3)
		sfxManager.SendMessage("PlaySound", "winsound3");
		if (randomSound == 4)
		sfxManager.SendMessage("PlaySound", "winsound4");
	
		if (PlayerPrefs.GetInt("PlaysSinceInterstitial", 0) >= 8 )
		{
			if (PlayerPrefs.GetString("RemovedAds", "false") == "false")
			AdMob.requestInterstital("YOUR_ADMOB_INTERSTITIAL_UNIT_ID", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID_2");
			PlayerPrefs.SetInt("PlaysSinceInterstitial", 0);
		}
		}
	
		if (levelHasBeenWon == true)
		{
		yield break;
		}

		guiShown = true;
		replayLevelButton.active = false;
		mainMenuReturnButton.active = false;
		winLoseTextObj.active = false;
		// Unlocks the next level by raising MaxLevelReached if it is lower. Level07 raises it to
		// 8.
		string currentLevel = Application.loadedLevelName.Substring(5);
		int currentLevelNumber = int.Parse (currentLevel);
		int nextLevelNumber = currentLevelNumber+1;
		if (PlayerPrefs.GetInt("MaxLevelReached",1) < nextLevelNumber)
			PlayerPrefs.SetInt("MaxLevelReached",nextLevelNumber);
		levelHasBeenWon = true;	
		bool isNewHighScoreAndLife = false;
		bool isNewHighScore = false;
		// This comparison runs before AddBonusPoints adds its bonus one second later, so the
		// free-life check uses the score without the bonus.
		if (playerScore > playerHighScore)
			if (playerLives < 10)
			{
				// get a life for a new high score, if less than 10 lives!
				Debug.Log("adding a life since this is a new highscore");
				playerLives+=1;
				PlayerPrefs.SetInt("PlayerLives", playerLives);
				System.DateTime epochStart = new System.DateTime( 1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
				int timestamp = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
				PlayerPrefs.SetInt("timestampWhenLastLiveAdded", timestamp);
				isNewHighScoreAndLife = true;
			}
			else
			{
				// new high score - already have 10 lives. NEW HIGHSCORE text
				isNewHighScore = true;
			}
		
		GoogleAnalytics.LogScreen("Won" + Application.loadedLevelName);
		// The bonus lands about one second in, before CheckHighScore at about 1.5 seconds, so the
		// shown score and the saved best include the bonus.
		StartCoroutine(AddBonusPoints());
		addBonusPoints = false;
		levelLost = false;
		levelWon = true;
		timing = false;
		winBackgroundSprite.active = true;
		lossBackgroundSprite.active = false;
		pinwheelBg.active = true;
		Vector3 mainMenuPosition = mainMenuReturnButton.transform.localPosition;
		mainMenuPosition.x = -260;
		mainMenuReturnButton.transform.localPosition = mainMenuPosition;
		Vector3 replayPosition = replayLevelButton.transform.localPosition;
		replayPosition.x = -10;
		replayLevelButton.transform.localPosition = replayPosition;
		Vector3 nextLevelPosition = nextLevelButton.transform.localPosition;
		nextLevelPosition.x = 242;
		nextLevelButton.transform.localPosition = nextLevelPosition;
		mainMenuPosition = mainMenuReturnButton.transform.localPosition;
		mainMenuPosition.y = -300;
		mainMenuReturnButton.transform.localPosition = mainMenuPosition;
		replayPosition = replayLevelButton.transform.localPosition;
		replayPosition.y = -300;
		replayLevelButton.transform.localPosition = replayPosition;
		nextLevelPosition = nextLevelButton.transform.localPosition;
		nextLevelPosition.y = -300;
		nextLevelButton.transform.localPosition = nextLevelPosition;
		highScoreTextObject.active = true;
		scoreTextObject.active = true;
		winLossWindow.active = true;
		GameObject NGUICam = GameObject.Find("UICamera");
		UILabel BonusScoresLabel = GameObject.Find("BonusScores").GetComponent("UILabel") as UILabel;
		UILabel BonusScoresTypeLabel = GameObject.Find("ScoreCaptions").GetComponent("UILabel") as UILabel;
		PlayerPrefs.SetString("MostRecentScore", playerScore.ToString());
		// Reveals the tally one line at a time, with a small shake and a sound after each step,
		// then a big shake at the end.
		yield return new WaitForSeconds(0.5f);
		BonusScoresLabel.text = currentMoves.ToString() + "\n";
		BonusScoresTypeLabel.text = "Moves Left\n\n";
		NGUICam.SendMessage("ShakeSmall");
		sfxManager.SendMessage("PlaySound", "points1");
		yield return new WaitForSeconds(0.3f);
		BonusScoresLabel.text = currentMoves.ToString() + "\n" + remainingWhiteDie.ToString() + "\n";
		BonusScoresTypeLabel.text = "Moves Left\nWhite Left\n";
		NGUICam.SendMessage("ShakeSmall");
		sfxManager.SendMessage("PlaySound", "points2");
		yield return new WaitForSeconds(0.3f);
		float timeElapsed = Time.time-levelStartTime;
		// Rounds to hundredths: 12.3456 becomes 1234.56, then 1235, then 12.35.
		float timeElapsedRounded = Mathf.Round(timeElapsed * 100) / 100;
		BonusScoresLabel.text = currentMoves.ToString() + "\n" + remainingWhiteDie.ToString() + "\n" + timeElapsedRounded.ToString();
		BonusScoresTypeLabel.text = "Moves Left\nWhite Left\nTime Elapsed";
		NGUICam.SendMessage("ShakeSmall");
		sfxManager.SendMessage("PlaySound", "points3");
		yield return new WaitForSeconds(0.4f);
		NGUICam.SendMessage("ShakeBig");
		CheckHighScore();
		scoreTextObject.text =("Score: " + playerScore.ToString());
		sfxManager.SendMessage("PlaySound", "explodesound");
		winSpecialFX.SetActiveRecursively(true);
		if (isNewHighScoreAndLife == true)
		{
		yield return new WaitForSeconds(0.4f);
		UILabel newHighScore = GameObject.Find("NewHighScore").GetComponent("UILabel") as UILabel;
		newHighScore.text = "HIGHSCORE!  +1 Free Life!";
		}

		if (isNewHighScore == true)
		{
		// new high score - already have 10 lives. NEW HIGHSCORE! text
		yield return new WaitForSeconds(0.4f);
		UILabel newHighScore = GameObject.Find("NewHighScore").GetComponent("UILabel") as UILabel;
		newHighScore.text = "NEW HIGHSCORE!";
		}
		// The buttons return only after the tally finishes. Lives are saved again here to include
		// any free life.
		mainMenuReturnButton.active = true;
		replayLevelButton.active = true;
		nextLevelButton.active = true;
		PlayerPrefs.SetInt("PlayerLives", playerLives);
		yield return new WaitForSeconds (1);
	
		// After one more second, the win text is set and the outcome flags are confirmed.
		if (remainingRedDie == 0 && remainingWhiteDie == 0 && allSleeping == true)
		{
			winLoseTextObj.text = "You Beat \n The Level!";
			levelWon = true;
			levelLost = false;
		}
	
		if (remainingRedDie == 0 && remainingWhiteDie >=0 && allSleeping == true)
		{
			winLoseTextObj.text = "You Beat \n The Level!";
			levelWon = true;
			levelLost = false;
		}
	}

	/// <summary>
	/// Leaving from the loss or pause screen costs a life before the scene changes.
	/// </summary>
	public void SurrenderLevelSelect()
	{
	playerLives-=1;
	PlayerPrefs.SetInt("PlayerLives", playerLives);
	Application.LoadLevel ("LevelSelectionScreen");
	}

	public void SurrenderMainMenu()
	{
	playerLives-=1;
	PlayerPrefs.SetInt("PlayerLives", playerLives);
	Application.LoadLevel ("MainMenu");
	}

	/// <summary>
	/// Costs a life, renames this object OLD_GC, reloads the current scene, and destroys this
	/// controller.
	/// </summary>
	public void SurrenderLevel()
	{
		playerLives-=1;
		PlayerPrefs.SetInt("PlayerLives", playerLives);
		this.name = "OLD_GC";
		Application.LoadLevel (Application.loadedLevel);
		Destroy(this.gameObject);
	}	

	public void ReloadLevel()
	{
		this.name = "OLD_GC";
		Application.LoadLevel (Application.loadedLevel);
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Level 150 goes back to level selection. Otherwise the next scene name is zero-padded below
	/// 10: 7 loads "Level08", and 9 loads "Level10".
	/// </summary>
	public void LoadLevelDelay()
	{
	string currentLevel = Application.loadedLevelName.Substring(5);
	 Debug.Log(currentLevel);
	 int currentLevelNumber = int.Parse(currentLevel) ;
	  if (currentLevelNumber == 150)
	 	Application.LoadLevelAsync("LevelSelectionScreen");
	  		else
	  {
		int nextLevelNumber = currentLevelNumber + 1;
		string nextLevel = string.Empty;
		if (nextLevelNumber<10)
		{
			nextLevel = nextLevelNumber.ToString();
			nextLevel = "0" + nextLevel;
		}
		else
		nextLevel = nextLevelNumber.ToString();

		Application.LoadLevelAsync("Level" + nextLevel);
		Destroy(this.gameObject);
	  }
	}

	/// <summary>
	/// When a loading panel exists, the win/loss window is removed and the spinner shown, and
	/// LoadLevelDelay runs one second later through Invoke. Otherwise it loads at once.
	/// </summary>
	public void LoadNextLevel()
	{
		this.name = "OLD_GC";

	
		if (GameObject.Find("LoadingPanel") != null)
		{
		Destroy(winLossWindow);
		UIPanel panel = GameObject.Find("LoadingPanel").GetComponent("UIPanel") as UIPanel;
		panel.enabled = true;
		SM_rotateThis scriptRef = GameObject.Find("LoadingPanel/Pinwheel").GetComponent("SM_rotateThis") as SM_rotateThis;
		scriptRef.enabled = true;
		Invoke ("LoadLevelDelay", 1);
		}
	
		else
		LoadLevelDelay();
	}	
}
