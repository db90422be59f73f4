/*
 * Keeps one top bar (back button, leaderboard and level widgets) and handles its back button. Each
 * press plays the back sound and steps the menus back one level, using the state held by
 * MenuManager, HomeManager and ContentManager.
 */
#region using

using UnityEngine;

#endregion

public class TopBarManager : MonoBehaviour
{
	#region PUBLIC VARIABLES

	public static TopBarManager instance;

	public UISprite spriteBackButton;
	public UISprite spriteLeaderboard;
	public UISprite spriteLevel;
	public UILabel textLevel;

	#endregion

	#region UNITY FUNCTIONS

	private void Awake ()
	{
		// A later copy destroys its whole GameObject, so the first instance stays as the shared
		// one.
		if (instance != null && instance != this)
		{
			Destroy (this.gameObject);
			return;
		}
		instance = this;
	}

	#endregion

	#region REGULAR FUNCTIONS

	public void SelectBackButton ()
	{
		GlobalManager.instance.PlayBackSfx ();
		// Open extra objects are closed first; no menu changes on that press.
		if (MenuManager.instance.listExtraObject.Count > 0)
		{
			MenuManager.instance.DestroyProfileMenu ();
			return;
		}
		if (MenuManager.instance.currentMenu == MENU_LIST.ML_QUESTION_DETAILS)
		{
			MenuManager.instance.SwitchMenu (MENU_LIST.ML_HOME_MENU);
			HomeManager.instance.SwitchHomeMenu (HOME_MENU.HM_QUESTION);
			HomeManager.instance.InitializeQuestionMenu (ContentManager.instance.activeType, ContentManager.instance.activeLevelNumber);
			return;
		}
		// The main home menu, or any other state, only gets the scroll reset below.
		switch (HomeManager.instance.currentMenu)
		{
		case HOME_MENU.HM_QUESTION:
			HomeManager.instance.SwitchHomeMenu (HOME_MENU.HM_SUB);
			HomeManager.instance.InitializeSubMenu (ContentManager.instance.activeType);
			break;
		case HOME_MENU.HM_SUB:
			HomeManager.instance.SwitchHomeMenu (HOME_MENU.HM_MAIN);
			HomeManager.instance.InitializeMainMenu ();
			break;
		}
		// The early returns above skip this reset.
		HomeManager.instance.mainScrollView.ResetPosition ();
	}

	#endregion
}
