// The start: a console host that does Unity's part for the game's scripts. It starts the game-server stand-in, builds
// the scene, then reads the player's taps from standard input, one a line, and prints the screen after each.
// Arguments: [data file] [save folder].
using System;
using System.IO;
using UnityEngine;

// The first argument overrides the data file, otherwise server/data.json beside the program; the
// second sets the save folder, otherwise quiz-game under the temp path.
string dataFile = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "server", "data.json");
Application.persistentDataPath = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "quiz-game");
// Created before the server and scene start, since ImageManager writes cached images there.
Directory.CreateDirectory(Application.persistentDataPath);
// Disposed when the top-level program ends, including through the quit command's return.
using var server = new GameServer(dataFile);
GameScene.Build(server.url);
// This first Run lets the start-up category and banner requests finish before the first screen is
// printed.
GameScene.Run();
Console.Write(GameScene.Screen());

// A shown pop-up covers the screen: only its own buttons take taps then.
void Tap(Component theButton, Action theHandler)
{
	// The no command passes the no button's transform, whose parent is the pop-up, and yes passes
	// the PopUpManager itself, so both stay tappable while the pop-up covers the rest.
	bool covered = PopUpManager.instance.gameObject.activeInHierarchy && theButton != PopUpManager.instance && theButton?.transform.parent != PopUpManager.instance.transform;
	if (theButton != null && theButton.gameObject.activeInHierarchy && !covered) theHandler();
	else Console.WriteLine("(no such button on the screen)");
}

// One command per line until input ends; blank lines are skipped.
for (string line; (line = Console.ReadLine()) != null;)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) continue;
	// A missing or non-numeric second word gives 0, which Item treats as no item.
	int number = words.Length > 1 && int.TryParse(words[1], out int n) ? n : 0;
	switch (words[0])
	{
		// Item counts shown items of that kind from 1, so main 2 taps the second category on
		// screen.
		case "main": MainMenuItemHelper category = GameScene.Item<MainMenuItemHelper>(number); Tap(category, () => category.SelectButton()); break;
		case "level": SubMenuItemHelper level = GameScene.Item<SubMenuItemHelper>(number); Tap(level, () => level.SelectButton()); break;
		case "question": QuestionMenuItemHelper question = GameScene.Item<QuestionMenuItemHelper>(number); Tap(question, () => question.SelectButton()); break;
		case "back": Tap(TopBarManager.instance.spriteBackButton, TopBarManager.instance.SelectBackButton); break;
		case "escape": Engine.PressKey(KeyCode.Escape); break;
		case "yes": Tap(PopUpManager.instance, PopUpManager.instance.SelectYesButton); break;
		case "no": Tap(PopUpManager.instance.goButtonNo.transform, PopUpManager.instance.SelectNoButton); break;
		case "next": Tap(HeaderBannerManager.instance, HeaderBannerManager.instance.GoToNextBanner); break;
		case "prev": Tap(HeaderBannerManager.instance, HeaderBannerManager.instance.GoToPrevBanner); break;
		case "leaderboard": Tap(TopBarManager.instance.spriteLeaderboard, () => HomeManager.instance.SelectHighscore()); break;
		case "wait":
			// The invariant culture makes 0.5 parse the same under any locale; a missing or bad
			// value waits 1 second, about 20 frames.
			float seconds = words.Length > 1 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float s) ? s : 1f;
			// These frames do not wait for requests; the Run after the switch still settles them.
			for (float t = 0f; t < seconds; t += GameScene.FrameTime) Engine.Frame(GameScene.FrameTime);
			break;
		case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
		case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
		case "pause": Engine.Pause(true); break;
		case "resume": Engine.Pause(false); break;
		case "quit": return;
		default:
			Console.WriteLine("commands: main N, level N, question N, back, escape, yes, no, next, prev, leaderboard, wait S, offline, online, pause, resume, quit");
			// Unknown commands print the list and skip both Run and the screen print.
			continue;
	}
	// Every handled command, toggles and wait included, is followed by Run and a full screen print
	// after a ---- line.
	GameScene.Run();
	Console.WriteLine("----");
	Console.Write(GameScene.Screen());
}
