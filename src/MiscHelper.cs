/*
 * Singleton with small shared helpers: null-safe label text, decoding server strings, number
 * formatting, and scheduling local notifications under two fixed ids.
 */
#region using

using UnityEngine;
using System;
using System.Globalization;

#endregion

public class MiscHelper : MonoBehaviour
{
	#region PUBLIC VARIABLES

	public static MiscHelper instance;

	public int notificationRepeatId = 1;
	public int notificationExactId = 2;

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

	public void ChangeText (UILabel theLabel, string theText)
	{
		if (theLabel != null)
		{
			theLabel.text = theText;
		}
	}

	public string GetStringFromDatabase (string theText)
	{
		// Plus signs become spaces before percent-decoding, so a+b%2Bc yields a b+c.
		return Uri.UnescapeDataString (theText.Replace ('+', ' '));
	}

	public string FormatDisplayValue (int theValue)
	{
		// Group separators and no decimals in the invariant culture: 1234567 shows as 1,234,567.
		return theValue.ToString ("N0", CultureInfo.InvariantCulture);
	}

	public void StopNotification ()
	{
		// Cancels the repeating and the one-off notification by their fixed ids.
		LocalNotification.CancelNotification (this.notificationRepeatId);
		LocalNotification.CancelNotification (this.notificationExactId);
	}

	public void SetupNotificationRepeat (long theRepeatSeconds, string theMessage, bool theIsSound, long theFirstDelay)
	{
		// The title comes from GlobalManager.instance.appName, as in SetupNotificationExact.
		LocalNotification.SendRepeatingNotification (this.notificationRepeatId, theFirstDelay, theRepeatSeconds, GlobalManager.instance.appName, theMessage, theIsSound);
	}

	public void SetupNotificationExact (long theDelaySeconds, string theMessage, bool theIsSound)
	{
		LocalNotification.SendNotification (this.notificationExactId, theDelaySeconds, GlobalManager.instance.appName, theMessage, theIsSound);
	}

	#endregion
}
