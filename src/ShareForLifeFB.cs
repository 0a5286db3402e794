using UnityEngine;
using Facebook;

/// <summary>
/// Refills lives when a logged-in player posts a feed story.
/// </summary>
public class ShareForLifeFB : MonoBehaviour {

	private void FbCallback(FBResult result) {
		
		// Any error or a dialog closed without posting leaves lives unchanged; only a successful
		// post grants the refill.
		if (result.Error != null) {
			
			Debug.Log("FB Error Response:\n" + result.Error);
		}
		else if (result.Text.Contains("\"cancelled\"")) {
			Debug.Log("FB Cancelled Response:\n" + result.Text);
		}
		else {
			Debug.Log("FB Success Response:\n" + result.Text);
			// Sets lives to 3 outright rather than adding, then asks GAME_CONTROLLER to refresh
			// its display; Find throws if that object is absent.
			PlayerPrefs.SetInt("PlayerLives", 3);
			GameObject.Find("GAME_CONTROLLER").SendMessage("UpdateLives");
			GameObject.Find("GAME_CONTROLLER").SendMessage("SharedForALifeSuccess");
		}
	}

	void Start () {
		// "none" is the default meaning no stored user id, so the share button only exists for
		// logged-in players.
		if (PlayerPrefs.GetString ("facebookUserId", "none") == "none") { //if we're not logged into FB
			Destroy (gameObject); //destroy this object
		}
	}

	public void ShareToFB(){
		// The user id is appended so the shared link identifies who shared it.
		string inviteURL = "http://www.ixviza.com/panicinvegas/?uid=" + PlayerPrefs.GetString("facebookUserId", "none");
		FB.Feed (toId: string.Empty, link: inviteURL, linkName: "Play Panic! in Vegas",
		         linkCaption:string.Empty, linkDescription: "Free download - 100+ levels of physics-based puzzle fun!",
		         picture: "http://ixviza.com/images/pivicon2.png", mediaSource: string.Empty,
		         actionName: string.Empty, actionLink: string.Empty, reference: string.Empty,
		         properties: null, callback: FbCallback);
	}

}
