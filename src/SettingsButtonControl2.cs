/*
 * Runs a menu where the settings panel and a play menu swap places, credits open and close on
 * their own, and the new-game button requests an AdMob interstitial. Click handlers are rebound
 * every frame. The interstitial is displayed by an event handler that is subscribed only while
 * this component is enabled.
 */
using UnityEngine;
using System.Collections;

public class SettingsButtonControl2 : MonoBehaviour {
	
	
	public bool settingsWindowOpen;
	public bool isSettingsButtonPressed;
	
	public bool creditsWindowOpen;
	public bool isCreditsButtonPressed;
	
	public TweenPosition settingsTweenObject;
	public TweenPosition creditsTweenObject;
	public TweenPosition creditsListTweener;
	
	public GameObject settingsButton;
	public GameObject creditsButton;
	public GameObject newGameButton;
	
	public TweenPosition playMenu;
	
	
	
	
	// Use this for initialization
	void Start () {
		
		settingsTweenObject.Play(false);
		creditsTweenObject.Play(false);
		
		creditsListTweener.Play(false);
	
	}
	
	// Update is called once per frame
	void Update () {
		
		CheckInput();
	
	}
	
	
	void CheckInput()
	{
		
		UIEventListener.Get(settingsButton.gameObject).onClick = go => this.settingsButtonPressed();
		UIEventListener.Get(creditsButton.gameObject).onClick = go => this.creditsButtonPressed();
		UIEventListener.Get(newGameButton.gameObject).onClick = go => this.newGameButtonPressed();
	}
	
	
	/// <summary>
	/// Called by AdMob when an interstitial has loaded, so the ad appears as soon as it arrives
	/// rather than when the button is pressed.
	/// </summary>
	void receivedInterstitial()
	{
		AdMob.displayInterstital();
	}
	
	void OnEnable() 
	{
        AdMob.interstitialReceivedAdEvent += receivedInterstitial;
    }

    /// <summary>
    /// Unsubscribing here pairs with OnEnable, so a disabled or destroyed menu no longer gets load
    /// events.
    /// </summary>
    void OnDisable() 
	{
        AdMob.interstitialReceivedAdEvent -= receivedInterstitial;
    }

	
	
	void newGameButtonPressed()
	{
		AdMob.requestInterstital("ca-app-pub-0000000000000000/0000000000", "ca-app-pub-0000000000000000/1111111111");
	}
	
	/// <summary>
	/// Opening settings plays the play menu backward to hide it; closing settings plays it forward
	/// to bring it back.
	/// </summary>
	void settingsButtonPressed()
	{
		if(isSettingsButtonPressed == false && settingsWindowOpen == true)
		{
			settingsTweenObject.Play(false);
			isSettingsButtonPressed = true;
			settingsWindowOpen = false;
			playMenu.Play(true);
		}
		else
		{
			isSettingsButtonPressed = false;
			settingsTweenObject.Play(true);
			settingsWindowOpen = true;
			playMenu.Play(false);
		}
	}
	
	
	void creditsButtonPressed()
	{
		if(isCreditsButtonPressed == false && creditsWindowOpen == true)
		{
			creditsTweenObject.Play(false);
			creditsListTweener.Play(false);
			isCreditsButtonPressed = true;
			creditsWindowOpen = false;
			
			
			
		}
		else
		{
			isCreditsButtonPressed = false;
			creditsTweenObject.Play(true);
			creditsListTweener.Play(true);
			creditsWindowOpen = true;
			
	
			
		}
	}
	
	IEnumerator CloseCreditsWindow()
	{
		creditsWindowOpen = false;
		creditsTweenObject.Play(false);
		yield return new WaitForSeconds(0.65f);
		
		creditsListTweener.ResetToBeginning();
		creditsListTweener.Play(false);
	}

}
