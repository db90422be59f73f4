/// <summary>
/// Per-question score and attempt count, saved and loaded by ContentDetails.
/// </summary>
public class AnswerDetails
{
	#region PUBLIC VARIABLES

	public int score;
	public int totalAttempt;

	#endregion
}
