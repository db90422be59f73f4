using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the scene as the example does, against the game-server stand-in, with its own save folder.
public class GameTests : IDisposable
{
	static readonly GameServer server = new GameServer(Path.Combine(AppContext.BaseDirectory, "server", "data.json"));
	readonly string folder = Directory.CreateTempSubdirectory("quiz-test").FullName;

	public GameTests()
	{
		Application.persistentDataPath = folder;
		FB.IsLoggedIn = false;
		LocalNotification.log.Clear();
		lock (server.requests) server.requests.Clear();
	}

	public void Dispose()
	{
		int errors = Engine.errorCount;
		Engine.Reset();
		Directory.Delete(folder, true);
		Assert.Equal(0, errors);
	}

	static void Start(bool online = true, string url = null)
	{
		GameScene.Build(url ?? server.url);
		if (!online) Application.internetReachability = NetworkReachability.NotReachable;
		GameScene.Run();
	}

	static int Requests(string prefix)
	{
		lock (server.requests) return server.requests.Count(r => r.StartsWith(prefix));
	}

	static void Category(int n) { GameScene.Item<MainMenuItemHelper>(n).SelectButton(); GameScene.Run(); }
	static void Level(int n) { GameScene.Item<SubMenuItemHelper>(n).SelectButton(); GameScene.Run(); }
	static void Question(int n) { GameScene.Item<QuestionMenuItemHelper>(n).SelectButton(); GameScene.Run(); }
	static void Back() { TopBarManager.instance.SelectBackButton(); GameScene.Run(); }
	static string[] MainTitles() => HomeManager.instance.listActiveMainObject.Select(o => o.GetComponent<MainMenuItemHelper>().textTitle.text).ToArray();
	static string PopUpTitle() => PopUpManager.instance.gameObject.activeSelf ? PopUpManager.instance.textTitle.text : null;

	[Fact]
	public void StartShowsLoadingThenMainMenuBannerAndReminders()
	{
		GameScene.Build(server.url);
		Engine.Frame(GameScene.FrameTime);
		Assert.True(MenuManager.instance.goLoadingScreen.activeSelf);
		HeaderBannerItem banner = HeaderBannerManager.instance.bannerContentObject;
		Assert.Equal(("Title A", false), (banner.textTitle.text, banner.textureLogo.gameObject.activeSelf));
		GameScene.Run();
		Assert.False(MenuManager.instance.goLoadingScreen.activeSelf);
		Assert.Equal(new[] { "Sejarah", "Geografi", "Hadiah Pulsa", "Coming Soon" }, MainTitles());
		Assert.Contains("Kuis Baru!", GameScene.Screen());
		Assert.Contains("(image)", GameScene.Screen());
		Assert.Equal(new[] { "#1 cancelled", "#2 cancelled" }, LocalNotification.log.Take(2));
		Assert.Equal(4, LocalNotification.log.Count);
	}

	[Fact]
	public void RestartOfflineLoadsCategoriesProgressAndTokensFromTheSave()
	{
		Start();
		Category(1);
		Level(1);
		ContentManager.instance.GetContentDetail(1, 1, 1).answerDetails.score = 5;
		ContentManager.instance.Save();
		UserManager.instance.coins = 30;
		UserManager.instance.Save();
		int sent = Requests("");

		Start(online: false);
		Assert.Equal(new[] { "Sejarah", "Geografi", "Hadiah Pulsa", "Coming Soon" }, MainTitles());
		Assert.Equal(30, UserManager.instance.coins);
		Category(1);
		Assert.Contains("Score : 5\n1/4", GameScene.Screen());
		Level(1);
		Assert.Null(PopUpTitle());
		Assert.True(GameScene.Item<QuestionMenuItemHelper>(1).spriteCorrect.gameObject.activeSelf);
		Assert.Equal(sent, Requests(""));
	}

