/*
 * Handles a tap on one level row of a category. SelectButton first decides whether the level is
 * unlocked: level 1 always is, and a later level opens once more than 70% of the problems in all
 * earlier levels are solved. Otherwise a popup explains the lock and may offer a token purchase;
 * PC debug builds ignore the lock. Past that gate, special categories require internet. The screen
 * then switches to the question grid and an interstitial ad is requested. The grid is built from
 * cached lite data when that data is complete; otherwise the level is requested from the server.
 */
#region using

using UnityEngine;
using System;

#endregion

public class SubMenuItemHelper : MonoBehaviour
{
	#region PUBLIC VARIABLES

	public UILabel textTitle;
	public UILabel textScore;
	public UILabel textTotalQuestions;

	/// <summary>
	/// Set by HomeManager.InitializeSubMenu; isSpecialType is set only for special categories.
	/// </summary>
	public int typeId;
	public int levelNumber;
	public bool isSpecialType;

	#endregion

	#region UNITY FUNCTIONS

	private void Start () {	
	
	}

	private void Update () {
	
		
	}

	#endregion

	#region REGULAR FUNCTIONS

	public void SelectButton ()
	{
		QuestionCategories tempCategory = ContentManager.instance.categoryList.Find (x => x.typeId == typeId);
		if (tempCategory == null)
		{
			return;
		}
		// Recorded as the active selection before the lock check, so these values change even when
		// the level turns out to be locked.
		ContentManager.instance.activeType = typeId;
		ContentManager.instance.activeLevelNumber = levelNumber;
		ContentHelper tempContentHelper = ContentManager.instance.GetContentHelper (tempCategory, levelNumber);
		// The check runs only while canBeAccessed is false; once a level is unlocked, later taps
		// skip this block.
		if (tempContentHelper != null && tempContentHelper.canBeAccessed == false)
		{
			if (levelNumber == 1)
			{
				tempContentHelper.canBeAccessed = true;
			}
			else
			{
				int tempTotalSolvedFromPrev = 0;
				int tempTotalProblemFromPrev = 0;
				// Sums solved and total problems over levels 1 to levelNumber - 1. Example: two
				// earlier levels of 10 problems with 15 solved give 0.75 > 0.7 and unlock the
				// level. 14 solved gives exactly 0.7, which is not greater, so the level stays
				// locked. If no earlier helpers are found, both sums are 0, 0f/0 is NaN and the
				// test is false.
				for (int i = 0; i < (levelNumber - 1); i++)
				{
					ContentHelper tempPrevContentHelper = ContentManager.instance.GetContentHelper (tempCategory, i + 1);
					if (tempPrevContentHelper != null)
					{
						tempTotalSolvedFromPrev += HomeManager.instance.GetTotalSolvedProblems (tempCategory, i + 1);
						tempTotalProblemFromPrev += tempPrevContentHelper.totalProblems;
					}
				}
				if (((float)tempTotalSolvedFromPrev / tempTotalProblemFromPrev) > 0.7f)
				{
					tempContentHelper.canBeAccessed = true;
				}
				else
				{
					// Users who can buy access get a two-button popup tagged "access" that offers
					// to spend levelAccessCost tokens; others get a single-button notice.
					if (UserManager.instance.CanUserBuyLevelAccess ())
					{
						if (UserManager.instance.IsEnglishVersion ())
						{
							PopUpManager.instance.SetUpTwoButtonsPopup ("NO ACCESS", "You have to answer more questions before you can access this level. Do you want to spend " + UserManager.instance.levelAccessCost + " tokens to open this level?", "access");
						}
						else
						{
							PopUpManager.instance.SetUpTwoButtonsPopup ("BELUM ADA AKSES", "Untuk masuk ke level ini anda harus menjawab lebih banyak pertanyaan di level sebelumnya. Anda juga bisa memakai " + UserManager.instance.levelAccessCost + " token untuk membuka level ini. Apakah anda ingin membuka level ini?", "access");
						}
					}
					else
					{
						if (UserManager.instance.IsEnglishVersion ())
						{
							PopUpManager.instance.SetUpSingleButtonPopup ("NO ACCESS", "You have to answer more questions before you can access this level, or you could instead spend " + UserManager.instance.levelAccessCost + " tokens. Please answer more questions or get more free tokens!");
						}
						else
						{
							PopUpManager.instance.SetUpSingleButtonPopup ("BELUM ADA AKSES", "Untuk masuk ke level ini anda harus menjawab lebih banyak pertanyaan di level sebelumnya atau memakai " + UserManager.instance.levelAccessCost + " token. Silahkan jawab pertanyaan sebelumnya atau dapatkan lebih banyak token lagi!");
						}
					}
				}
			}
		}
		// On PC debug builds the lock result is ignored, so a locked or missing level still opens.
		if (GlobalManager.instance.IsDebuggedOnPc ())
		{
			//DO NOTHING
		}
		else
		{
			if (tempContentHelper == null || (tempContentHelper != null && tempContentHelper.canBeAccessed == false))
			{
				return;
			}
		}
		// Special categories need a connection to go further, even when their questions are
		// cached.
		if (tempCategory.isSpecial && GlobalManager.instance.IsInternetConnected () == false)
		{
			if (UserManager.instance.IsEnglishVersion ())
			{
				PopUpManager.instance.SetUpSingleButtonPopup ("NO INTERNET!", "You need an active internet connection to do this action!");
			}
			else
			{
				PopUpManager.instance.SetUpSingleButtonPopup ("NO INTERNET!", "Anda membutuhkan koneksi internet yang aktif untuk mengumpulkan berlian yang bisa ditukar dengan pulsa!");
			}
			return;
		}
		// From here on the question screen is shown whether or not its data is ready.
		MiscHelper.instance.ChangeText (TopBarManager.instance.textLevel, levelNumber.ToString ());
		HomeManager.instance.SwitchHomeMenu (HOME_MENU.HM_QUESTION);
		AdWrapperManager.instance.RequestInterstitialAd ();

		// hasData stays true only when there is at least one detail, every detail has lite data
		// with a non-empty question, and totalProblems does not exceed the detail count. For
		// example, totalProblems 10 with 8 details forces a server fetch.
		bool hasData = true;
		if (tempContentHelper != null && tempContentHelper.contentDetails != null && tempContentHelper.contentDetails.Count > 0)
		{
			for (int i = 0; i < tempContentHelper.contentDetails.Count; i++)
			{
				if ((tempContentHelper.contentDetails [i].liteDetails == null) || string.IsNullOrEmpty (tempContentHelper.contentDetails [i].liteDetails.question))
				{
					hasData = false;
					break;
				}
			}
		}
		else
		{
			hasData = false;
		}
		if (tempContentHelper.contentDetails == null)
		{
			hasData = false;
		}
		else
		{
			if (hasData && (tempContentHelper.totalProblems > tempContentHelper.contentDetails.Count))
			{
				hasData = false;
			}
			if (hasData)
			{
				for (int i = 0; i < tempContentHelper.contentDetails.Count; i++)
				{
					ContentDetails tempContentDetails = tempContentHelper.contentDetails [i];
					if (tempContentDetails.liteDetails == null)
					{
						hasData = false;
					}
					Debug.Log ("tempContentHelper.contentDetails : " + tempContentHelper.contentDetails);
					Debug.Log ("i : " + i + ", lite dtails : " + tempContentHelper.contentDetails [i]);
					Debug.Log ("asdf : " + tempContentHelper.contentDetails [i].liteDetails);
					Debug.Log ("asdf : " + tempContentHelper.contentDetails [i].liteDetails.iconUrl);
				}
			}
		}
		// Complete cached data builds the grid at once; otherwise the level is fetched when
		// online, or a popup is shown when offline.
		if (hasData)
		{
			Debug.Log ("temp has data");
			HomeManager.instance.InitializeQuestionMenu (typeId, levelNumber);
		}
		else
		{
			if (GlobalManager.instance.IsInternetConnected ())
			{
				ServerManager.instance.DBGetLevelData (typeId, levelNumber, UserManager.instance.isEnglish);
			}
			else
			{
				if (UserManager.instance.IsEnglishVersion ())
				{
					PopUpManager.instance.SetUpSingleButtonPopup ("NO INTERNET!", "Connect to the internet to get the latest questions! The questions will be able to be viewed offline.");
				}
				else
				{
					PopUpManager.instance.SetUpSingleButtonPopup ("NO INTERNET!", "Anda membutuhkan koneksi internet yang aktif untuk mendapatkan quiz terbaru, yang nantinya akan bisa dimainkan secara offline.");
				}
			}
		}

		HomeManager.instance.mainScrollView.ResetPosition ();
		GlobalManager.instance.PlayConfirmSfx ();
	}

	#endregion
}
