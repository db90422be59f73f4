/*
 * Builds and switches the three home screens: the category list, the level list for one category,
 * and a grid of questions for one level. SwitchHomeMenu hides every table and top-bar icon,
 * destroys all spawned rows, then shows the table and icons for the requested screen. The
 * Initialize methods then fill that table from ContentManager data. Each spawned row is tracked in
 * the matching listActive list so it can be destroyed on the next switch or rebuild. Table layout
 * runs from coroutines one or more frames after the rows are created.
 */
#region using

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

#endregion

public class HomeManager : MonoBehaviour
{
	#region PUBLIC VARIABLES

	public static HomeManager instance;

	public UIScrollView mainScrollView;

	public HOME_MENU currentMenu;
	public UITable tableMainMenu;
	public UITable tableSubMenu;
	public UITable tableQuestionMenu;

	public GameObject prefabMainMenu;
	public GameObject prefabSubMenu;
	public GameObject prefabQuestionMenu;
	public GameObject prefabSubMenuSpecialHeader;
	public GameObject prefabSubMenuSpecialItem;
	public GameObject prefabQuestionMenuSpecialHeader;
	/// <summary>
	/// Rows spawned into the main, sub and question tables; each list is emptied by its own Remove
	/// method.
	/// </summary>
	public List<GameObject> listActiveMainObject;
	public List<GameObject> listActiveSubObject;
	public List<GameObject> listActiveQuestionObject;

	public List<HomeItemHelper> itemList;

	public UILabel textYourScore;

	#endregion

	#region UNITY FUNCTIONS

	private void Awake ()
	{
		//GET THE INSTANCE
		if (instance != null && instance != this)
		{
			Destroy (this.gameObject);
			return;
		}
		instance = this;

		this.listActiveMainObject = new List<GameObject> ();
		this.listActiveSubObject = new List<GameObject> ();
		this.listActiveQuestionObject = new List<GameObject> ();
		// Starting from HM_MAX makes the next request differ from currentMenu, so SwitchHomeMenu
		// does not return early and the main table is actually shown.
		this.currentMenu = HOME_MENU.HM_MAX;
		this.SwitchHomeMenu (HOME_MENU.HM_MAIN);
	}

	private void Start ()
	{
		UserManager.instance.UpdateAll ();
	}
	
	private void Update () 
	{
		// Refreshes user data every frame, but only while the main screen is active; Start covers
		// the first refresh.
		if (this.currentMenu == HOME_MENU.HM_MAIN)
		{
			UserManager.instance.UpdateAll ();
		}
	}

	#endregion

	#region REGULAR FUNCTIONS

	public void UpdateMovieList (JSONArray movieListArray)
	{
		if (movieListArray != null)
		{
		}
	}

	public void UpdateItemSet (HomeItemHelper itemHelper, int index)
	{
	}

	/* Menu Switcher */

	public void SwitchHomeMenu (HOME_MENU requestedMenu = HOME_MENU.HM_MAIN)
	{
		// Requesting the screen already shown does nothing, so its rows are not destroyed and
		// rebuilt.
		if (this.currentMenu == requestedMenu)
		{
			return;
		}
		this.tableMainMenu.gameObject.SetActive (false);
		this.tableSubMenu.gameObject.SetActive (false);
		this.tableQuestionMenu.gameObject.SetActive (false);
		TopBarManager.instance.spriteBackButton.gameObject.SetActive (false);
		TopBarManager.instance.spriteLeaderboard.gameObject.SetActive (false);
		TopBarManager.instance.spriteLevel.gameObject.SetActive (false);
		// Rows of all three screens are destroyed here, so the Initialize method for the new
		// screen must run after this switch to fill it again.
		this.RemoveActiveMainGameObject ();
		this.RemoveActiveSubGameObject ();
		this.RemoveActiveQuestionGameObject ();
		this.currentMenu = requestedMenu;
		switch (this.currentMenu)
		{
		case HOME_MENU.HM_MAIN:
			this.tableMainMenu.gameObject.SetActive (true);
			break;
		case HOME_MENU.HM_SUB:
			this.tableSubMenu.gameObject.SetActive (true);
			TopBarManager.instance.spriteBackButton.gameObject.SetActive (true);
			TopBarManager.instance.spriteLeaderboard.gameObject.SetActive (true);
			break;
		case HOME_MENU.HM_QUESTION:
			this.tableQuestionMenu.gameObject.SetActive (true);
			TopBarManager.instance.spriteBackButton.gameObject.SetActive (true);
			TopBarManager.instance.spriteLevel.gameObject.SetActive (true);
			break;
		}
	}