	[Fact]
	public void CategoryShowsItsLevelsAndComingSoonItemsDoNothing()
	{
		Start();
		Category(4);
		Assert.Equal(HOME_MENU.HM_MAIN, HomeManager.instance.currentMenu);
		Category(1);
		string screen = GameScene.Screen();
		Assert.Contains("Level : 1\nScore : 0\n0/4\nLevel : 2\nScore : 0\n0/3\nComing Soon", screen);
		Level(3);
		Assert.Equal(HOME_MENU.HM_SUB, HomeManager.instance.currentMenu);
	}

	[Fact]
	public void SpecialCategoryMasksRedeemersPhonesAndPadsTheList()
	{
		Start();
		Category(3);
		var redeemers = ContentManager.instance.redeemersHelper;
		Assert.Equal(10, redeemers.Count);
		Assert.Equal(("andi@example.com", "08123456****"), (redeemers[0].title, redeemers[0].body));
		Assert.Equal(string.Empty, redeemers[9].title);

		Start(online: false);
		Category(3);
		Assert.Equal(10, ContentManager.instance.redeemersHelper.Count(r => r.title == string.Empty));
		Assert.True(ContentManager.instance.isUsingFakeRedeemersList);
		Level(1);
		Assert.Equal("NO INTERNET!", PopUpTitle());
		Assert.Equal(HOME_MENU.HM_SUB, HomeManager.instance.currentMenu);
	}

	[Fact]
	public void LevelFetchesItsQuestionsIntoRowsOfThreeWithMarks()
	{
		Start();
		Category(1);
		Level(1);
		Assert.Equal(1, Requests("get_level_data?type=1&level=1"));
		Assert.Equal(2, HomeManager.instance.listActiveQuestionObject.Count);
		Assert.NotNull(GameScene.Item<QuestionMenuItemHelper>(4));
		Assert.Null(GameScene.Item<QuestionMenuItemHelper>(5));
		Assert.Equal("1", TopBarManager.instance.textLevel.text);
		Assert.Equal("Siapa presiden pertama Indonesia?", ContentManager.instance.GetContentDetail(1, 1, 1).liteDetails.question);

		ContentManager.instance.GetContentDetail(1, 1, 1).answerDetails.score = 3;
		ContentManager.instance.GetContentDetail(1, 1, 2).answerDetails.totalAttempt = 1;
		Back();
		Level(1);
		Assert.Equal(1, Requests("get_level_data"));
		QuestionMenuItemHelper first = GameScene.Item<QuestionMenuItemHelper>(1), second = GameScene.Item<QuestionMenuItemHelper>(2);
		Assert.Equal((true, false), (first.spriteCorrect.gameObject.activeSelf, first.spriteWrong.gameObject.activeSelf));
		Assert.Equal((false, true), (second.spriteCorrect.gameObject.activeSelf, second.spriteWrong.gameObject.activeSelf));
	}

	[Fact]
	public void LevelTwoOpensOnceOverSeventyPercentOfLevelOneIsSolved()
	{
		Start();
		Category(1);
		Level(1);
		for (int i = 1; i <= 2; i++) ContentManager.instance.GetContentDetail(1, 1, i).answerDetails.score = 1;
		Back();
		Level(2);
		Assert.Equal("BELUM ADA AKSES", PopUpTitle());
		PopUpManager.instance.SelectYesButton();
		ContentManager.instance.GetContentDetail(1, 1, 3).answerDetails.score = 1;
		Level(2);
		Assert.Null(PopUpTitle());
		Assert.Equal(HOME_MENU.HM_QUESTION, HomeManager.instance.currentMenu);
	}

