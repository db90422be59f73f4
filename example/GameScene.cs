// The host's scene: builds what the game's Unity scene holds (managers, prefabs and their wiring), runs its frames and
// shows the screen as text. The example and the tests both use it.
using System.Collections.Generic;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Build must run before Run, Item or Screen, since they read ServerManager.instance and the
/// engine's scene roots; this class keeps no state of its own.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Seconds advanced per frame by Run and by the wait command: one second of game time is 20
	/// frames, and Run's 2000-frame cap is 100 seconds.
	/// </summary>
	public const float FrameTime = 0.05f;

	/// <summary>
	/// In Unity, AddComponent on an active object wakes the script at once, so each manager below
	/// claims its instance in this order. Screen objects are instead built inactive, wired, and
	/// only then activated, so their references are set before their scripts wake. theServerUrl
	/// reaches ServerManager unchanged.
	/// </summary>
	public static void Build(string theServerUrl)
	{
		Engine.Reset();
		// MiscHelper uses this appName as the title of its local notifications.
		new GameObject("GlobalManager").AddComponent<GlobalManager>().appName = "Quiz";
		new GameObject("UserManager").AddComponent<UserManager>();
		new GameObject("MiscHelper").AddComponent<MiscHelper>();
		// SendRequest appends a request name straight after serverUrl with no separator, so the
		// value set here must end where a name can follow.
		new GameObject("ServerManager").AddComponent<ServerManager>().serverUrl = theServerUrl;
		new GameObject("FacebookManager").AddComponent<FacebookManager>();
		new GameObject("FBAudienceNetwork").AddComponent<FBAudienceNetwork>();
		new GameObject("AdWrapperManager").AddComponent<AdWrapperManager>();
		new GameObject("ImageManager").AddComponent<ImageManager>();
		new GameObject("ContentManager").AddComponent<ContentManager>();

		// TopBar stays inactive until its sprites and level label are attached and assigned.
		GameObject topBar = Inactive("TopBar");
		TopBarManager top = topBar.AddComponent<TopBarManager>();
		top.spriteBackButton = Add<UISprite>(topBar, "back");
		top.spriteLeaderboard = Add<UISprite>(topBar, "leaderboard");
		top.spriteLevel = Add<UISprite>(topBar, "level");
		// The level label is a child of the level sprite, so Screen prints it one step deeper,
		// under [level].
		top.textLevel = Add<UILabel>(top.spriteLevel.gameObject, "level number");
		topBar.SetActive(true);

		GameObject banner = Inactive("HeaderBanner");
		HeaderBannerManager bannerManager = banner.AddComponent<HeaderBannerManager>();
		// The banner item gets all six references; the sponsored label, action label and logo
		// frame are then hidden, so at first only title and body can show.
		HeaderBannerItem item = bannerManager.bannerContentObject = Add<HeaderBannerItem>(banner, "banner");
		item.textTitle = Add<UILabel>(item.gameObject, "title");
		item.textBody = Add<UILabel>(item.gameObject, "body");
		item.textSponsored = Add<UILabel>(item.gameObject, "sponsored");
		item.textSponsored.text = "Sponsored";
		item.textAction = Add<UILabel>(item.gameObject, "action");
		item.frameLogo = Add<UISprite>(item.gameObject, "logo");
		item.textureLogo = Add<UITexture>(item.frameLogo.gameObject, "logo image");
		item.textSponsored.gameObject.SetActive(false);
		item.textAction.gameObject.SetActive(false);
		item.frameLogo.gameObject.SetActive(false);
		banner.SetActive(true);

		// The pop-up is never activated here: SetUpTwoButtonsPopup shows it and ClosePopUp hides
		// it. The yes sprite is not stored, because the yes command taps the PopUpManager itself.
		GameObject popUp = Inactive("PopUp");
		PopUpManager popUpManager = popUp.AddComponent<PopUpManager>();
		popUpManager.textTitle = Add<UILabel>(popUp, "title");
		popUpManager.textBody = Add<UILabel>(popUp, "body");
		Add<UISprite>(popUp, "yes");
		// goButtonNo is the object SetUpSingleButtonPopup hides; its parent is the pop-up, which
		// lets Program's Tap accept it while the pop-up is shown.
		popUpManager.goButtonNo = Add<UISprite>(popUp, "no").gameObject;

		// The loading screen carries a UISprite, so Screen prints it as [loading] whenever it is
		// shown.
		GameObject loading = Inactive("loading");
		loading.AddComponent<UISprite>();

		// MenuManager gets its root panel, top transform, pop-up, loading screen and six prefabs
		// before it is activated at the end of Build.
		GameObject menu = Inactive("MenuManager");
		MenuManager menuManager = menu.AddComponent<MenuManager>();
		menuManager.rootUiPanel = Add<UIPanel>(menu, "root");
		menuManager.topPanelTransform = Child(menu, "top").transform;
		menuManager.goPopUp = popUp;
		menuManager.goLoadingScreen = loading;
		menuManager.prefabHomeMenu = HomePrefab();
		menuManager.prefabQuestionDetails = PlainPrefab("question details");
		menuManager.prefabQuestionDetailsSpecial = PlainPrefab("special question details");
		menuManager.prefabProfileMenu = PlainPrefab("profile");
		menuManager.prefabLogin = PlainPrefab("login");
		menuManager.prefabEntrySearch = PlainPrefab("search");
		menu.SetActive(true);
	}

	/// <summary>
	/// Builds the home prefab and the row prefabs assigned to HomeManager: a category row with
	/// title and subtitle, a level row with title, score and solved count, and a question row of
	/// three question cells.
	/// </summary>
	static GameObject HomePrefab()
	{
		GameObject home = Engine.Prefab("home");
		HomeManager homeManager = home.AddComponent<HomeManager>();
		homeManager.textYourScore = Add<UILabel>(home, "your score");
		homeManager.mainScrollView = Add<UIScrollView>(home, "scroll");
		homeManager.tableMainMenu = Add<UITable>(homeManager.mainScrollView.gameObject, "main menu");
		homeManager.tableSubMenu = Add<UITable>(homeManager.mainScrollView.gameObject, "levels");
		homeManager.tableQuestionMenu = Add<UITable>(homeManager.mainScrollView.gameObject, "questions");

		homeManager.prefabMainMenu = Engine.Prefab("category");
		MainMenuItemHelper category = homeManager.prefabMainMenu.AddComponent<MainMenuItemHelper>();
		category.textTitle = Add<UILabel>(category.gameObject, "title");
		category.textSubtitle = Add<UILabel>(category.gameObject, "subtitle");

		homeManager.prefabSubMenu = Engine.Prefab("level");
		SubMenuItemHelper level = homeManager.prefabSubMenu.AddComponent<SubMenuItemHelper>();
		level.textTitle = Add<UILabel>(level.gameObject, "title");
		level.textScore = Add<UILabel>(level.gameObject, "score");
		level.textTotalQuestions = Add<UILabel>(level.gameObject, "solved");

		homeManager.prefabQuestionMenu = Engine.Prefab("question row");
		QuestionMenuManager row = homeManager.prefabQuestionMenu.AddComponent<QuestionMenuManager>();
		// Three cells per question row, each with an icon texture and solved and wrong sprites;
		// the cells share one name, so Item<QuestionMenuItemHelper> tells them apart only by scene
		// order.
		row.itemHelper = new QuestionMenuItemHelper[3];
		for (int i = 0; i < row.itemHelper.Length; i++)
		{
			QuestionMenuItemHelper question = row.itemHelper[i] = Add<QuestionMenuItemHelper>(row.gameObject, "question");
			question.textureIcon = Add<UITexture>(question.gameObject, "icon");
			question.spriteCorrect = Add<UISprite>(question.gameObject, "solved");
			question.spriteWrong = Add<UISprite>(question.gameObject, "wrong");
		}

		// The two special headers carry no script of the game and show as [redeemers] and
		// [special].
		homeManager.prefabSubMenuSpecialHeader = PlainPrefab("redeemers");
		homeManager.prefabQuestionMenuSpecialHeader = PlainPrefab("special");
		return home;
	}

	/// <summary>
	/// The object is deactivated before any component is added, so scripts added later stay asleep
	/// until SetActive(true).
	/// </summary>
	static GameObject Inactive(string theName)
	{
		var go = new GameObject(theName);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Children are appended in call order, and Screen and Item walk them by index, so the order of
	/// Add calls is the order shown.
	/// </summary>
	static GameObject Child(GameObject theParent, string theName)
	{
		var go = new GameObject(theName);
		go.transform.parent = theParent.transform;
		return go;
	}

	/// <summary>
	/// Returns the new component; callers reach its child object through gameObject when more
	/// children go under it.
	/// </summary>
	static T Add<T>(GameObject theParent, string theName) where T : Component, new() => Child(theParent, theName).AddComponent<T>();

	// A prefab with no script of the game on it: shown as its name.
	static GameObject PlainPrefab(string theName)
	{
		GameObject go = Engine.Prefab(theName);
		go.AddComponent<UISprite>();
		return go;
	}

	/// <summary>Runs frames until no request is pending and a few frames have passed since.</summary>
	public static void Run(int theIdleFrames = 10)
	{
		// idle counts consecutive quiet frames and resets on any busy one; i caps the loop at 2000
		// frames so a request that never finishes cannot hang the caller. With the default 10,
		// busy frames 1 to 3 end the loop after frame 13.
		for (int i = 0, idle = 0; idle < theIdleFrames && i < 2000; i++)
		{
			Engine.Frame(FrameTime);
			// Busy means the engine reports pending work or either ServerManager list still holds
			// a request; those lists shrink only when UpdateConnections removes finished ones.
			bool busy = Engine.Busy || ServerManager.instance.GetConnectionListCount() > 0 || ServerManager.instance.GetInitialConnectionListCount() > 0;
			idle = busy ? 0 : idle + 1;
			// Sleeping 5 ms on a busy frame lets real time pass for pending requests before the
			// next frame checks them.
			if (busy) Thread.Sleep(5);
		}
	}

	/// <summary>The N-th shown item of that kind, from 1; null when there is none.</summary>
	public static T Item<T>(int theNumber) where T : Component
	{
		var items = new List<T>();
		// Depth-first, parent before children; an inactive object hides its whole subtree, so only
		// shown items are counted.
		void Collect(GameObject go)
		{
			if (!go.activeSelf) return;
			T item = go.GetComponent<T>();
			if (item != null) items.Add(item);
			for (int i = 0; i < go.transform.childCount; i++) Collect(go.transform.GetChild(i).gameObject);
		}
		foreach (GameObject root in Engine.Roots) Collect(root);
		// theNumber counts from 1: zero, negatives or a number past the last shown item give null,
		// which Program's Tap reports as no such button.
		return theNumber >= 1 && theNumber <= items.Count ? items[theNumber - 1] : null;
	}

	/// <summary>The shown labels, sprites (as [name]), images and question numbers, in the scene's order.</summary>
	public static string Screen()
	{
		var text = new StringBuilder();
		// Each object with something to show prints one line, indented two spaces per level; an
		// object with nothing to show adds no level. For example, HeaderBanner and its banner item
		// print nothing themselves, so the banner's title prints at depth 0.
		void Print(GameObject go, int depth)
		{
			if (!go.activeSelf) return;
			var parts = new List<string>();
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text)) parts.Add(label.text);
			if (go.GetComponent<UISprite>() != null) parts.Add("[" + go.name + "]");
			// A texture counts as an image only once its mainTexture is set.
			if (go.GetComponent<UITexture>()?.mainTexture != null) parts.Add("(image)");
			QuestionMenuItemHelper question = go.GetComponent<QuestionMenuItemHelper>();
			// The # number is the question's problemNumber; the question command ignores it and
			// picks cells by shown order.
			if (question != null) parts.Add("#" + question.problemNumber);
			if (parts.Count > 0) text.Append(' ', depth * 2).AppendLine(string.Join(" ", parts));
			for (int i = 0; i < go.transform.childCount; i++) Print(go.transform.GetChild(i).gameObject, parts.Count > 0 ? depth + 1 : depth);
		}
		foreach (GameObject root in Engine.Roots) Print(root, 0);
		return text.ToString();
	}
}
