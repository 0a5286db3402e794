/*
 * Checks screens and parts outside a level's controller: the intro, the main and settings menus
 * with their sound switches, die faces, the roulette wheel, the fade overlay, the shared sound
 * manager, the profile picture download and the spawn-point gizmo. Most tests build just the
 * objects they need, through a custom scene builder or directly, then send Unity messages and run
 * simulated frames.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class ScreenTests : EngineTest
{
	/// <summary>A menu whose fields each get an object named after them, with a component of the field's type;
	/// panels slide to x = 1 when open. Beside it, the audio sources that the switches turn on and off.</summary>
	static T Menu<T>() where T : MonoBehaviour
	{
		T menu = null;
		// The closure fills menu when Engine.Load runs the builder, so it is set by the time Load
		// returns.
		Engine.SceneBuilder = level =>
		{
			foreach (string source in new[] { "SOUND_MANAGER", "VOICEOVERS", "MusicManagerActive" })
				new GameObject(source).AddComponent<AudioSource>();
			new GameObject("Ralvedor");
			menu = new GameObject("Menu").AddComponent<T>();
			// Only public fields are filled: GameObject ones get a bare object, component ones an
			// object with that component; other fields keep their defaults.
			foreach (var field in typeof(T).GetFields())
				if (field.FieldType == typeof(GameObject))
					field.SetValue(menu, new GameObject(field.Name));
				else if (typeof(Component).IsAssignableFrom(field.FieldType))
				{
					Component component = new GameObject(field.Name).AddComponent(field.FieldType);
					if (component is TweenPosition)
						((TweenPosition)component).to = Vector3.right;
					field.SetValue(menu, component);
				}
		};
		Engine.Load("MainMenu");
		// One frame runs before any click; saved switches are already applied after it.
		Engine.Frame();
		return menu;
	}

	static void Click(GameObject button)
	{
		// Sends OnClick straight to the button's object, without any hit test.
		button.SendMessage("OnClick");
	}

	static bool Enabled(string source)
	{
		return GameObject.Find(source).GetComponent<AudioSource>().enabled;
	}

	[Fact]
	public void TheIntroRequestsTheProductsThenLoadsTheLevelAfterTheLogo()
	{
		Engine.Load("Intro");
		Engine.Frame();
		// All eight store products are requested at once.
		Assert.True(Logged("IAP.requestProductData: 3shields, 3freeze, 3extinguish, 3movepacks, 3removered, skiplevel, morelives, removeads"));
		Assert.True(Logged("AdMob.init"));
		Assert.True(Logged("FlurryAndroid.onStartSession"));
		// Level01 replaces the intro between 1.9 and 2.1 simulated seconds.
		Engine.Run(1.9f);
		Assert.Equal("Intro", Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.Equal("Level01", Application.loadedLevelName);
	}

	[Fact]
	public void TheMainMenuSlidesSettingsAgainstThePlayMenuOpensCreditsAndShowsAnAdForANewGame()
	{
		SettingsButtonControl2 menu = Menu<SettingsButtonControl2>();
		Click(menu.settingsButton);
		// Each slide takes about a second; settings and the play menu move oppositely, so opening
		// settings sends play to 0 and closing returns it.
		Engine.Run(1.1f);
		Assert.Equal(1, menu.settingsTweenObject.transform.localPosition.x);
		Assert.Equal(0, menu.playMenu.transform.localPosition.x);
		Click(menu.settingsButton);
		Engine.Run(1.1f);
		Assert.Equal(0, menu.settingsTweenObject.transform.localPosition.x);
		Assert.Equal(1, menu.playMenu.transform.localPosition.x);

		Click(menu.creditsButton);
		Engine.Run(1.1f);
		Assert.Equal(1, menu.creditsTweenObject.transform.localPosition.x);
		Click(menu.creditsButton);
		Engine.Run(1.1f);
		Assert.Equal(0, menu.creditsTweenObject.transform.localPosition.x);

		Click(menu.newGameButton);
		Engine.Frame();
		Assert.True(Logged("AdMob.displayInterstital"));
	}

	[Fact]
	public void TheSwitchesTurnMusicAndSoundOffAndOnAndSaveThem()
	{
		SettingsButtonControl menu = Menu<SettingsButtonControl>();
		// Each click flips its switch and saves 0 or 1; sound off disables both sound sources, and
		// music back on re-enables and plays it.
		Click(menu.musicToggle.gameObject);
		Assert.False(Enabled("MusicManagerActive"));
		Assert.Equal(0, PlayerPrefs.GetInt("musicSetting"));
		Click(menu.sfxToggle.gameObject);
		Assert.False(Enabled("SOUND_MANAGER"));
		Assert.False(Enabled("VOICEOVERS"));
		Assert.Equal(0, PlayerPrefs.GetInt("soundFXSetting"));

		Click(menu.musicToggle.gameObject);
		Assert.True(Enabled("MusicManagerActive"));
		Assert.True(Logged("Play MusicManagerActive"));
		Assert.Equal(1, PlayerPrefs.GetInt("musicSetting"));
	}

	[Fact]
	public void SavedSwitchesApplyAtStartAndEscapeClosesCreditsThenSettingsThenQuits()
	{
		PlayerPrefs.SetInt("musicSetting", 0);
		PlayerPrefs.SetInt("soundFXSetting", 0);
		SettingsButtonControl menu = Menu<SettingsButtonControl>();
		// Saved zeros apply at start: the music toggle unchecked, sources disabled.
		Assert.False(menu.musicToggle.value);
		Assert.False(Enabled("MusicManagerActive"));
		Assert.False(Enabled("VOICEOVERS"));

		Click(menu.creditsButton);
		// Opening credits hides Ralvedor; closing shows it again.
		Assert.Null(GameObject.Find("Ralvedor"));
		Click(menu.creditsButton);
		Assert.NotNull(GameObject.Find("Ralvedor"));

		Click(menu.creditsButton);
		// Escape closes the credits first, then settings, and only with both closed quits, which
		// Quit here just logs.
		Press(KeyCode.Escape);
		Assert.False(menu.creditsWindowOpen);
		Click(menu.settingsButton);
		Press(KeyCode.Escape);
		Assert.False(menu.settingsWindowOpen);
		Assert.False(Logged("Application.Quit"));
		Press(KeyCode.Escape);
		Assert.True(Logged("Application.Quit"));
	}

	static Die_Control Die(string name, FaceType face)
	{
		// The die is its own material object, so its face is read from its own renderer.
		GameObject die = new GameObject(name);
		die.AddComponent<Rigidbody>();
		die.AddComponent<Renderer>();
		Die_Control control = die.AddComponent<Die_Control>();
		control.materialObject = die;
		control.faceType = face;
		return control;
	}

	static Vector2 Face(Die_Control die)
	{
		// The expression shows as the offset of the main texture.
		return die.gameObject.renderer.material.GetTextureOffset("_MainTex");
	}

	[Fact]
	public void ADieMovedAwayPanicsARedOneIsBloodshotAndAHappyOneBlinks()
	{
		Die_Control white = Die("White_Game_Piece(Clone)", FaceType.Mischievous), red = Die("Red_Game_Piece(Clone)", FaceType.Mischievous);
		Die_Control happy = Die("Green_Game_Piece(Clone)", FaceType.Happy);
		Engine.Frame();
		white.transform.position = red.transform.position = new Vector3(1, 0, 0);
		Engine.Run(0.1f);
		// Moved one unit, white shows the 0.4 face and red 0.2; at 1.5 units white's y offset is
		// -0.2.
		Assert.Equal(0.4f, Face(white).x);
		Assert.Equal(0.2f, Face(red).x);
		white.transform.position = new Vector3(1.5f, 0, 0);
		Engine.Run(0.1f);
		Assert.Equal(-0.2f, Face(white).y);

		// The blink comes at an unknown frame, so up to 400 frames are spent waiting; a frame
		// later the offset reads 0.8, and 0.3 s on it is happy again.
		for (int i = 0; i < 400 && happy.faceType != FaceType.HappyBlink; i++)
			Engine.Frame();
		Engine.Frame();
		Assert.Equal(0.8f, Face(happy).x);
		Engine.Run(0.3f);
		Assert.Equal(FaceType.Happy, happy.faceType);
	}

	[Fact]
	public void WhatTouchesTheWheelRidesAlongUntilContactEnds()
	{
		GameObject wheel = new GameObject("RouletteWheel");
		wheel.AddComponent<RouletteWheel>();
		GameObject die = new GameObject("Die");
		// The hand-built contact carries the die's collider and transform.
		Collision contact = new Collision { contacts = new[] { new ContactPoint { otherCollider = die.AddComponent<Collider>() } }, transform = die.transform };
		wheel.SendMessage("OnCollisionEnter", contact);
		Assert.Same(wheel.transform, die.transform.parent);
		wheel.SendMessage("OnCollisionExit", contact);
		Assert.Null(die.transform.parent);
	}

	[Fact]
	public void TheOverlayClearsAfterFadeInAndDarkensAfterFadeOut()
	{
		FadeInOut fade = new GameObject("Fader").AddComponent<FadeInOut>();
		fade.fadeInSpeed = fade.fadeOutSpeed = 0.5f;
		Engine.Run(1);
		// Alpha about 0.5 after a second at speed 0.5, and 0.75 half a second into the fade out,
		// fit a linear change of 0.5 per second.
		Assert.InRange(GUI.color.a, 0.49f, 0.51f);
		fade.fadeOut();
		Engine.Run(0.5f);
		Assert.InRange(GUI.color.a, 0.74f, 0.76f);
	}

	[Fact]
	public void PlaySoundPlaysItsClipThenItsVoiceOverAndOnlyTheSharedManagerOutlivesALoad()
	{
		Engine.SceneBuilder = level =>
		{
			// The manager gets a voice-over source; the game controller none.
			Scenes.Sounds(new GameObject("SOUND_MANAGER"), new GameObject("VOICEOVERS").AddComponent<AudioSource>());
			Scenes.Sounds(new GameObject("GAME_CONTROLLER"), null);
		};
		Engine.Load("Level01");
		Engine.Frame();
		GameObject.Find("SOUND_MANAGER").SendMessage("PlaySound", "winsound1");
		Assert.Equal("PlayOneShot winsound1", Engine.Log.Last());
		// The voice-over follows its clip between 1.4 and 1.6 seconds later.
		Engine.Run(1.4f);
		Assert.False(Logged("winVoiceover1"));
		Engine.Run(0.2f);
		Assert.Equal("PlayOneShot winVoiceover1", Engine.Log.Last());

		// With no builder the next load adds nothing, so only objects that outlive loads remain:
		// the sound manager, not the controller.
		Engine.SceneBuilder = null;
		Engine.Load("Level02");
		Assert.NotNull(GameObject.Find("SOUND_MANAGER"));
		Assert.Null(GameObject.Find("GAME_CONTROLLER"));
	}

	[Fact]
	public void TheProfilePictureIsDownloadedOntoItsTexture()
	{
		// The 24 bytes the fake server sends as the body; the test expects a 2 by 3 texture from
		// them.
		byte[] png = { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 2, 0, 0, 0, 3 };
		// Port 0 lets the system choose a free port.
		TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
		proxy.Start();
		string request = null;
		// Answers one connection: keeps the request line, replies 200 with the bytes, and closes.
		Task serving = Task.Run(() =>
		{
			using (TcpClient client = proxy.AcceptTcpClient())
			{
				NetworkStream stream = client.GetStream();
				request = new StreamReader(stream).ReadLine();
				stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 24\r\nConnection: close\r\n\r\n"));
				stream.Write(png);
			}
		});
		// WWW downloads through HttpClient, so pointing DefaultProxy at the listener captures its
		// request.
		IWebProxy systemProxy = HttpClient.DefaultProxy;
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port);
		try
		{
			GameObject picture = new GameObject("ProfilePicture");
			UITexture texture = picture.AddComponent<UITexture>();
			FBProfilePic profile = picture.AddComponent<FBProfilePic>();
			profile.id = "42";
			profile.StartCoroutine(profile.LoadPic());
			// Polls for about five seconds at most, running frames so the coroutine sees the
			// download finish.
			for (int i = 0; i < 500 && texture.mainTexture == null; i++)
			{
				Thread.Sleep(10);
				Engine.Frame();
			}
			// Through a proxy the request line carries the absolute URL.
			Assert.Equal("GET http://graph.facebook.com/42/picture HTTP/1.1", request);
			Assert.Equal(2, texture.mainTexture.width);
			Assert.Equal(3, texture.mainTexture.height);
		}
		finally
		{
			HttpClient.DefaultProxy = systemProxy;
			proxy.Stop();
		}
	}

	[Fact]
	public void ASpawnPointMarkerTakesTheColourOfItsDiceType()
	{
		SpawnPoints point = Engine.Prefab("SpawnPoint").AddComponent<SpawnPoints>();
		point.diceType = DiceType.RedTimed;
		point.SendMessage("OnDrawGizmos");
		// A RedTimed point draws in magenta at 0.7 alpha.
		Assert.Equal(new Color(1f, 0f, 1f, 0.7f), Gizmos.color);
	}
}
