/*
 * Runs the menu's settings and credits panels through position tweens and keeps the sound-effect
 * and music switches in step with PlayerPrefs. Start plays all three tweens backward so the panels
 * begin hidden. It then loads the saved ints and pushes them onto the toggles and the named
 * AudioSource objects. Update rebinds the click handlers every frame and handles Escape. The open
 * and pressed flags are shared by every handler, which reads them to decide whether a click opens
 * or closes a panel.
 */
using UnityEngine;
using System.Collections;

public class SettingsButtonControl : MonoBehaviour {
	public bool settingsWindowOpen;
	public bool isSettingsButtonPressed;
	
	public bool creditsWindowOpen;
	public bool isCreditsButtonPressed;
	
	public TweenPosition settingsTweenObject;
	public TweenPosition creditsTweenObject;
	public TweenPosition creditsListTweener;
	
	public GameObject settingsButton;
	public GameObject creditsButton;
	
	public UIToggle musicToggle;
	public UIToggle sfxToggle;
	public bool isSoundFXOn;
	public bool isMusicOn;
	
	
	
	
	
	
	
	
	/// <summary>
	/// Saved switch states: 1 means on, 0 off. Any other stored value matches neither branch in
	/// CheckOnOffIntegers, so the flags and toggles keep their scene values.
	/// </summary>
	private int soundOnOrOff = 1;
	private int musicOnOrOff = 1;
	
	
	
	
	
	private GameObject Ralvedor;
	void Awake()
	{
		// GameObject.Find only returns active objects, so this lookup needs the object shown at
		// load; the credits code later hides and reshows it.
		Ralvedor = GameObject.Find("Ralvedor");
		
	}
	
	
	void Start () {
		
		settingsTweenObject.Play(false);
		creditsTweenObject.Play(false);
		
		creditsListTweener.Play(false);
	
		CheckSavedData();
	}
	
	
	
