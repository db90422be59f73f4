/// <summary>
/// Data for one header banner: id, link, logo image URL, title, body and action name.
/// FacebookManager also fills it with leaderboard rows.
/// </summary>
public class HeaderBannerContent
{
	#region PUBLIC VARIABLES

	public int id;
	public string webUrl;
	public string logoImageUrl;
	public string title;
	public string body;
	public string actionName;

	#endregion

	#region CONSTRUCTORS

	public HeaderBannerContent (int theId, string theWebUrl, string theLogoImageUrl, string theTitle, string theBody, string theActionName)
	{
		this.id = theId;
		this.webUrl = theWebUrl;
		this.logoImageUrl = theLogoImageUrl;
		this.title = theTitle;
		this.body = theBody;
		this.actionName = theActionName;
	}

	#endregion
}
