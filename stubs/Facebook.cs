// Stand-in for the Facebook SDK for Unity. No Facebook server is reached: a feed post succeeds for a
// player who is logged in (a facebookUserId in PlayerPrefs) and fails for one who is not. A test may
// have the player close the dialog without posting, which answers "cancelled" with no error.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);

	public class FBResult
	{
		public FBResult(string text, string error)
		{
			Text = text;
			Error = error;
		}

		public string Text { get; private set; }
		public string Error { get; private set; }
	}

	public static class FB
	{
		static int posts;
		public static bool cancelledForTests;

		public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
			string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
			Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
		{
			string user = PlayerPrefs.GetString("facebookUserId", "none");
			Debug.Log("FB.Feed " + link);
			FBResult result = user == "none" ? new FBResult(null, "not logged in")
				: cancelledForTests ? new FBResult("{\"cancelled\":true}", null) : new FBResult("{\"id\":\"" + user + "_" + ++posts + "\"}", null);
			if (callback != null)
				callback(result);
		}
	}
}
