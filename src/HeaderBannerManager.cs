/*
 * Rotates one header banner view through a list of banner contents, moving on a countdown or on
 * request. Awake seeds the list with one placeholder so that Start can draw index 0.
 * UpdateBannerList later replaces the list with server records but keeps any native-ad promo
 * entry. Update counts down only when the list has at least two entries. Every index change goes
 * through UpdateIteratorNumber, which wraps the index and restarts the countdown.
 * UpdateBannerContent writes text, promo flags and logo into the HeaderBannerItem and records
 * which content it shows, so redrawing the same entry does nothing.
 */
#region using

using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;
using System;

#endregion

public class HeaderBannerManager : MonoBehaviour
{
	#region PUBLIC VARIABLES

	public static HeaderBannerManager instance;

	/// <summary>
	/// Seconds left before the automatic advance; Update runs it down and UpdateIteratorNumber
	/// refills it from maxTimeToScroll.
	/// </summary>
	public float currentTimeToScroll;
	public float maxTimeToScroll = 2f;

	public List<HeaderBannerContent> bannerContentList;
	public HeaderBannerItem bannerContentObject;

	/// <summary>
	/// Index into bannerContentList of the entry on screen; UpdateIteratorNumber keeps it in range.
	/// </summary>
	public int currentItemShown;

	public bool isLoadedFromServer;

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

		this.bannerContentList = new List<HeaderBannerContent> ();
		this.currentItemShown = 0;

