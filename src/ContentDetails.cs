/// <summary>
/// One question entry: its title, number and special flag, the short question data, the answer
/// texts for the normal and special paths, and its score. Save writes each field under the caller's
/// tag plus a fixed suffix and Load reads the same keys back, so the two must stay in step. The
/// question text at _q doubles as the marker for whether short data exists, and answers are stored
/// only when loaded.
/// </summary>
public class ContentDetails
{
	#region PUBLIC VARIABLES

	public string title;
	public int problemNumber;
	public bool isSpecial;

	public LiteContentDetails liteDetails;
	public FullContentDetails fullDetails;
	public FullContentDetails specialDetails;
	public AnswerDetails answerDetails;

	#endregion

	#region CONSTRUCTORS

	public ContentDetails (string theTitle, int theProblemNumber, bool theIsSpecial)
	{
		this.title = theTitle;
		this.problemNumber = theProblemNumber;
		this.isSpecial = theIsSpecial;
		this.answerDetails = new AnswerDetails ();
	}

	#endregion

	#region REGULAR FUNCTIONS

	public void AddLiteDetails (LiteContentDetails theLiteDetails)
	{
		this.liteDetails = theLiteDetails;
	}

	public void UpdateLiteDetails (string theEntryId, string theText, bool theResult)
	{
		this.liteDetails.entryId = theEntryId;
		this.liteDetails.question = theText;
		this.liteDetails.result = theResult;
	}

	/// <summary>
	/// Tag example: under qc_3_1_0 the title key is qc_3_1_0_t and the score key qc_3_1_0_sc.
	/// </summary>
	public void Save (ES2Writer theWriter, string theTag)
	{
		theWriter.Write (this.title, theTag + "_t");
		theWriter.Write (this.problemNumber, theTag + "_pn");
		theWriter.Write (this.isSpecial, theTag + "_sp");
		// Written as null when liteDetails is null, so Load can tell from _q alone whether _e, _r
		// and _i follow.
		theWriter.Write (this.liteDetails != null ? this.liteDetails.question : null, theTag + "_q");
		if (this.liteDetails != null)
		{
			theWriter.Write (this.liteDetails.entryId, theTag + "_e");
			theWriter.Write (this.liteDetails.result, theTag + "_r");
			theWriter.Write (this.liteDetails.iconUrl, theTag + "_i");
		}
		// An answer that is not loaded is stored as null and read back as no details at all.
		theWriter.Write (this.fullDetails != null && this.fullDetails.isLoaded ? this.fullDetails.answer : null, theTag + "_f");
		theWriter.Write (this.specialDetails != null && this.specialDetails.isLoaded ? this.specialDetails.answer : null, theTag + "_s");
		theWriter.Write (this.answerDetails.score, theTag + "_sc");
		theWriter.Write (this.answerDetails.totalAttempt, theTag + "_at");
	}

	public void Load (ES2Reader theReader, string theTag)
	{
		this.title = theReader.Read<string> (theTag + "_t");
		this.problemNumber = theReader.Read<int> (theTag + "_pn");
		this.isSpecial = theReader.Read<bool> (theTag + "_sp");
		string tempQuestion = theReader.Read<string> (theTag + "_q");
		if (tempQuestion != null)
		{
			// The saved bool passes through the int constructor argument, true becoming 1 and then
			// true again; rebuilt details are marked loaded. When _q is null, liteDetails keeps
			// whatever it held.
			this.liteDetails = new LiteContentDetails (tempQuestion, theReader.Read<string> (theTag + "_e"), theReader.Read<bool> (theTag + "_r") ? 1 : 0);
			this.liteDetails.iconUrl = theReader.Read<string> (theTag + "_i");
		}
		string tempAnswer = theReader.Read<string> (theTag + "_f");
		this.fullDetails = tempAnswer != null ? new FullContentDetails (tempAnswer) : null;
		tempAnswer = theReader.Read<string> (theTag + "_s");
		this.specialDetails = tempAnswer != null ? new FullContentDetails (tempAnswer) : null;
		this.answerDetails.score = theReader.Read<int> (theTag + "_sc");
		this.answerDetails.totalAttempt = theReader.Read<int> (theTag + "_at");
	}

	#endregion
}