	public void RemoveActiveMainGameObject ()
	{
		// Walks backwards so that RemoveAt never shifts an entry not yet visited; the other two
		// Remove methods use the same pattern.
		for (int i = this.listActiveMainObject.Count - 1; i >= 0; i--)
		{
			Destroy (this.listActiveMainObject [i]);
			this.listActiveMainObject.RemoveAt (i);
		}
	}

	public void RemoveActiveSubGameObject ()
	{
		for (int i = this.listActiveSubObject.Count - 1; i >= 0; i--)
		{
			Destroy (this.listActiveSubObject [i]);
			this.listActiveSubObject.RemoveAt (i);
		}
	}

	public void RemoveActiveQuestionGameObject ()
	{
		for (int i = this.listActiveQuestionObject.Count - 1; i >= 0; i--)
		{
			Destroy (this.listActiveQuestionObject [i]);
			this.listActiveQuestionObject.RemoveAt (i);
		}
	}

	public void InitializeMainMenu ()
	{
		if (ContentManager.instance == null)
		{
			return;
		}
		this.RemoveActiveMainGameObject ();
		// One row per category, with the category typeId stored as a string id, followed by a
		// trailing Coming Soon row with an empty id.
		for (int i = 0; i < ContentManager.instance.categoryList.Count; i++)
		{
			GameObject tempObject;
			tempObject = MenuManager.instance.CreateNewObject (prefabMainMenu, tableMainMenu.transform);
			this.listActiveMainObject.Add (tempObject);
			MainMenuItemHelper mainMenuItemHelper = tempObject.GetComponent<MainMenuItemHelper> ();
			if (mainMenuItemHelper != null)
			{
				MiscHelper.instance.ChangeText (mainMenuItemHelper.textTitle, ContentManager.instance.categoryList [i].name);
				MiscHelper.instance.ChangeText (mainMenuItemHelper.textSubtitle, ContentManager.instance.categoryList [i].desc);
				mainMenuItemHelper.id = ContentManager.instance.categoryList [i].typeId.ToString ();
			}
		}
			GameObject comingSoonObject;
			comingSoonObject = MenuManager.instance.CreateNewObject (prefabMainMenu, tableMainMenu.transform);
			this.listActiveMainObject.Add (comingSoonObject);
			MainMenuItemHelper comingSoonItemHelper = comingSoonObject.GetComponent<MainMenuItemHelper> ();
			if (comingSoonItemHelper != null)
			{
				MiscHelper.instance.ChangeText (comingSoonItemHelper.textTitle, "Coming Soon");
				MiscHelper.instance.ChangeText (comingSoonItemHelper.textSubtitle, string.Empty);
				comingSoonItemHelper.id = string.Empty;
			}
		base.StartCoroutine (RepositionMainMenu ());
	}

	private IEnumerator RepositionMainMenu ()
	{
		// yield return 0 resumes on the next frame, after Unity has actually removed the rows
		// passed to Destroy, so Reposition lays out only the new rows.
		yield return 0;
		this.tableMainMenu.Reposition ();
	}

