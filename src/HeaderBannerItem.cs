/*
 * Holds a banner's UI references, as GameScene wires them, plus coroutine handles and the content
 * it currently shows.
 */
#region using

using UnityEngine;

#endregion

public class HeaderBannerItem : MonoBehaviour
{
	#region PUBLIC VARIABLES

	public UILabel textTitle;
	public UILabel textBody;
	public UILabel textSponsored;
	public UILabel textAction;
	public UITexture textureLogo;
	public UISprite frameLogo;

	public Coroutine logoCoroutine;
	public Coroutine backgroundCoroutine;

	public HeaderBannerContent headerBannerContent;

	#endregion
}
