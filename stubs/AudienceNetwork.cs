// Stand-in for Facebook's Audience Network (AudienceNetwork), an ad service that is not rebuilt: no ad is ever filled.
using System;

namespace AudienceNetwork
{
	public class NativeAd
	{
		public NativeAd(string placementId) { }
		public void ProcessImpressionExternal() { }
	}

	public class InterstitialAd
	{
		public Action InterstitialAdDidLoad;
		public InterstitialAd(string placementId) { }
		public void LoadAd() { }
		public bool Show() => false;
	}
}
