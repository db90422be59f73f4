/*
 * Keeps one FBAudienceNetwork per scene and creates its native ad in Awake from nativePlacementId,
 * so that id must be set before the object wakes.
 */
#region using

using UnityEngine;
using AudienceNetwork;

#endregion

public class FBAudienceNetwork : MonoBehaviour
{
	#region PUBLIC VARIABLES

	public static FBAudienceNetwork instance;

	public string nativePlacementId;
	public string linkNativeIndication = "fb_native_ad";
	public NativeAd nativeAd;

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

		this.nativeAd = new NativeAd (this.nativePlacementId);
	}

	#endregion
}
