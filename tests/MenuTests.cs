using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// jobs 2, 17, 19, 20 and 26: options, the end of a game, the menu movie, the pause menu, music and sounds
public class MenuTests
{
	/// <summary>
	/// Wait out the splash, pick the map, start the 1v1, then wait for the game to load.
	/// </summary>
	const string Skirmish = "wait 7|button Map105|button Start1V1|wait 6";

	/// <summary>
	/// Commands are separated by '|'.
	/// </summary>
	static string Do(string commands) => Game.Do(commands.Split('|'));

	// the units, buildings and fire bases shown, with where they are on the screen
	static string Units(string show) => string.Join("\n", show.Split('\n').Where(l => l.StartsWith("NF")));

	// the side's buildings and workers destroyed, as fire would destroy them
	static void Destroy(string playerId, bool buildings, bool workers)
	{
		// && binds tighter than ||, so this matches buildings when `buildings` is set and workers
		// when `workers` is set.
		foreach (UnitStatusControl u in Object.FindObjectsOfType<UnitStatusControl>().Where(u => u.playerId == playerId && (buildings && u.isBuilding || workers && u.isWorker)))
			u.takeDamage(1, 1000000, null);
	}

	[Fact]
	public void OptionsChangeVolumesSpeedAndLanguageAndDefaultsComeBack()
	{
		Game.Start();
		// Options set here: sound 0.5, music 0.2, scroll speed at the top of its slider, and the
		// next language. The menu track then plays at 0.1; with the defaults 1 and 0.25 it plays
		// at 0.25.
		string start = Do("wait 7|button OptionsButton|button LanguageSelectorNext|slider SoundVolumeSlider 0.5|slider MusicVolumeSlider 0.2|slider ScrollSpeedSlider 1|button CloseOptionsButton|button Map105|show");
		Assert.Contains("text text1v1: 1V1对战", start);
		Assert.Contains("text Start1V1Label: 开始", start);
		Assert.Contains("sound manager: Menu (0.1)", start);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("SoundVolume"));
		Assert.Equal(0.2f, PlayerPrefs.GetFloat("MusicVolume"));
		Assert.Equal(Config.CAMERA_MAX_MOVE_SPEED, PlayerPrefs.GetFloat("CameraMoveSpeed"));
		Assert.Equal(1, PlayerPrefs.GetInt("GameLanguageType"));

