/*
 * Sends the game's HTTP requests through WWW and routes each finished response to its handler.
 * Each request is queued with its handler in one of two dictionaries: the start-up category and
 * banner requests in initialConnectionList, which Update polls every frame, and later ones in
 * connectionList, polled only when UpdateConnectionData is called. Handlers update ContentManager,
 * HeaderBannerManager or UserManager and save.
 */
#region using

using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;

#endregion

public class ServerManager : MonoBehaviour
{
	#region PUBLIC VARIABLES

	public static ServerManager instance;

	public string serverUrl;

	public Dictionary<WWW, Action<JSONNode>> connectionList;
	public Dictionary<WWW, Action<JSONNode>> initialConnectionList;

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

		this.connectionList = new Dictionary<WWW, Action<JSONNode>> ();
		this.initialConnectionList = new Dictionary<WWW, Action<JSONNode>> ();
	}

	/// <summary>
	/// The start-up requests go out in Start, after the managers' Awake calls have set the
	/// instances their handlers use.
	/// </summary>
	private void Start ()
	{
		this.SendRequest (this.initialConnectionList, "get_categories", string.Empty, delegate (JSONNode theNode)
		{
			ContentManager.instance.UpdateCategoryList (theNode ["categories"].AsArray, theNode ["levels"].AsArray, theNode ["problems"].AsArray);
		});
		this.SendRequest (this.initialConnectionList, "get_banners", string.Empty, delegate (JSONNode theNode)
		{
			JSONArray tempBanners = theNode ["banners"].AsArray;
			// The count passed is the array length divided by six, so 18 entries give 3 and a
			// missing array gives 0; isLoadedFromServer is set before banner 0 is shown.
			HeaderBannerManager.instance.UpdateBannerList (tempBanners != null ? tempBanners.Count / 6 : 0, tempBanners);
			HeaderBannerManager.instance.isLoadedFromServer = true;
			HeaderBannerManager.instance.UpdateBannerContent (HeaderBannerManager.instance.bannerContentObject.gameObject, 0);
		});
	}

	private void Update ()
	{
		this.UpdateConnections (this.initialConnectionList);
	}

	#endregion

	#region REGULAR FUNCTIONS

	public int GetConnectionListCount ()
	{
		return this.connectionList.Count;
	}

	public int GetInitialConnectionListCount ()
	{
		return this.initialConnectionList.Count;
	}

	/// <summary>
	/// Update polls only initialConnectionList, so handlers of the requests sent by the DB methods
	/// run only when this is called.
	/// </summary>
	public void UpdateConnectionData ()
	{
		this.UpdateConnections (this.connectionList);
	}

	public void DBGetLevelData (int theTypeId, int theLevelNumber, bool theIsEnglish)
	{
		// For type 2, level 5 and English, the request is get_level_data?type=2&level=5&english=1
		// after serverUrl.
		this.SendRequest (this.connectionList, "get_level_data", "type=" + theTypeId + "&level=" + theLevelNumber + "&english=" + (theIsEnglish ? 1 : 0), delegate (JSONNode theNode)
		{
			ContentManager.instance.UpdateQuestionData (theTypeId, theLevelNumber, theNode ["problems"].AsArray);
		});
	}

	public void DBGetFullLevelData (int theTypeId, int theLevelNumber, int theProblemNumber, bool theIsEnglish)
	{
		this.SendRequest (this.connectionList, "get_full_level_data", "type=" + theTypeId + "&level=" + theLevelNumber + "&problem=" + theProblemNumber + "&english=" + (theIsEnglish ? 1 : 0), delegate (JSONNode theNode)
		{
			this.UpdateDetails (theTypeId, theLevelNumber, theProblemNumber, theNode, false);
		});
	}

	public void DBGetSpecialLevelData (string theFbId, int theTypeId, int theLevelNumber, int theProblemNumber, bool theIsEnglish)
	{
		// A null Facebook id is sent as empty, and the id is percent-escaped.
		this.SendRequest (this.connectionList, "get_special_level_data", "fbid=" + Uri.EscapeDataString (theFbId ?? string.Empty) + "&type=" + theTypeId + "&level=" + theLevelNumber + "&problem=" + theProblemNumber + "&english=" + (theIsEnglish ? 1 : 0), delegate (JSONNode theNode)
		{
			this.UpdateDetails (theTypeId, theLevelNumber, theProblemNumber, theNode, true);
		});
	}

	public void DBGetRedeemers (bool theIsEnglish)
	{
		this.SendRequest (this.connectionList, "get_redeemers", "english=" + (theIsEnglish ? 1 : 0), delegate (JSONNode theNode)
		{
			ContentManager.instance.UpdateRedeemersList (theNode ["redeemers"].AsArray);
		});
	}

	public void DBAddCoins (string theFbId, int theCoins, string theType)
	{
		// theFbId must not be null, as Uri.EscapeDataString throws on null. The server's coin
		// total replaces the local one; the four known types also set their flag, and any other
		// type changes only coins.
		this.SendRequest (this.connectionList, "add_coins", "fbid=" + Uri.EscapeDataString (theFbId) + "&coins=" + theCoins + "&type=" + theType, delegate (JSONNode theNode)
		{
			UserManager.instance.coins = theNode ["coins"].AsInt;
			switch (theType)
			{
			case "review":
				UserManager.instance.isReviewed = true;
				break;
			case "fb":
				UserManager.instance.isFbFollowed = true;
				break;
			case "twitter":
				UserManager.instance.isTwitterFollowed = true;
				break;
			case "ig":
				UserManager.instance.isInstagramFollowed = true;
				break;
			}
			UserManager.instance.Save ();
		});
	}

	/// <summary>
	/// Drops the response when the entry is not found; otherwise the decoded answer becomes a
	/// loaded FullContentDetails in the special or normal slot, and all content is saved.
	/// </summary>
	private void UpdateDetails (int theTypeId, int theLevelNumber, int theProblemNumber, JSONNode theNode, bool theIsSpecial)
	{
		ContentDetails tempDetails = ContentManager.instance.GetContentDetail (theTypeId, theLevelNumber, theProblemNumber);
		if (tempDetails == null)
		{
			return;
		}
		FullContentDetails tempLoadedDetails = new FullContentDetails (MiscHelper.instance.GetStringFromDatabase (theNode ["answer"].Value));
		if (theIsSpecial)
		{
			tempDetails.specialDetails = tempLoadedDetails;
		}
		else
		{
			tempDetails.fullDetails = tempLoadedDetails;
		}
		ContentManager.instance.Save ();
	}

	private void SendRequest (Dictionary<WWW, Action<JSONNode>> theList, string theName, string theQuery, Action<JSONNode> theHandler)
	{
		// The URL is serverUrl, the name, a ? and the query joined as they are; an empty query
		// leaves a trailing ?.
		theList.Add (new WWW (this.serverUrl + theName + "?" + theQuery), theHandler);
	}

	private void UpdateConnections (Dictionary<WWW, Action<JSONNode>> theList)
	{
		// Finished requests are gathered first, because removing keys while enumerating the
		// dictionary would throw.
		List<WWW> tempDoneList = new List<WWW> ();
		foreach (WWW tempWww in theList.Keys)
		{
			if (tempWww.isDone)
			{
				tempDoneList.Add (tempWww);
			}
		}
		for (int i = 0; i < tempDoneList.Count; i++)
		{
			// The entry is removed whatever follows, so a failed request is dropped, not retried,
			// and a handler may queue new requests into this same list.
			Action<JSONNode> tempHandler = theList [tempDoneList [i]];
			theList.Remove (tempDoneList [i]);
			using (tempDoneList [i])
			{
				// A request error or text that does not parse is logged and skipped; the using
				// still disposes the request.
				JSONNode tempNode = string.IsNullOrEmpty (tempDoneList [i].error) ? JSON.Parse (tempDoneList [i].text) : null;
				if (tempNode == null)
				{
					Debug.Log ("request failed : " + tempDoneList [i].url + " : " + tempDoneList [i].error);
					continue;
				}
				tempHandler (tempNode);
			}
		}
	}

	#endregion
}
