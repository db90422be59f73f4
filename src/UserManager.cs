/*
 * Keeps one user profile: id, name, coins and follow and review flags, held in a tagged ES2 save
 * file. Awake loads the file only when it already holds a coins tag, so on a first run the
 * Inspector defaults stay. Save and Load use the same seven tags, which must stay in step. The
 * language flag is not saved. UpdateAll adds up the score of every category and level and shows
 * the total on the home screen.
 */
#region using

using UnityEngine;

#endregion

public class UserManager : MonoBehaviour
{
	#region PUBLIC VARIABLES

	public static UserManager instance;

	public string saveDataFile = "savedata.txt";

	public string fbId;
	public string userName;
	public int coins;
	public bool isEnglish;

	public bool isReviewed;
	public bool isFbFollowed;
	public bool isTwitterFollowed;
	public bool isInstagramFollowed;

	public int levelAccessCost = 10;

	#endregion

	#region UNITY FUNCTIONS

	private void Awake ()
	{
		if (instance != null && instance != this)
		{
			Destroy (this.gameObject);
			return;
		}
		instance = this;

		// Only the coins tag is checked, and it serves as the sign that a save exists.
		if (ES2.Exists (this.saveDataFile + "?tag=um_coins"))
		{
			this.Load ();
		}
	}

	#endregion

	#region REGULAR FUNCTIONS

	public bool IsEnglishVersion ()
	{
		return this.isEnglish;
	}

	public bool CanUserBuyLevelAccess ()
	{
		// With cost 10, coins 10 gives true and coins 9 gives false.
		return this.coins >= this.levelAccessCost;
	}

	public void UpdateAll ()
	{
		int tempTotalScore = 0;
		for (int i = 0; i < ContentManager.instance.categoryList.Count; i++)
		{
			QuestionCategories tempCategory = ContentManager.instance.categoryList [i];
			for (int j = 0; j < tempCategory.contentList.Count; j++)
			{
				// Scores are looked up by level, so two entries in one category with the same
				// level are counted twice.
				tempTotalScore += HomeManager.instance.GetTotalScore (tempCategory, tempCategory.contentList [j].level);
			}
		}
		MiscHelper.instance.ChangeText (HomeManager.instance.textYourScore, MiscHelper.instance.FormatDisplayValue (tempTotalScore));
	}

	public void Save ()
	{
		using (ES2Writer writer = ES2Writer.Create (this.saveDataFile))
		{
			writer.Write (this.fbId, "um_fbid");
			writer.Write (this.userName, "um_name");
			writer.Write (this.coins, "um_coins");
			writer.Write (this.isReviewed, "um_review");
			writer.Write (this.isFbFollowed, "um_fb");
			writer.Write (this.isTwitterFollowed, "um_twitter");
			writer.Write (this.isInstagramFollowed, "um_ig");
			// Nothing reaches the file until this call. Each tag here must match a tag read in
			// Load.
			writer.Save ();
		}
	}

	public void Load ()
	{
		using (ES2Reader reader = ES2Reader.Create (this.saveDataFile))
		{
			this.fbId = reader.Read<string> ("um_fbid");
			this.userName = reader.Read<string> ("um_name");
			this.coins = reader.Read<int> ("um_coins");
			this.isReviewed = reader.Read<bool> ("um_review");
			this.isFbFollowed = reader.Read<bool> ("um_fb");
			this.isTwitterFollowed = reader.Read<bool> ("um_twitter");
			this.isInstagramFollowed = reader.Read<bool> ("um_ig");
		}
	}

	#endregion
}
