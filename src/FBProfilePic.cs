/*
 * Downloads the picture for id and sets it on this object's UITexture; LoadPic must run as a
 * coroutine to wait for the download.
 */
using UnityEngine;
using System.Collections;

public class FBProfilePic : MonoBehaviour {
	public string id = string.Empty;

	public IEnumerator LoadPic()
	{
	    WWW www = new WWW("http://graph.facebook.com/" + id + "/picture");
	    yield return www;
		
		UITexture texture = GetComponent("UITexture") as UITexture;
	    texture.mainTexture = www.texture;
	}
	

	
	void Update () {
	
	}
}
