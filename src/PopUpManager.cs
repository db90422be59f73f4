/*
 * Singleton for the one pop-up: the setup methods fill its texts, remember a type string and show
 * it, and the yes and no handlers act on that type, play a sound and hide it again. Only the type
 * access does anything beyond closing.
 */
#region using

using UnityEngine;

#endregion

public class PopUpManager : MonoBehaviour
{
	#region PUBLIC VARIABLES

	public static PopUpManager instance;

	public UILabel textTitle;
	public UILabel textBody;
	public GameObject goButtonNo;

	public string popUpType;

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

	public void SetUpSingleButtonPopup (string theTitle, string theBody)
	{
		// Order matters: SetUpTwoButtonsPopup turns the no button on, so it can be hidden only
		// afterwards.
		this.SetUpTwoButtonsPopup (theTitle, theBody, string.Empty);
		this.goButtonNo.SetActive (false);
	}

	public void SetUpTwoButtonsPopup (string theTitle, string theBody, string theType)
	{
		this.popUpType = theType;
		MiscHelper.instance.ChangeText (this.textTitle, theTitle);
		MiscHelper.instance.ChangeText (this.textBody, theBody);
		this.goButtonNo.SetActive (true);
		this.gameObject.SetActive (true);
	}

	public void SelectYesButton ()
	{
		// With type access and a user who can pay, the active category's active level is unlocked,
		// levelAccessCost coins are taken and both managers save; otherwise yes only closes.
		if (string.Compare (this.popUpType, "access") == 0 && UserManager.instance.CanUserBuyLevelAccess ())
		{
			QuestionCategories tempCategory = ContentManager.instance.categoryList.Find (x => x.typeId == ContentManager.instance.activeType);
			ContentHelper tempContentHelper = ContentManager.instance.GetContentHelper (tempCategory, ContentManager.instance.activeLevelNumber);
			if (tempContentHelper != null)
			{
				UserManager.instance.coins -= UserManager.instance.levelAccessCost;
				tempContentHelper.canBeAccessed = true;
				ContentManager.instance.Save ();
				UserManager.instance.Save ();
			}
		}
		GlobalManager.instance.PlayConfirmSfx ();
		this.ClosePopUp ();
	}

	public void SelectNoButton ()
	{
		GlobalManager.instance.PlayBackSfx ();
		this.ClosePopUp ();
	}

	private void ClosePopUp ()
	{
		this.popUpType = string.Empty;
		this.gameObject.SetActive (false);
	}

	#endregion
}
