/// <summary>
/// Short question data from a level list: text, entry id, result and icon URL. The result is true
/// only for 1.
/// </summary>
public class LiteContentDetails
{
	#region PUBLIC VARIABLES

	public bool isLoaded;
	public string question;
	public string entryId;
	public bool result;
	public string iconUrl;

	#endregion

	#region CONSTRUCTORS

	public LiteContentDetails (string theText, string theEntryId, int theResult)
	{
		this.question = theText;
		this.entryId = theEntryId;
		this.result = theResult == 1;
		this.iconUrl = string.Empty;
		this.isLoaded = true;
	}

	#endregion
}
