using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// jobs 24 and 25: the VR build, the testing and movie-making builds; and the skirmish set-up's selectors
public class VariantTests
{
	// the trigger dragged over the worker selects it, a trigger on the ground sends it there; the touchpad carries
	// the view where the controller points, the grip back home
	[Fact]
	public void VrTriggerBoxSelectsAndSendsTouchpadAndGripMoveTheView()
	{
		Game.Start("runVR");
		string start = Game.Do("wait 7", "button Map105", "button Start1V1", "wait 6", "show");
		Assert.Contains("Construction Vehicle(Clone) player 1 at (15, 1.5, -275)", start);
		// Trigger down and up box-select the worker. A single trigger on the ground sends it.
		string sent = Game.Do("mouse 1200 600", "vr trigger down", "mouse 1450 800", "vr trigger up", "mouse 960 700", "vr trigger", "wait 2", "show");
		// The lookahead only passes once the worker has left its starting spot.
		Assert.Matches("Construction Vehicle\\(Clone\\) player 1 at \\((?!15, 1.5, -275)", sent);
		// The whole line includes the screen position, which changes when the view moves.
		string home = Regex.Match(start, "Command Center\\(Clone\\) player 1 at .*").Value;
		Assert.DoesNotContain(home, Game.Do("mouse 960 900", "vr touchpad", "wait 1", "show"));
		Assert.Contains(home, Game.Do("vr grip", "wait 1", "show"));
		// 6000 - 4500: the first building costs 1500.
		Assert.Contains("ResourceText: 4500", Game.Do("button AbilityButton1", "show"));   // the worker's panel: its first building paid for
		// the controller follows the still pointer while time passes: the preview is on the resource point, a tap places it
		Assert.Contains("Preview1 Resource Center Preview(Clone) at (-40, 0, -280)", Game.Do("mouse 300 700", "wait 0.3", "show"));
		Assert.Contains("Resource Center(Clone) player 1 at (-40, 0, -280)", Game.Do("vr trigger", "wait 12", "show"));
	}

	// the testing build starts a game at once with its start units; the movie build plays its test movies on keys
	[Fact]
	public void TestingBuildStartsWithItsUnitsAndMovieBuildPlaysOnKeys()
	{
		Game.Start("isTesting");
		string test = Game.Do("wait 7", "show");
		Assert.Contains("ResourceText: 6000", test);
		foreach (string unit in new[] { "Construction Vehicle", "Leopard 3", "Thor", "Rifleman" })
			Assert.Matches(unit + "\\(Clone\\) player 1 ", test);
		Assert.Matches("Thor\\(Clone\\) player 2 ", test);
		// Starting again resets the options, so the testing build is off before the movie build
		// starts.
		Game.Start("isMakingMovie");
		Assert.Contains("MapTitle105", Game.Do("wait 7", "show"));
		Assert.DoesNotContain("MapTitle105", Game.Do("key Alpha2", "wait 1", "show"));   // the movie plays, the menus hide
		Assert.Contains("MapTitle105", Game.Do("key F", "wait 1", "show"));   // back to a fresh start page
	}

	// the choices stepped on the 1v1 page are the game's: factions (their workers), difficulty, colour
	[Fact]
	public void SkirmishSetUpReadsItsSelectors()
	{
		Game.Start();
		string page = Game.Do("wait 7", "button Map105", "button Player1Faction1V1Next", "button Player2Faction1V1Previous",
			"button Player2Difficulty1V1Previous", "button Player1Color1V1Next", "show");
		Assert.Contains("Player1Faction1V1Value: Steel Alliance", page);
		Assert.Contains("Player2Faction1V1Value: Gaia", page);
		Assert.Contains("Player2Difficulty1V1Value: Easy AI", page);
		string color = Regex.Match(page, "Player1Color1V1Value: (\\w+)").Groups[1].Value;
		string map = Game.Do("button Start1V1", "wait 6", "show");
		Assert.Matches("Armored Excavator\\(Clone\\) player 1 ", map);
		Assert.Matches("Construction Vehicle\\(Clone\\) player 2 ", map);
		// Easy AI is difficulty 0.
		Assert.Equal(0, GameTool.getPlayerSet().getPlayerManager("2").difficulty);
		// The colour's index is its place in the order the selector steps through.
		Assert.Equal(Array.IndexOf(new[] { "Blue", "Red", "Green", "Yellow", "Purple", "Orange" }, color), GameTool.getPlayerSet().getPlayerManager("1").color);
	}
}
