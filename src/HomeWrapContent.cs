/*
 * Extends NGUI's UIWrapContent so that each refreshed item gets a row slot from 1 to 3, taken from
 * its vertical position, before the base update runs.
 */
#region using

using UnityEngine;

#endregion

public class HomeWrapContent : UIWrapContent
{
	#region PROTECTED FUNCTIONS

    protected override void UpdateItem (Transform item, int index)
    {
		// For example, y = -4 * itemSize gives tempIndex -5 and inverseIndex 5.
		int tempIndex = Mathf.RoundToInt (item.localPosition.y / this.itemSize) - 1;
		int inverseIndex = -tempIndex;
		int tempRowSet = 3;
		// Zero and negative values wrap into 1..3. For example, -1 becomes 3 + 0 - 1 = 2, and 0
		// becomes 3.
		if (inverseIndex <= 0)
		{
			if (inverseIndex % tempRowSet == 0)
			{
				inverseIndex = tempRowSet;
			}
			else
			{
				inverseIndex = tempRowSet + ((tempRowSet * (-inverseIndex / tempRowSet)) + inverseIndex);
			}
		}
		else if (inverseIndex > tempRowSet)
		{
			// Values above 3 wrap cyclically. For example, 5 becomes 5 - 3 = 2, and 6 becomes 3.
			if (inverseIndex % tempRowSet == 0)
			{
				inverseIndex = tempRowSet;
			}
			else
			{
				inverseIndex -= (tempRowSet * (inverseIndex / tempRowSet));
			}
		}
		base.UpdateItem (item, index);
	}
	
	#endregion
}
