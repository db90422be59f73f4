/*
 * Wraps the Facebook login check and fetches the app's top scores through the Graph API into
 * ContentManager's top-scorer list.
 */
#region using

using UnityEngine;
using Facebook.Unity;
using SimpleJSON;

#endregion

public class FacebookManager : MonoBehaviour
{
	#region PUBLIC VARIABLES

	public static FacebookManager instance;

	public bool isLogginIn;

	#endregion

	#region UNITY FUNCTIONS

	private void Awake ()
	{
		if (instance != null && instance != this)
		{
			Destroy (this.gameObject);
			return;
		}
		instance = this;
	}

	#endregion

	#region REGULAR FUNCTIONS

	public bool IsLoggedIn ()
	{
		return FB.IsLoggedIn;
	}

	public void GetScoresFromFacebook ()
	{
		if (!this.IsLoggedIn ())
		{
			return;
		}
		// The request runs only when logged in; its result comes back through OnScoresLoaded.
		FB.API ("/app/scores?fields=score,user.limit(10)", HttpMethod.GET, this.OnScoresLoaded);
	}

	private void OnScoresLoaded (IGraphResult theResult)
	{
		// An error, text that does not parse or a missing data array all end in a log line with
		// the list left unchanged.
		JSONNode tempNode = string.IsNullOrEmpty (theResult.Error) ? JSON.Parse (theResult.RawResult) : null;
		JSONArray tempScores = tempNode != null ? tempNode ["data"].AsArray : null;
		if (tempScores == null)
		{
			Debug.Log ("scores failed : " + theResult.Error);
			return;
		}
		// Slots are overwritten in place, never added: 15 scores into a 10-slot list fill only the
		// 10. Rank i + 1 becomes the id, the user id takes the web URL slot, the name the title
		// and the score the body.
		for (int i = 0; i < tempScores.Count && i < ContentManager.instance.topScorerList.Count; i++)
		{
			JSONNode tempScore = tempScores [i];
			ContentManager.instance.topScorerList [i] = new HeaderBannerContent (i + 1, tempScore ["user"] ["id"].Value, string.Empty, tempScore ["user"] ["name"].Value, tempScore ["score"].Value, string.Empty);
		}
	}

	#endregion
}
