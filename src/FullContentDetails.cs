/// <summary>
/// An answer text, marked loaded as soon as it is constructed.
/// </summary>
public class FullContentDetails
{
	#region PUBLIC VARIABLES

	public bool isLoaded;
	public string answer;

	#endregion

	#region CONSTRUCTORS

	public FullContentDetails (string theAnswer)
	{
		this.answer = theAnswer;
		this.isLoaded = true;
	}

	#endregion
}
