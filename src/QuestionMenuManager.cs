/*
 * Holds an array of QuestionMenuItemHelper references set in the Inspector. Start and Update are
 * empty.
 */
#region using

using UnityEngine;

#endregion

public class QuestionMenuManager : MonoBehaviour {
	#region PUBLIC VARIABLES

	public QuestionMenuItemHelper[] itemHelper;

	#endregion

	#region UNITY FUNCTIONS

	private void Start () {	
	
	}

	private void Update () {
	
	}

	#endregion

	#region REGULAR FUNCTIONS

	#endregion
}