		// The placeholder makes sure index 0 exists when Start draws the first banner; with only
		// this one entry the countdown in Update stays idle.
		HeaderBannerContent tempContent;
		tempContent = new HeaderBannerContent (1, "link url", string.Empty, "Title A", "Description banner A", string.Empty);
		this.bannerContentList.Add (tempContent);
	}

	private void Start () 
	{
		this.currentTimeToScroll = this.maxTimeToScroll;
		this.UpdateBannerContent (this.bannerContentObject.gameObject, 0);
	}
	
	private void Update () 
	{
				// Example with maxTimeToScroll 2: after about two seconds of frames the value
				// drops below zero and GoToNextBanner runs; its refill back to 2 stops this from
				// firing again on the next frame.
				if (this.bannerContentList.Count > 1 && this.currentTimeToScroll > 0f)
				{
						this.currentTimeToScroll -= Time.deltaTime;
						if (this.currentTimeToScroll < 0f)
						{
								this.GoToNextBanner ();
						}
				}
	}

	#endregion

	#region REGULAR FUNCTIONS

	public void GoToNextBanner ()
	{
		this.UpdateIteratorNumber ();
		this.UpdateBannerContent (this.bannerContentObject.gameObject, this.currentItemShown);
	}

	public void GoToPrevBanner ()
	{
		this.UpdateIteratorNumber (-1);
		this.UpdateBannerContent (this.bannerContentObject.gameObject, this.currentItemShown);
	}

	private void UpdateIteratorNumber (int theVal = 1)
	{
		// Wraps both ways: with 3 entries, 2 + 1 = 3 becomes 0, and 0 - 1 = -1 becomes 2.
		// Resetting the countdown here means manual navigation also restarts the auto-scroll
		// delay.
		this.currentItemShown += theVal;
		if (this.currentItemShown >= this.bannerContentList.Count)
		{
			this.currentItemShown = 0;
		}
		if (this.currentItemShown < 0)
		{
			this.currentItemShown = this.bannerContentList.Count - 1;
		}
		this.currentTimeToScroll = this.maxTimeToScroll;
	}

	public void UpdateBannerContent (GameObject obj, int itemManagerNum)
	{
		HeaderBannerItem headerBannerItem = obj.GetComponent<HeaderBannerItem> ();
		// Comparing against the content already shown, by reference, makes repeated calls for the
		// same entry do nothing.
		if (headerBannerItem != null && headerBannerItem.headerBannerContent != this.bannerContentList[itemManagerNum])
		{
				// Stops any image loads started for the previously shown content before the new
				// text and logo are applied.
				if (headerBannerItem.logoCoroutine != null)
				{
					StopCoroutine (headerBannerItem.logoCoroutine);
					headerBannerItem.logoCoroutine = null;
				}
				if (headerBannerItem.backgroundCoroutine != null)
				{
					StopCoroutine (headerBannerItem.backgroundCoroutine);
					headerBannerItem.backgroundCoroutine = null;
				}

				MiscHelper.instance.ChangeText (headerBannerItem.textTitle, this.bannerContentList [itemManagerNum].title);
				MiscHelper.instance.ChangeText (headerBannerItem.textBody, this.bannerContentList [itemManagerNum].body);
				// An entry whose web URL contains the native-ad marker counts as a promo: an
				// impression is recorded on the native ad, and the sponsored and action labels are
				// shown.
				bool isMoviePromo = this.bannerContentList [itemManagerNum].webUrl.Contains (FBAudienceNetwork.instance.linkNativeIndication);
				if (isMoviePromo)
				{
						FBAudienceNetwork.instance.nativeAd.ProcessImpressionExternal ();
				}
				headerBannerItem.textSponsored.gameObject.SetActive (isMoviePromo);
				headerBannerItem.textAction.gameObject.SetActive (isMoviePromo);
				MiscHelper.instance.ChangeText (headerBannerItem.textAction, this.bannerContentList [itemManagerNum].actionName);

				bool hasImage = !string.IsNullOrEmpty (this.bannerContentList [itemManagerNum].logoImageUrl);
				headerBannerItem.textureLogo.gameObject.SetActive (hasImage);
				headerBannerItem.frameLogo.gameObject.SetActive (hasImage);
				if (hasImage)
				{
					headerBannerItem.logoCoroutine = StartCoroutine (ImageManager.instance.LoadCachedImage (this.bannerContentList [itemManagerNum].logoImageUrl, headerBannerItem.textureLogo, "", 0, true));
				}
				else
				{
						headerBannerItem.textureLogo.mainTexture = null;
				}
				// Set last, after every field has been applied, so the early-out check above
				// matches only content that was fully drawn.
				headerBannerItem.headerBannerContent = this.bannerContentList[itemManagerNum];
		}
	}

	public void UpdateBannerList (int totalBanner, SimpleJSON.JSONArray bannerListArray)
	{
		// Nothing changes when the array is null or totalBanner is not positive; totalBanner is
		// used only for this check.
		if (bannerListArray != null && totalBanner > 0)
		{
				HeaderBannerContent tempPromo = null;
				// The first entry whose URL contains the native-ad marker is re-added at the front
				// after the clear. backupPromo is the entry whose URL equals the marker exactly;
				// it is inserted at index 0 afterwards if it is a different object.
				for (int i = 0; i < this.bannerContentList.Count; i++)
				{
						if (this.bannerContentList [i].webUrl.Contains (FBAudienceNetwork.instance.linkNativeIndication))
						{
								tempPromo = this.bannerContentList [i];
								break;
						}
				}
				HeaderBannerContent backupPromo = this.bannerContentList.Find (x => string.Compare(x.webUrl, FBAudienceNetwork.instance.linkNativeIndication) == 0); 
				this.bannerContentList.Clear ();
				if (tempPromo != null)
				{
						this.bannerContentList.Add (tempPromo);
				}

			// The array is flat, with six values per banner: id, title, body, image URL, web URL
			// and a reference. The five i++ plus the loop's own increment move to the next group,
			// so entries 0–5 make the first banner and 6–11 the second.
			for (int i = 0; i < bannerListArray.Count; i++)
			{
				string tempBannerIdDb = MiscHelper.instance.GetStringFromDatabase (bannerListArray [i++].Value);
				string tempBannerTitleDb = MiscHelper.instance.GetStringFromDatabase (bannerListArray [i++].Value);
				string tempBannerBodyDb = MiscHelper.instance.GetStringFromDatabase (bannerListArray [i++].Value);
				string tempBannerImageUrlDb = MiscHelper.instance.GetStringFromDatabase (bannerListArray [i++].Value);
				string tempBannerWebUrlDb = MiscHelper.instance.GetStringFromDatabase (bannerListArray [i++].Value);
				string tempBannerReferenceDb = bannerListArray [i].Value;
				// int.Parse throws if the id string is not a plain integer.
				HeaderBannerContent tempContent = new HeaderBannerContent (int.Parse (tempBannerIdDb), tempBannerWebUrlDb, tempBannerImageUrlDb, tempBannerTitleDb, tempBannerBodyDb, string.Empty);
				this.bannerContentList.Add (tempContent);
			}
				if (backupPromo != null && backupPromo != tempPromo)
				{
						this.bannerContentList.Insert (0, backupPromo);
				}
		}
	}

	public void AddAdsToBannerList ()
	{
	}

	#endregion
}
