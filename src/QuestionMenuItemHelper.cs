/*
 * Handles a tap on one question slot of the level grid. SelectButton looks up the question by
 * type, level and 1-based problem number, and records them as the active selection in
 * ContentManager. It then makes sure the detail set for that category kind is loaded: special
 * categories use specialDetails, others fullDetails. A missing or unloaded set is requested from
 * the server; when offline, a localized popup is shown and the screen stays put. Otherwise the
 * question details menu opens.
 */
#region using

using UnityEngine;

#endregion

public class QuestionMenuItemHelper : MonoBehaviour
{
	#region PUBLIC VARIABLES

	public UISprite spriteCorrect;
	public UISprite spriteWrong;
	public UITexture textureIcon;

	public int contentId;
	public int typeId;
	public int levelNumber;
	/// <summary>
	/// 1-based position set by HomeManager.InitializeQuestionMenu.
	/// </summary>
	public int problemNumber;

	/// <summary>
	/// Handle of the icon-loading coroutine started for this slot.
	/// </summary>
	public Coroutine coroutine;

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
		ContentDetails tempContentDetails = ContentManager.instance.GetContentDetail (typeId, levelNumber, problemNumber);
		if (tempContentDetails == null)
		{
			return;
		}
		QuestionCategories tempCategory = ContentManager.instance.categoryList.Find(x => x.typeId == typeId);
		ContentManager.instance.activeType = typeId;
		ContentManager.instance.activeLevelNumber = levelNumber;
		ContentManager.instance.activeProblemNumber = problemNumber;
		ContentManager.instance.activeTypeIsSpecial = tempCategory.isSpecial;
		if (tempCategory.isSpecial)
		{
			if (tempContentDetails.specialDetails == null || tempContentDetails.specialDetails.isLoaded == false)
			{
				// An entry that exists but is not loaded is dropped, so it is treated the same as
				// a missing one.
				tempContentDetails.specialDetails = null;
				if (GlobalManager.instance.IsInternetConnected ())
				{
					// Special data is requested with the user's id; standard data is requested
					// without it.
					ServerManager.instance.DBGetSpecialLevelData (UserManager.instance.fbId, typeId, levelNumber, problemNumber, UserManager.instance.isEnglish);
				}
				else
				{
					if (UserManager.instance.IsEnglishVersion ())
					{
						// Popup language follows IsEnglishVersion; the method returns here without
						// switching menus.
						PopUpManager.instance.SetUpSingleButtonPopup ("NO INTERNET!", "Connect to the internet to get the latest questions! The questions will be able to be viewed offline.");
					}
					else
					{
						PopUpManager.instance.SetUpSingleButtonPopup ("NO INTERNET!", "Anda membutuhkan koneksi internet yang aktif untuk mendapatkan quiz terbaru, yang nantinya akan bisa dimainkan secara offline.");
					}
					return;
				}
			}
		}
		else
		{
			if (tempContentDetails.fullDetails == null || tempContentDetails.fullDetails.isLoaded == false)
			{
				tempContentDetails.fullDetails = null;
				if (GlobalManager.instance.IsInternetConnected ())
				{
					ServerManager.instance.DBGetFullLevelData (typeId, levelNumber, problemNumber, UserManager.instance.isEnglish);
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
					return;
				}
			}
		}
		// Reached both when the details were already loaded and right after a server request is
		// sent, so the details menu opens without waiting here for that request.
		MenuManager.instance.SwitchMenu (MENU_LIST.ML_QUESTION_DETAILS);
		HomeManager.instance.mainScrollView.ResetPosition ();
		GlobalManager.instance.PlayConfirmSfx ();
	}

	#endregion
}