		// Default then Save writes back full sound, quarter music and the normal camera speed.
		string game = Do("button Map105|button Start1V1|wait 6|button MenuButton|wait 0.5|button OptionButton|button DefaultButton|button SaveButton|show");
		Assert.Contains("text MenuButtonLabel: " + Language.CN_GAME_MENU_BUTTON, game);
		Assert.Matches("sound manager: Game.* \\(0.25\\)", game);
		Assert.Equal(1f, PlayerPrefs.GetFloat("SoundVolume"));
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("MusicVolume"));
		// Compared rounded to three decimals, not exactly.
		Assert.Equal(Config.CAMERA_MOVE_SPEED, PlayerPrefs.GetFloat("CameraMoveSpeed"), 3);
	}

	// on the first start nothing is saved yet: the option page opens on full sound and quarter music
	[Fact]
	public void FirstOptionsOpenOnTheDefaults()
	{
		Game.Start();
		string start = Do("wait 7|button OptionsButton|button CloseOptionsButton|show");
		Assert.Contains("sound manager: Menu (0.25)", start);
		Assert.Equal(1f, PlayerPrefs.GetFloat("SoundVolume"));
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("MusicVolume"));
	}

	// the worker sent off stops while the menu is open and goes on after; restart puts it back where it began
	[Fact]
	public void PauseMenuStopsTimeAndRestartsOrLeaves()
	{
		Game.Start();
		// Select the worker, send it off, then open the pause menu and give it a second to open.
		string paused = Do(Skirmish + "|click left 1116 669|click right 1300 700|wait 1|key Escape|wait 1|show");
		Assert.Contains("text ResumeButtonLabel: Resume", paused);
		// Three more seconds pass with the menu open, and nothing has moved.
		Assert.Equal(Units(paused), Units(Do("wait 3|show")));
		string resumed = Do("button ResumeButton|wait 3|show");
		Assert.DoesNotContain("ResumeButtonLabel", resumed);
		Assert.NotEqual(Units(paused), Units(resumed));
		// shut again before its buttons have opened, the menu leaves time running
		string shut = Do("button MenuButton|button MenuButton|click right 1000 600|wait 1|show");
		Assert.NotEqual(Units(shut), Units(Do("wait 2|show")));
		string restarted = Do("key Escape|wait 0.5|button RestartButton|wait 1|show");
		Assert.Contains("scene Railway", restarted);
		// This is the same starting spot the worker has in a fresh skirmish.
		Assert.Contains("NFUnit Construction Vehicle(Clone) player 1 at (15, 1.5, -275)", restarted);
		Do("wait 5|key Escape|wait 0.5");
		// Execute returns false for Quit. The menu stays, so Main Menu still works after it.
		Assert.False(Host.Execute("button QuitButton", TextWriter.Null));
		Assert.Contains("scene StartPage01", Do("button MainMenuButton|wait 1|show"));
	}

	[Fact]
	public void DestroyingTheEnemyBaseShowsVictoryThenTheStartPage()
	{
		Game.Start();
		Do(Skirmish);
		// With all of player 2's buildings and workers gone, player 1 wins.
		Destroy("2", true, true);
		string end = Do("wait 3|show");
		Assert.Contains("text endGameText: Victory", end);
		Assert.Contains("text endGameReasonText: Enemy base destroyed", end);
		// The game's resource panel is gone from the end screen.
		Assert.DoesNotContain("ResourceText", end);
		Assert.Contains("scene StartPage01", Do("wait 10|show"));
	}

	// a side stands while it keeps a building or a worker; the player's own side falling is a defeat
	[Fact]
	public void ASideLosesOnlyWithoutBuildingsAndWorkers()
	{
		Game.Start();
		Do(Skirmish);
		// Only the buildings go first. The workers left keep the side in the game.
		Destroy("1", true, false);
		Assert.DoesNotContain("endGameText", Do("wait 3|show"));
		Destroy("1", false, true);
		string end = Do("wait 3|show");
		Assert.Contains("text endGameText: Defeated", end);
		Assert.Contains("text endGameReasonText: Base destroyed", end);
	}

	// a time-limited game (the VR build's) that runs out with both sides holding as many points is a draw
	[Fact]
	public void TimeOutWithEqualPointsIsADraw()
	{
		Game.Start("runVR");
		// Game.Start has emptied the prefs, so the five-second limit is set after it and before
		// the skirmish runs.
		PlayerPrefs.SetFloat("VR_GAME_TIME", 5);
		string end = Do(Skirmish + "|wait 3|show");
		Assert.Contains("text endGameText: Draw Game", end);
		Assert.Contains("text endGameReasonText: Capture equal points when time out", end);
	}

	// a challenge map's time left is its record, kept until a better one, and shown on the start page
	[Fact]
	public void BestRecordIsKeptUntilBeaten()
	{
		Game.Start();
		// With lag 0, each point is taken as soon as it is set, the fastest run. Its time left
		// becomes the record.
		string first = Regex.Match(Finish("wait 7|button Map301|button StartChallenge|wait 6", 0), "currentScoreTimer: (.*)").Groups[1].Value;
		float record = PlayerPrefs.GetFloat("301");
		Assert.True(record > 0);
		// With a nine-second lag the run is slower, so it leaves less time and the record stays as
		// it was.
		string second = Finish("button EndGamePanel_NormalRestart|wait 3", 9);
		Assert.Contains("text bestRecordTimer: " + first, second);
		Assert.DoesNotContain("currentScoreTimer: " + first, second);
		Assert.Equal(record, PlayerPrefs.GetFloat("301"));
		Assert.Contains("text BestRecordTimer: " + first, Do("wait 11|show"));
	}

	// each point of the challenge taken lag seconds after it is set, until the end panel shows the time left
	static string Finish(string start, int lag)
	{
		Do(start);
		Dictionary<MissionTower, int> set = new Dictionary<MissionTower, int>();
		// The loop is bounded at 90 one-second steps, so a challenge that never ends fails the
		// test instead of hanging.
		for (int i = 0; i < 90; i++)
		{
			// TryAdd is true the first time a tower is seen: i - i is 0, which passes only when
			// lag is 0. After that, the count is seconds since first seen. With lag 9, a tower
			// first seen at i = 4 is taken at i = 13. |= keeps it taken.
			foreach (MissionTower t in Object.FindObjectsOfType<MissionTower>().Where(t => t.isActived))
				t.missionCompleted |= i - (set.TryAdd(t, i) ? i : set[t]) >= lag;
			string show = Do("wait 1|show");
			if (show.Contains("endGameText"))
				return show;
		}
		Assert.Fail("the challenge did not end");
		return null;
	}

	[Fact]
	public void StartPageMovieTurnsAroundItsShowcaseUnitWithTheGameUIHidden()
	{
		Game.Start();
		// One look at the start page, and one three seconds later.
		string first = Do("wait 7|show"), later = Do("wait 3|show");
		Assert.DoesNotContain("MenuButtonLabel", first);
		Assert.DoesNotContain("ResourceText", first);
		Match unit = Regex.Match(first, "NFUnit (.*) player 1 at .* screen \\((\\d+), (\\d+)\\)");
		Assert.True(unit.Success);
		// Its screen x lies within 60 pixels of 960, the middle column used elsewhere as the
		// screen centre.
		Assert.InRange(int.Parse(unit.Groups[2].Value), 900, 1020);
		Assert.Contains("NFUnit " + unit.Groups[1].Value, later);
		Assert.NotEqual(Units(first), Units(later));
		// F2 starts the showcase. Space puts the menus away.
		string showcase = Do("key F2|key Space|wait 6|show");   // the showcase: menus put away, captions typed out
		Assert.Contains("text ShowcaseLine1: AH-64 Apache", showcase);
		Assert.DoesNotContain("MapTitle105", showcase);
		// Space again brings the start page menus back.
		Assert.Contains("MapTitle105", Do("key Space|show"));
		string game = Do("button Map105|button Start1V1|wait 6|show");
		// The showcase unit belongs to the start page and is gone once a game begins.
		Assert.DoesNotContain(unit.Groups[1].Value, game);
		Assert.Contains("text MenuButtonLabel", game);
	}

	[Fact]
	public void MenuAndGameMusicAndEachEventsSound()
	{
		Game.Start();
		Assert.Contains("sound manager: Menu", Do("wait 7|show"));
		string game = Do("button Map105|button Start1V1|wait 6|show");
		Assert.Matches("sound manager: Game\\d", game);
		Assert.DoesNotContain("sound manager: Menu", game);
		Assert.Contains("sound mainCameraUnitVoice: What", Do("click left 1116 669|show"));
		Assert.Contains("sound mainCameraBuildingVoice: BuildingWhat", Do("wait 2|click left 960 445|show"));
		Assert.Contains("sound mainCameraUISound2: buttonClickSmall", Do("button MenuButton|show"));
		// Called directly, so the warning comes without a real build being tried.
		Warning.temp.NotEnoughFunds("1");   // as a build without the money calls it
		string warned = Do("show");
		Assert.Contains("text WarningText: Not enough funds.", warned);
		Assert.Contains("sound mainCameraWarningSound: notEnoughFundsSound", warned);
	}

	// as a game starts its first track plays; a track that ends gives way to the next, round again after the last; the menu track repeats
	[Fact]
	public void TracksFollowEachOther()
	{
		Game.Start();
		Do("wait 7");
		MusicManager music = Object.FindObjectOfType<MusicManager>();
		// Stop the menu track first, so only the game playlist is heard from here on.
		music.stopMusic();
		music.playRandomGameMusic();
		string[] heard = new string[4];
		for (int i = 0; i < 4; i++)
		{
			heard[i] = music.musicAudio.clip.name;
			// Stopping a clip makes it count as ended. The short wait lets the manager start the
			// next.
			music.musicAudio.Stop();
			Do("wait 0.1");
		}
		// Three different tracks, then the first again: the playlist goes round after its third.
		Assert.Equal(3, heard.Take(3).Distinct().Count());
		Assert.Equal(heard[0], heard[3]);
		music.playMenuMusic();
		// A stopped menu track starts again as the menu track, not a game one.
		music.musicAudio.Stop();
		Assert.Contains("sound manager: Menu", Do("wait 0.1|show"));
	}
}