	void CheckSavedData()
	{
		
		soundOnOrOff = PlayerPrefs.GetInt("soundFXSetting", 1);// by default the value is 1
		musicOnOrOff = PlayerPrefs.GetInt("musicSetting", 1); // by default the valiue is one
		
		Debug.Log("SFX: " + soundOnOrOff + " ... " + "Music: " + musicOnOrOff);
		
		CheckOnOffIntegers();
	}
	
	
	/// <summary>
	/// Only turns audio sources off; with a value of 1 it leaves each source as the scene set it.
	/// </summary>
	void CheckOnOffIntegers()
	{
		// if soundOrOff == 1 then sound is on
		if (soundOnOrOff == 1)
			{
				isSoundFXOn = true;
				sfxToggle.value = true;
			}
			
			
			
		// if soundOrOff == 0 then sound is off
		if (soundOnOrOff == 0)
			{
				isSoundFXOn = false;
				sfxToggle.value = false;
				
				
				//shut of the sound managers
				GameObject.Find("SOUND_MANAGER").GetComponent<AudioSource>().enabled = false;
				GameObject.Find("VOICEOVERS").GetComponent<AudioSource>().enabled = false;
			
			}
		
		
		
		// music on or off
		if (musicOnOrOff == 1)
			{
				isMusicOn = true;
				musicToggle.value = true;
			}
			
			
			
		if (musicOnOrOff == 0)
			{
				isMusicOn = false;
				musicToggle.value = false;
				
				GameObject.Find("MusicManagerActive").GetComponent<AudioSource>().enabled = false;
			}
	}
	
	
	
	
	
	
	void Update () {
		
		CheckInput();
		
		// Escape closes the innermost open panel first: credits, then settings. Only with neither
		// open does it quit.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(creditsWindowOpen == true)
			{
				creditsWindowOpen = false;
				settingsWindowOpen = false;
					StartCoroutine(CloseCreditsWindow());
			}
			else if(settingsWindowOpen == true)
			{
				settingsTweenObject.Play(false);
				isSettingsButtonPressed = true;
				settingsWindowOpen = false;
			}
			else
			Application.Quit();
		}
	
	}
	
	void CheckInput()
	{
		
		// Plain assignment replaces the previous delegate, so rebinding every frame never stacks
		// handlers and each click fires once.
		UIEventListener.Get(settingsButton.gameObject).onClick = go => this.settingsButtonPressed();
		UIEventListener.Get(creditsButton.gameObject).onClick = go => this.creditsButtonPressed();
		UIEventListener.Get(musicToggle.gameObject).onClick = go => this.setMusic();
		UIEventListener.Get(sfxToggle.gameObject).onClick = go => this.setSoundFX();
		
		
		
	
	}
	
	
	/// <summary>
	/// Runs after the click has flipped the toggle, so its value is already the new choice, which
	/// is saved at once and applied to the music source.
	/// </summary>
	void setMusic()
	{
		if(musicToggle.value == true)
		{
			isMusicOn = true;
			musicOnOrOff = 1;
			PlayerPrefs.SetInt("musicSetting", musicOnOrOff);
			
			GameObject.Find("MusicManagerActive").GetComponent<AudioSource>().enabled = true;
			GameObject.Find("MusicManagerActive").GetComponent<AudioSource>().Play();
		}
		else if(musicToggle.value == false)
		{
			isMusicOn = false;
			musicOnOrOff = 0;
			PlayerPrefs.SetInt("musicSetting", musicOnOrOff);
			
			GameObject.Find("MusicManagerActive").GetComponent<AudioSource>().enabled = false;
		
		}
	
	}
	
	
	void setSoundFX()
	{
		if(sfxToggle.value == true)
		{
			isSoundFXOn = true;
			soundOnOrOff = 1;
			PlayerPrefs.SetInt("soundFXSetting", soundOnOrOff);
			
				GameObject.Find("SOUND_MANAGER").GetComponent<AudioSource>().enabled = true;
				GameObject.Find("VOICEOVERS").GetComponent<AudioSource>().enabled = true;
		}
		else if(sfxToggle.value == false)
		{
			isSoundFXOn = false;
			soundOnOrOff = 0;
			PlayerPrefs.SetInt("soundFXSetting", soundOnOrOff);
			
			//shut of the sound managers
				GameObject.Find("SOUND_MANAGER").GetComponent<AudioSource>().enabled = false;
				GameObject.Find("VOICEOVERS").GetComponent<AudioSource>().enabled = false;
		
		}
	
	}
	
	
	/// <summary>
	/// There are three cases. If settings is open, it closes. If credits is open, credits closes by
	/// coroutine and settings stays shut. Otherwise settings opens. Because isSettingsButtonPressed
	/// is false after an open, a second click takes the first case.
	/// </summary>
	void settingsButtonPressed()
	{
		if(isSettingsButtonPressed == false && settingsWindowOpen == true)
		{
			settingsTweenObject.Play(false);
			isSettingsButtonPressed = true;
			settingsWindowOpen = false;
		}
		
		else if(creditsWindowOpen == true)
		{
			creditsWindowOpen = false;
			settingsWindowOpen = false;
			StartCoroutine(CloseCreditsWindow());
		}
		
		else
		{
			isSettingsButtonPressed = false;
			settingsTweenObject.Play(true);
			settingsWindowOpen = true;
			creditsWindowOpen = false;
			
		}
	}
	
	
	/// <summary>
	/// Closing happens only when credits are open and the flag is clear. Anything else opens
	/// credits, slides settings away and hides Ralvedor.
	/// </summary>
	void creditsButtonPressed()
	{
		
		if(isCreditsButtonPressed == false && creditsWindowOpen == true)
		{
			creditsTweenObject.Play(false);
			creditsListTweener.Play(false);
			isCreditsButtonPressed = true;
			creditsWindowOpen = false;
			// Opening credits slid the settings panel out, so settings stay closed.
			settingsWindowOpen = false;
			Ralvedor.active = true;
			
		}
		
		
		else
		{
			isCreditsButtonPressed = false;
			creditsTweenObject.Play(true);
			creditsListTweener.Play(true);
			creditsWindowOpen = true;
			settingsTweenObject.Play(false);
			settingsWindowOpen = false;
			
			Ralvedor.active = false;
			
			
	
			
		}
	}
	
	IEnumerator CloseCreditsWindow()
	{
		creditsWindowOpen = false;
		creditsTweenObject.Play(false);
		// The list slides back 0.65 seconds after the panel, and Ralvedor returns only once that
		// wait ends.
		yield return new WaitForSeconds(0.65f);
		creditsListTweener.Play(false);
		
		
		Ralvedor.active = true;
	    
	}

}
