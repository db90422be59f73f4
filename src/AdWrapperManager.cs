/*
 * Keeps one AdWrapperManager per scene, a second copy destroying its own object in Awake;
 * RequestInterstitialAd loads an interstitial for interstitialPlacementId and shows it as soon as
 * it reports loaded.
 */
#region using

using UnityEngine;
using AudienceNetwork;

#endregion

public class AdWrapperManager : MonoBehaviour
{
	#region PUBLIC VARIABLES

	public static AdWrapperManager instance;

	public string interstitialPlacementId;
	public InterstitialAd interstitialAd;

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

	public void RequestInterstitialAd ()
	{
		// Each call replaces the ad held in interstitialAd.
		this.interstitialAd = new InterstitialAd (this.interstitialPlacementId);
		this.interstitialAd.InterstitialAdDidLoad = delegate ()
		{
			this.interstitialAd.Show ();
		};
		this.interstitialAd.LoadAd ();
	}

	#endregion
}