	public void InitializeSubMenu (int theTypeId)
	{
		if (ContentManager.instance == null)
		{
			return;
		}
		QuestionCategories tempCategory = ContentManager.instance.categoryList.Find (x => x.typeId == theTypeId);
		if (tempCategory != null)
		{
			this.RemoveActiveSubGameObject ();
			if (tempCategory.isSpecial)
			{
				GameObject headerObject;
				headerObject = MenuManager.instance.CreateNewObject (prefabSubMenuSpecialHeader, tableSubMenu.transform);
				this.listActiveSubObject.Add (headerObject);
				// Redeemers are fetched again when none are held or the held list is a fallback.
				// When offline with nothing held, UpdateRedeemersList(null) fills the list and the
				// fake flag makes a later online visit fetch again.
				if (ContentManager.instance.redeemersHelper.Count == 0 || ContentManager.instance.isUsingFakeRedeemersList)
				{
					if (GlobalManager.instance.IsInternetConnected ())
					{
						ServerManager.instance.DBGetRedeemers (UserManager.instance.isEnglish);
						ContentManager.instance.isUsingFakeRedeemersList = false;
					}
					else
					{
						if (ContentManager.instance.redeemersHelper.Count == 0)
						{
							ContentManager.instance.UpdateRedeemersList (null);
							ContentManager.instance.isUsingFakeRedeemersList = true;
						}
					}
				}
			}
			// Level rows are 1-based (levelNumber = i + 1) while contentList is read at index i.
			// So contentList order must match level order and hold at least totalLevels entries.
			for (int i = 0; i < tempCategory.totalLevels; i++)
			{
				GameObject tempObject;
				tempObject = MenuManager.instance.CreateNewObject (prefabSubMenu, tableSubMenu.transform);
				this.listActiveSubObject.Add (tempObject);
				SubMenuItemHelper subMenuItemHelper = tempObject.GetComponent<SubMenuItemHelper> ();
				if (subMenuItemHelper != null)
				{
					subMenuItemHelper.levelNumber = i + 1;
					subMenuItemHelper.typeId = theTypeId;

					string scoreLocalized = MiscHelper.instance.FormatDisplayValue (this.GetTotalScore (tempCategory, subMenuItemHelper.levelNumber));
					// Special categories show the bare formatted score; all others get the "Score
					// : " prefix.
					if (tempCategory.isSpecial)
					{
						subMenuItemHelper.isSpecialType = tempCategory.isSpecial;
					}
					else
					{
						scoreLocalized = "Score : " + scoreLocalized;
					}

					MiscHelper.instance.ChangeText (subMenuItemHelper.textTitle, "Level : " + subMenuItemHelper.levelNumber);
					MiscHelper.instance.ChangeText (subMenuItemHelper.textScore, scoreLocalized);
					// Shows solved over total, e.g. "3/10" for three answers scored above zero out
					// of ten problems.
					MiscHelper.instance.ChangeText (subMenuItemHelper.textTotalQuestions, this.GetTotalSolvedProblems (tempCategory, subMenuItemHelper.levelNumber) + "/" + tempCategory.contentList [i].totalProblems);
				}
			}

			// The Coming Soon row carries typeId 0 and level 0.
			GameObject comingSoonObject;
			comingSoonObject = MenuManager.instance.CreateNewObject (prefabSubMenu, tableSubMenu.transform);
			this.listActiveSubObject.Add (comingSoonObject);
			SubMenuItemHelper comingSoonItemHelper = comingSoonObject.GetComponent<SubMenuItemHelper> ();
			if (comingSoonItemHelper != null)
			{
				comingSoonItemHelper.levelNumber = 0;
				comingSoonItemHelper.typeId = 0;
				MiscHelper.instance.ChangeText (comingSoonItemHelper.textTitle, "Coming Soon");
				MiscHelper.instance.ChangeText (comingSoonItemHelper.textScore, string.Empty);
				MiscHelper.instance.ChangeText (comingSoonItemHelper.textTotalQuestions, string.Empty);
			}

			base.StartCoroutine (RepositionSubMenu ());
		}
	}

	private IEnumerator RepositionSubMenu ()
	{
		yield return 0;
		this.tableSubMenu.Reposition ();
	}

	public int GetTotalSolvedProblems (QuestionCategories theCategory, int theLevelNumber)
	{
		ContentHelper tempContent = ContentManager.instance.GetContentHelper (theCategory, theLevelNumber);
		if (tempContent != null)
		{
			// Solved means an answer record exists with a score above zero; attempts that scored
			// nothing are not counted.
			return tempContent.contentDetails.FindAll (x => (x.answerDetails != null) && x.answerDetails.score > 0).Count;
		}
		return 0;
	}

	public int GetTotalScore (QuestionCategories theCategory, int theLevelNumber)
	{
		ContentHelper tempContent = ContentManager.instance.GetContentHelper (theCategory, theLevelNumber);
		int totalScore = 0;
		if (tempContent != null)
		{
			// Sums the scores of that same solved set; a level with no ContentHelper yields 0.
			List<ContentDetails> tempSolvedList = tempContent.contentDetails.FindAll (x => (x.answerDetails != null) && x.answerDetails.score > 0);
			for (int i = 0; i < tempSolvedList.Count; i++)
			{
				totalScore += tempSolvedList [i].answerDetails.score;
			}
		}
		return totalScore;
	}

