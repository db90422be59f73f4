/*
 * One level of a category: its number, problem count, unlock flag and list of question entries.
 * Save writes the level's fields and entry count under the tag, then each entry under tag_i; Load
 * reads that count back and rebuilds as many entries, appending them to contentDetails.
 */
#region using

using System.Collections.Generic;

#endregion

public class ContentHelper
{
	#region PUBLIC VARIABLES

	public int level;
	public int totalProblems;
	public bool canBeAccessed;
	public List<ContentDetails> contentDetails;

	#endregion

	#region CONSTRUCTORS

	public ContentHelper (int theLevel, int theTotalProblems)
	{
		this.level = theLevel;
		this.totalProblems = theTotalProblems;
		this.contentDetails = new List<ContentDetails> ();
	}

	#endregion

	#region REGULAR FUNCTIONS

	public void AddContentDetails (ContentDetails theDetails)
	{
		this.contentDetails.Add (theDetails);
	}

	public void UpdateContentDetails (ContentDetails theDetails, string theTitle, bool theIsSpecial)
	{
		theDetails.title = theTitle;
		theDetails.isSpecial = theIsSpecial;
	}

	public void Save (ES2Writer theWriter, string theTag)
	{
		theWriter.Write (this.level, theTag + "_lv");
		theWriter.Write (this.totalProblems, theTag + "_tp");
		theWriter.Write (this.canBeAccessed, theTag + "_ca");
		theWriter.Write (this.contentDetails.Count, theTag + "_cd");
		for (int i = 0; i < this.contentDetails.Count; i++)
		{
			// Entry 2 of the level saved as qc_3_1, for example, goes under qc_3_1_2.
			this.contentDetails [i].Save (theWriter, theTag + "_" + i);
		}
	}

	public void Load (ES2Reader theReader, string theTag)
	{
		this.level = theReader.Read<int> (theTag + "_lv");
		this.totalProblems = theReader.Read<int> (theTag + "_tp");
		this.canBeAccessed = theReader.Read<bool> (theTag + "_ca");
		int tempCount = theReader.Read<int> (theTag + "_cd");
		for (int i = 0; i < tempCount; i++)
		{
			// The empty title, number i + 1 and false flag given here are replaced by what
			// tempDetails.Load reads.
			ContentDetails tempDetails = new ContentDetails (string.Empty, i + 1, false);
			tempDetails.Load (theReader, theTag + "_" + i);
			this.contentDetails.Add (tempDetails);
		}
	}

	#endregion
}
