/*
 * Keeps one shared store of question categories with their levels and problems, plus redeemer and
 * top-scorer banner lists, and saves the categories with ES2. Awake claims the singleton, creates
 * empty lists with ten blank top-scorer slots, and loads saved data when the save file exists.
 * Server results arrive as flat JSON arrays. UpdateCategoryList and UpdateQuestionData read them
 * in fixed-size groups, merge them into existing entries by id, save, and then rebuild menus
 * through HomeManager. Save writes the type id list before the category blocks, so Load knows
 * which categories to rebuild and in what order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SimpleJSON;

public class ContentManager : MonoBehaviour
{
	// PUBLIC
	public static ContentManager instance;

	/// <summary>
	/// Order matters: Save writes category blocks in this order, and Load rebuilds them in
	/// typeIdList order from the same reader.
	/// </summary>
	public List<QuestionCategories> categoryList;
	public List<int> typeIdList;

	/// <summary>
	/// UpdateRedeemersList pads the list with blank entries up to this count.
	/// </summary>
	public int maxRedeemers = 10;
	public List<HeaderBannerContent> redeemersHelper;
	public bool isUsingFakeRedeemersList;

	public List<HeaderBannerContent> topScorerList;
	// --

	// PRIVATE
	public int activeType;
	public int activeLevelNumber;
	public int activeProblemNumber;
	public bool activeTypeIsSpecial;

	/// <summary>
	/// Set only inside Save, so a call made while a save is running returns without writing.
	/// </summary>
	public bool isSaving;
	// --



	void Awake()
	{
		// A duplicate destroys its own object and returns before creating any lists, so the first
		// instance keeps its data.
		if (instance != null && instance != this)
		{
			Destroy (this.gameObject);
			return;
		}
		else
		{
			instance = this;
		}

		categoryList = new List<QuestionCategories> ();
		typeIdList = new List<int>();
		redeemersHelper = new List<HeaderBannerContent>();

		topScorerList = new List<HeaderBannerContent>();
		// The list was just created, so Count is 0 and this adds ten blank entries ranked 1 to 10.
		for(int i = instance.topScorerList.Count; i <= 9; i++)
		{
			HeaderBannerContent theScorer = new HeaderBannerContent(i+1, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
			instance.topScorerList.Add (theScorer);
		}

		if (ES2.Exists (UserManager.instance.saveDataFile)) 
		{
			Load ();
		}
	}

	void Start()
	{
		FacebookManager.instance.GetScoresFromFacebook ();
	}

	void Update()
	{
	}

	public void Save()
	{
		if (isSaving) 
		{
			return;
		}

		isSaving = true;

		using (ES2Writer writer = ES2Writer.Create(UserManager.instance.saveDataFile)) 
		{
			// Rebuilt from categoryList on each save so the stored ids match the order of the
			// category blocks written below.
			typeIdList.Clear ();
			for (int i = 0; i < categoryList.Count; i++) 
			{
				typeIdList.Add (categoryList [i].typeId);
			}
			writer.Write (typeIdList, "cm_typl");

			for (int i = 0; i < categoryList.Count; i++) 
			{
				categoryList [i].Save (writer);
			}

			writer.Save ();
		}

		isSaving = false;
	}

	public void Load()
	{
		using (ES2Reader reader = ES2Reader.Create (UserManager.instance.saveDataFile)) 
		{
			// ES2.Exists is given the file path plus "?tag=" and the key. If the key is absent,
			// typeIdList stays empty and no categories are rebuilt.
			string tag = UserManager.instance.saveDataFile + "?tag=";

			typeIdList.Clear ();
			string keyId = "cm_typl";
			if (ES2.Exists (tag + keyId)) 
			{
				typeIdList = reader.ReadList<int> (keyId);
			}

			categoryList.Clear ();
			for (int i = 0; i < typeIdList.Count; i++) 
			{
				// Each category reads its own data from the shared reader, so the order must match
				// the order Save used.
				QuestionCategories category = new QuestionCategories (typeIdList [i]);
				category.Load (reader);
				categoryList.Add (category);
			}
		}

		StartCoroutine (InitializeLoadedMenu ());
	}

	IEnumerator InitializeLoadedMenu()
	{
		// Waits one frame, so the main menu is built after Load rather than during Awake.
		yield return 0;

		if (categoryList.Count > 0) {
			HomeManager.instance.InitializeMainMenu ();
		}
	}

	#region database management

	public void UpdateCategoryList(JSONArray categoryListArray, JSONArray levelListArray, JSONArray problemListArray)
	{
		Debug.Log ("+++++++++++ UPDATE CATEGORY LIST");

		if (categoryListArray != null) 
		{
			int levelListArrayIterator = 0;
			int problemListArrayIterator = 0;
			// Each category takes four entries: id, title, asset bundle and special flag. The
			// three inner increments plus the loop's own step advance i by four. Level counts come
			// one per category from levelListArray. Problem counts come one per level from
			// problemListArray, read in sequence across all categories. For example, two
			// categories with 2 and 3 levels use problem entries 0–1 and then 2–4.
			for (int i = 0; i < categoryListArray.Count; i++) 
			{
				bool isNew = false;
				string tempEntryId = MiscHelper.instance.GetStringFromDatabase(categoryListArray [i++].Value);
				string tempTitle = MiscHelper.instance.GetStringFromDatabase(categoryListArray [i++].Value);
				string tempAssetBundle = MiscHelper.instance.GetStringFromDatabase(categoryListArray [i++].Value);
				int tempIsSpecial = int.Parse(categoryListArray [i].Value);
				int tempTotalLevels = int.Parse(levelListArray [levelListArrayIterator++].Value);

				QuestionCategories theCategory = categoryList.Find (x => x.typeId == int.Parse(tempEntryId));
				if(theCategory == null)
				{
					isNew = true;
					theCategory = new QuestionCategories (int.Parse(tempEntryId), tempTitle, tempAssetBundle, tempTotalLevels, tempIsSpecial);
				}
				else
				{
					// An existing category is updated only when the server reports more levels; a
					// level count that is equal or lower keeps the stored fields.
					if(theCategory.totalLevels < tempTotalLevels)
					{
						theCategory.UpdateCategories (int.Parse(tempEntryId), tempTitle, tempAssetBundle, tempTotalLevels, tempIsSpecial);
					}
				}

				Debug.Log ("tempTotalLevels : " + tempTotalLevels);
				for(int k = 0; k < tempTotalLevels; k++)
				{
					Debug.Log("k : " + k);
					int tempTotalProblems = int.Parse (problemListArray [problemListArrayIterator++].Value);
					// Levels are 1-based, and a stored problem count only ever grows.
					ContentHelper theHelper = theCategory.contentList.Find (x => x.level == k+1);
					if (theHelper == null) 
					{
						theHelper = new ContentHelper (k + 1, tempTotalProblems);
						theCategory.contentList.Add (theHelper);

						Debug.Log ("tempcontent helper new : " + theHelper.level + ", probl : " + theHelper.totalProblems);
					} 
					else 
					{
						Debug.Log ("tempcontent helper exists : " + theHelper.level + ", probl : " + theHelper.totalProblems + ", updated problem : " + tempTotalProblems);
						if (theHelper.totalProblems < tempTotalProblems) 
						{
							theHelper.totalProblems = tempTotalProblems;
						}
					}
				}

				if (isNew)
				{
					categoryList.Add (theCategory);
				}
			}

			// Save and the menu rebuild happen only when categoryListArray is not null.
			Save ();
			HomeManager.instance.InitializeMainMenu ();
		}
	}

	public void UpdateQuestionData(int theTypeId, int theLevelNumber, JSONArray problemListArray)
	{
		if (problemListArray != null) 
		{
			QuestionCategories theCategory = categoryList.Find(x => x.typeId == theTypeId);
			ContentHelper theContentHelper = GetContentHelper(theCategory, theLevelNumber);

			if (theContentHelper != null) 
			{
				// Problem numbers come from position in the array (1, 2, 3…), not from the data.
				int tempProblemNumberIterator = 1;
				// Each problem takes four entries: title, entry id, text and result.
				for (int i = 0; i < problemListArray.Count; i++)
				{
					string tempTitle = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					string tempEntryId = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					string tempText = MiscHelper.instance.GetStringFromDatabase(problemListArray [i++].Value);
					int tempResult = int.Parse(problemListArray [i].Value);

					ContentDetails theDetail = theContentHelper.contentDetails.Find (x => x.problemNumber == tempProblemNumberIterator);
					if (theDetail == null)
					{
						theDetail = new ContentDetails (tempTitle, tempProblemNumberIterator++, theCategory.isSpecial);
						theContentHelper.AddContentDetails (theDetail);
					} 
					else 
					{
						tempProblemNumberIterator++;
						theContentHelper.UpdateContentDetails (theDetail, tempTitle, theCategory.isSpecial);
					}

					// New lite details are created when none exist or they are not loaded.
					// Otherwise they are updated, with a result of 1 meaning true.
					if (theDetail.liteDetails == null || (theDetail.liteDetails != null && theDetail.liteDetails.isLoaded == false))
					{
						LiteContentDetails newLiteDetails = new LiteContentDetails (tempText, tempEntryId, tempResult);
						theDetail.AddLiteDetails (newLiteDetails);
					}
					else
					{
						theDetail.UpdateLiteDetails (tempEntryId, tempText, tempResult == 1);
					}
				}
				// Saving and rebuilding the question menu happen only when the category and level
				// were found; otherwise nothing changes.
				instance.Save ();

				HomeManager.instance.InitializeQuestionMenu (theTypeId, theLevelNumber);
			}
		}
	}

	/// <summary>
	/// Returns null for a null category or for a level that has no helper.
	/// </summary>
	public ContentHelper GetContentHelper(QuestionCategories theCategory, int theLevelNumber)
	{
		if (theCategory == null) 
		{
			return null;
		}

		ContentHelper theHelper = theCategory.contentList.Find (x => x.level == theLevelNumber);

		return theHelper;
	}

	public ContentDetails GetContentDetail(int theTypeId, int theLevelNumber, int theProblemNumber)
	{
		QuestionCategories theCategory = categoryList.Find (x => x.typeId == theTypeId);
		if (theCategory != null) 
		{
			Debug.Log ("cat : " + theCategory.contentList.Count);
			ContentHelper theHelper = GetContentHelper (theCategory, theLevelNumber);
			if (theHelper != null) 
			{
				Debug.Log ("tempContentHelper : " + theHelper.contentDetails.Count);
				ContentDetails theDetail = theHelper.contentDetails.Find (x => x.problemNumber == theProblemNumber);
				return theDetail;
			}
		}

		return null;
	}

	public void UpdateRedeemersList(JSONArray theArrayList)
	{
		// Keeps the entry whose webUrl matches the native ad link so it survives the rebuild
		// below.
		HeaderBannerContent selfContent = redeemersHelper.Find (x => string.Compare (x.webUrl, FBAudienceNetwork.instance.linkNativeIndication) == 0);

		redeemersHelper.Clear ();

		if (theArrayList != null) 
		{
			// Each redeemer takes three entries: email, phone and result.
			for (int i = 0; i < theArrayList.Count; i++) 
			{
				string emailString = MiscHelper.instance.GetStringFromDatabase(theArrayList [i++].Value);
				string phoneString = MiscHelper.instance.GetStringFromDatabase(theArrayList [i++].Value);
				string resultString = MiscHelper.instance.GetStringFromDatabase(theArrayList [i].Value);
				// Hides the last four characters, so "5551234" becomes "555****". A phone shorter
				// than four characters becomes "****".
				phoneString = phoneString.Length >= 4 ? phoneString.Substring(0, phoneString.Length - 4) + "****" : "****";
				HeaderBannerContent newRedeemer = new HeaderBannerContent (redeemersHelper.Count + 1, string.Empty, string.Empty, emailString, phoneString, resultString);
				redeemersHelper.Add (newRedeemer);
			}
		}

		if (redeemersHelper.Count < maxRedeemers) 
		{
			// Blank entries continue the ranking, so three real redeemers are followed by blanks
			// ranked 4 to 10.
			for (int i = redeemersHelper.Count; i < maxRedeemers; i++) 
			{
				HeaderBannerContent newRedeemer = new HeaderBannerContent (i+1, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
				redeemersHelper.Add (newRedeemer);
			}
		}

		if (selfContent != null) 
		{
			// Inserted at the front after padding, so it keeps its old rank and the list holds one
			// entry more than maxRedeemers.
			redeemersHelper.Insert (0, selfContent);
		}
	}
	#endregion
}
