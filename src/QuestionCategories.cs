/*
 * A quiz category and its levels, built from a type id and optionally a name, bundle, level count
 * and int special flag that UpdateCategories can rewrite. Save and Load key everything on qc_ plus
 * the type id, so typeId must be set before Load; levels go under that key plus _i.
 */
#region using

using System.Collections.Generic;

#endregion

public class QuestionCategories
{
	#region PUBLIC VARIABLES

	public int typeId;
	public string name;
	public string desc;
	public string assetBundle;
	public int totalLevels;
	public bool isSpecial;
	public List<ContentHelper> contentList;

	#endregion

	#region CONSTRUCTORS

	public QuestionCategories (int theTypeId)
	{
		this.typeId = theTypeId;
		this.desc = string.Empty;
		this.contentList = new List<ContentHelper> ();
	}

	/// <summary>
	/// Chains to the id constructor first, so desc and contentList exist before the rest is set.
	/// </summary>
	public QuestionCategories (int theTypeId, string theTitle, string theAssetBundle, int theTotalLevels, int theIsSpecial) : this (theTypeId)
	{
		this.UpdateCategories (theTypeId, theTitle, theAssetBundle, theTotalLevels, theIsSpecial);
	}

	#endregion

	#region REGULAR FUNCTIONS

	public void UpdateCategories (int theTypeId, string theTitle, string theAssetBundle, int theTotalLevels, int theIsSpecial)
	{
		this.typeId = theTypeId;
		this.name = theTitle;
		this.assetBundle = theAssetBundle;
		this.totalLevels = theTotalLevels;
		// Only 1 marks the category special; any other value gives false.
		this.isSpecial = theIsSpecial == 1;
	}

	public void Save (ES2Writer theWriter)
	{
		// Type id 3 gives keys such as qc_3_name, and its second level is saved under qc_3_1.
		string tempTag = "qc_" + this.typeId;
		theWriter.Write (this.name, tempTag + "_name");
		theWriter.Write (this.assetBundle, tempTag + "_ab");
		theWriter.Write (this.totalLevels, tempTag + "_tl");
		theWriter.Write (this.isSpecial, tempTag + "_sp");
		theWriter.Write (this.contentList.Count, tempTag + "_cl");
		for (int i = 0; i < this.contentList.Count; i++)
		{
			this.contentList [i].Save (theWriter, tempTag + "_" + i);
		}
	}

	public void Load (ES2Reader theReader)
	{
		string tempTag = "qc_" + this.typeId;
		this.name = theReader.Read<string> (tempTag + "_name");
		this.assetBundle = theReader.Read<string> (tempTag + "_ab");
		this.totalLevels = theReader.Read<int> (tempTag + "_tl");
		this.isSpecial = theReader.Read<bool> (tempTag + "_sp");
		int tempCount = theReader.Read<int> (tempTag + "_cl");
		// Cleared first, so a load replaces the levels instead of adding to them; each helper's
		// level i + 1 is then overwritten by the saved value.
		this.contentList.Clear ();
		for (int i = 0; i < tempCount; i++)
		{
			ContentHelper tempHelper = new ContentHelper (i + 1, 0);
			tempHelper.Load (theReader, tempTag + "_" + i);
			this.contentList.Add (tempHelper);
		}
	}

	#endregion
}