	[Fact]
	public void LockedLevelSpendsTokensOnYesOrSaysNoAccess()
	{
		Start();
		UserManager.instance.isEnglish = true;
		Category(1);
		Level(2);
		Assert.Equal("NO ACCESS", PopUpTitle());
		Assert.False(PopUpManager.instance.goButtonNo.activeSelf);
		PopUpManager.instance.SelectYesButton();
		Assert.False(ContentManager.instance.GetContentHelper(ContentManager.instance.categoryList[0], 2).canBeAccessed);

		UserManager.instance.coins = 15;
		Level(2);
		Assert.True(PopUpManager.instance.goButtonNo.activeSelf);
		Assert.Contains("spend 10 tokens", PopUpManager.instance.textBody.text);
		PopUpManager.instance.SelectYesButton();
		Assert.Equal(5, UserManager.instance.coins);
		Assert.Null(PopUpTitle());
		Level(2);
		Assert.Equal(HOME_MENU.HM_QUESTION, HomeManager.instance.currentMenu);
		Assert.Equal("2", TopBarManager.instance.textLevel.text);
	}

	[Fact]
	public void QuestionFetchesItsDetailsOnceAndSaysNoInternetOffline()
	{
		Start();
		Category(1);
		Level(1);
		Question(1);
		Assert.Contains("[question details]", GameScene.Screen());
		Assert.Equal("Soekarno", ContentManager.instance.GetContentDetail(1, 1, 1).fullDetails.answer);
		Back();
		Question(1);
		Assert.Equal(1, Requests("get_full_level_data"));
		Back();
		Application.internetReachability = NetworkReachability.NotReachable;
		Question(2);
		Assert.Equal("NO INTERNET!", PopUpTitle());
		Assert.Equal(MENU_LIST.ML_HOME_MENU, MenuManager.instance.currentMenu);

		Start();
		UserManager.instance.fbId = "42";
		Category(3);
		Level(1);
		Question(1);
		Assert.Equal(1, Requests("get_special_level_data?fbid=42&type=3&level=1&problem=1"));
		Assert.Contains("[special question details]", GameScene.Screen());
		Assert.Equal("38", ContentManager.instance.GetContentDetail(3, 1, 1).specialDetails.answer);
	}

	[Fact]
	public void BackAndEscapeWalkDetailsGridLevelsMainAndCloseTheProfile()
	{
		Start();
		Category(1);
		Level(1);
		Question(1);
		Engine.PressKey(KeyCode.Escape);
		GameScene.Run();
		Assert.Equal((MENU_LIST.ML_HOME_MENU, HOME_MENU.HM_QUESTION), (MenuManager.instance.currentMenu, HomeManager.instance.currentMenu));
		Assert.NotNull(GameScene.Item<QuestionMenuItemHelper>(4));
		Back();
		Assert.Equal(HOME_MENU.HM_SUB, HomeManager.instance.currentMenu);
		Assert.Contains("Level : 2", GameScene.Screen());
		HomeManager.instance.SelectHighscore();
		Assert.Contains("[profile]", GameScene.Screen());
		Back();
		Assert.DoesNotContain("[profile]", GameScene.Screen());
		Assert.Equal(HOME_MENU.HM_SUB, HomeManager.instance.currentMenu);
		Engine.PressKey(KeyCode.Escape);
		GameScene.Run();
		Assert.Equal(new[] { "Sejarah", "Geografi", "Hadiah Pulsa", "Coming Soon" }, MainTitles());
	}

	[Fact]
	public void ResumingAfterRatingAddsTokensOnceOrAsksToLogIn()
	{
		Start();
		MenuManager.instance.isRatingApp = true;
		Engine.Pause(false);
		Assert.Equal("ERROR!", PopUpTitle());
		PopUpManager.instance.SelectYesButton();

		UserManager.instance.fbId = "42";
		UserManager.instance.coins = 5;
		for (int i = 0; i < 2; i++)
		{
			MenuManager.instance.isRatingApp = true;
			Engine.Pause(false);
			GameScene.Run();
		}
		Assert.Equal(1, Requests("add_coins?fbid=42&coins=5&type=review"));
		Assert.Equal((55, true), (UserManager.instance.coins, UserManager.instance.isReviewed));
		Start();
		Assert.Equal((55, true), (UserManager.instance.coins, UserManager.instance.isReviewed));
	}