	public void InitializeQuestionMenu (int theTypeId, int theLevelNumber)
	{
		if (ContentManager.instance == null)
		{
			return;
		}
		QuestionCategories tempCategory = ContentManager.instance.categoryList.Find (x => x.typeId == theTypeId);
		if (tempCategory != null)
		{
			// Each QuestionMenuManager row holds up to three question slots.
			int rowSetTotal = 3;
			ContentHelper tempContent = tempCategory.contentList.Find (x => x.level == theLevelNumber);
			if (tempContent != null)
			{
				this.RemoveActiveQuestionGameObject ();
				if (tempCategory.isSpecial)
				{
					GameObject headerObject;
					headerObject = MenuManager.instance.CreateNewObject (prefabQuestionMenuSpecialHeader, tableQuestionMenu.transform);
					this.listActiveQuestionObject.Add (headerObject);
				}
				// (totalProblems + 2) / 3 is integer ceiling division: 7 problems give 9 / 3 = 3
				// rows, covering slots 0–8.
				for (int i = 0; i < ((tempContent.totalProblems + 2) / rowSetTotal); i++)
				{
					GameObject tempObject;
					tempObject = MenuManager.instance.CreateNewObject (prefabQuestionMenu, tableQuestionMenu.transform);
					this.listActiveQuestionObject.Add (tempObject);
					QuestionMenuManager questionMenuManager = tempObject.GetComponent<QuestionMenuManager> ();
					if (questionMenuManager != null)
					{
						for (int j = 0; j < questionMenuManager.itemHelper.Length; j++)
						{
							QuestionMenuItemHelper helperObject = questionMenuManager.itemHelper [j];

							if (helperObject != null)
							{
								// Slot index is row * 3 + column. Slots past the end of
								// contentDetails are hidden, so with 7 details, slots 7 and 8 in
								// the last row are off. problemNumber is this index plus one.
								int tempContentObjectRef = i * rowSetTotal + j;
								helperObject.gameObject.SetActive (tempContent.contentDetails.Count > tempContentObjectRef);
								if (tempContent.contentDetails.Count > tempContentObjectRef)
								{
									if (tempContent.contentDetails.Count > tempContentObjectRef)
									{
										ContentDetails tempContentDetails = tempContent.contentDetails [tempContentObjectRef];

										helperObject.typeId = theTypeId;
										helperObject.levelNumber = theLevelNumber;
										helperObject.problemNumber = tempContentObjectRef + 1;
										if (tempContentDetails.liteDetails != null)
										{
											// The icon-loading coroutine handle is stored on the
											// slot.
											helperObject.coroutine = StartCoroutine (ImageManager.instance.LoadCachedImage (tempContentDetails.liteDetails.iconUrl, helperObject.textureIcon, string.Empty, 0, true));
										}
										// Shows the correct mark when the score is above zero, the
										// wrong mark when attempted without a positive score, and
										// neither when unanswered.
										if ((tempContentDetails.answerDetails != null) && tempContentDetails.answerDetails.score > 0)
										{
											helperObject.spriteCorrect.gameObject.SetActive (true);
											helperObject.spriteWrong.gameObject.SetActive (false);
										}
										else if ((tempContentDetails.answerDetails != null) && tempContentDetails.answerDetails.totalAttempt > 0)
										{
											helperObject.spriteCorrect.gameObject.SetActive (false);
											helperObject.spriteWrong.gameObject.SetActive (true);
										}
										else
										{
											helperObject.spriteCorrect.gameObject.SetActive (false);
											helperObject.spriteWrong.gameObject.SetActive (false);
										}
									}
								}
							}
						}
					}
				}

				base.StartCoroutine (RepositionQuestionMenu ());
			}
		}
	}

	private IEnumerator RepositionQuestionMenu ()
	{
		// Repositions once per frame for five frames in a row instead of just once.
		for (int i = 0; i < 5; i++)
		{
			yield return 0;
			this.tableQuestionMenu.Reposition ();
		}
	}

	/// <summary>
	/// Opens the profile menu.
	/// </summary>
	public void SelectHighscore ()
	{
		MenuManager.instance.CreateProfileMenu ();
	}

	#endregion
}
