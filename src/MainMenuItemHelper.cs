/*
 * Opens the sub menu for a main menu entry whose id holds a numeric content type.
 */
#region using

using UnityEngine;

#endregion

public class MainMenuItemHelper : MonoBehaviour
{
	#region PUBLIC VARIABLES

	public UILabel textTitle;
	public UILabel textSubtitle;

	public string id;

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
		// An empty id, or an id of exactly "-1", does nothing.
		if ( string.IsNullOrEmpty (this.id) || (string.Compare (this.id, "-1") == 0))
		{
			return;
		}
		// Otherwise it switches the home menu to the sub menu and sets the active content type. It
		// then builds the sub menu, resets the main scroll view and plays the confirm sound.
		HomeManager.instance.SwitchHomeMenu (HOME_MENU.HM_SUB);
		// int.Parse throws FormatException if the id is not numeric.
		ContentManager.instance.activeType = int.Parse (this.id);
		HomeManager.instance.InitializeSubMenu (int.Parse (this.id));
		HomeManager.instance.mainScrollView.ResetPosition ();
		GlobalManager.instance.PlayConfirmSfx ();
	}

	#endregion
}