	[Fact]
	public void ServerThatDoesNotAnswerLeavesTheMenusAndNoLoadingScreen()
	{
		string deadUrl;
		using (var dead = new GameServer(Path.Combine(AppContext.BaseDirectory, "server", "data.json"))) deadUrl = dead.url;
		Start(url: deadUrl);
		Assert.Empty(MainTitles());
		Assert.False(MenuManager.instance.goLoadingScreen.activeSelf);
		Assert.False(HeaderBannerManager.instance.isLoadedFromServer);
	}

	[Fact]
	public void BannerTurnsEveryTwoSecondsWrapsAndCachesItsLogo()
	{
		Start();
		HeaderBannerManager banners = HeaderBannerManager.instance;
		for (int i = 0; i < 3; i++)
		{
			banners.GoToNextBanner();
			GameScene.Run();
		}
		Assert.Equal(2, Requests("images/"));
		int shown = banners.currentItemShown;
		banners.GoToNextBanner();
		for (int i = 0; i < 38; i++) Engine.Frame(GameScene.FrameTime);
		Assert.Equal(1 - shown, banners.currentItemShown);
		for (int i = 0; i < 4; i++) Engine.Frame(GameScene.FrameTime);
		Assert.Equal(shown, banners.currentItemShown);
		if (banners.currentItemShown != 0) banners.GoToNextBanner();
		banners.GoToPrevBanner();
		GameScene.Run();
		Assert.Equal(1, banners.currentItemShown);
		Assert.Equal("Dapatkan Pulsa", banners.bannerContentObject.textTitle.text);
		Assert.NotNull(banners.bannerContentObject.textureLogo.mainTexture);
		Assert.Equal(2, Requests("images/"));
	}

	[Fact]
	public void PublicCallsWithNoCallerWork()
	{
		Start();
		Resources.folder = folder;
		File.WriteAllText(Path.Combine(folder, "good.json"), "{\"a\": 7}");
		File.WriteAllText(Path.Combine(folder, "broken.json"), "{\"a\":");
		string loaded = null;
		Assert.Equal(7, GlobalManager.instance.LoadJsonNode("good", ref loaded)["a"].AsInt);
		Assert.Null(GlobalManager.instance.LoadJsonNode("broken", ref loaded));
		Assert.Null(GlobalManager.instance.LoadJsonNode("missing", ref loaded));

		GameObject login = MenuManager.instance.CreateNewDetailsObject("login");
		Assert.Equal(MenuManager.instance.topPanelTransform, login.transform.parent);
		GlobalManager.instance.CheckAndUpdateFacebookLoggedIn(login, TopBarManager.instance.textLevel, new GameObject("referral"), TopBarManager.instance.textLevel);
		Assert.True(login.activeSelf);
		Assert.False(TopBarManager.instance.textLevel.gameObject.activeSelf);
		Assert.Single(MenuManager.instance.listSearchObject.Append(MenuManager.instance.CreateNewEntrySearchObject()).Distinct());
		Assert.False(MenuManager.instance.SwitchSubMenu(SUB_MENU_LIST.SML_MAX));

		FB.IsLoggedIn = true;
		FB.graphAnswer = "{\"data\":[{\"score\":120,\"user\":{\"id\":\"7\",\"name\":\"Dewi\"}}]}";
		FacebookManager.instance.GetScoresFromFacebook();
		Assert.Equal(("Dewi", "120"), (ContentManager.instance.topScorerList[0].title, ContentManager.instance.topScorerList[0].body));

		Category(1);
		Level(1);
		ContentManager.instance.GetContentDetail(1, 1, 1).answerDetails.score = 1200;
		UserManager.instance.UpdateAll();
		Assert.Equal("1,200", HomeManager.instance.textYourScore.text);
	}
}
