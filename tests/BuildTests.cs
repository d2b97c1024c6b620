using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// job 8: the worker places a building; job 9: a building trains units; and the rules they rest on:
// the queue of five and its refund, not enough funds, the build grid
public class BuildTests
{
	// player 1's worker and command centre on Railway, where the start puts them
	const string Worker = "click left 1116 669", Headquarters = "click left 960 445";

	static void Start1V1()
	{
		Game.Start();
		Game.Do("wait 7", "button Map105", "button Start1V1", "wait 6");
	}

	// the screen point `show` gives on the first line matching pattern
	static string ScreenPoint(string show, string pattern)
	{
		// the greedy .* keeps to one line, so the last "screen (" on the first matching line is
		// taken; coordinates may be negative
		Match m = Regex.Match(show, pattern + @".* screen \((-?\d+), (-?\d+)\)");
		return m.Groups[1].Value + " " + m.Groups[2].Value;
	}

	[Fact]
	public void WorkerPlacesBarracks()
	{
		Start1V1();
		// the barracks is paid for when picked, and paid back when its preview is dropped with a right click
		Assert.Contains("ResourceText: 5200", Game.Do(Worker, "button AbilityButton3", "wait 0.5", "show"));
		string dropped = Game.Do("click right", "wait 0.5", "show");
		Assert.Contains("ResourceText: 6000", dropped);
		Assert.DoesNotContain("Preview1", dropped);
		// picked again, its preview follows the mouse on the grid
		Game.Do(Worker, "button AbilityButton3");
		// both previews sit on grid points, not on the raw mouse hit
		Assert.Contains("Preview1 Barracks Preview(Clone) at (15, 0, -260)", Game.Do("mouse 1100 750", "wait 0.2", "show"));
		Assert.Contains("Preview1 Barracks Preview(Clone) at (25, 0, -250)", Game.Do("mouse 1200 800", "wait 0.2", "show"));
		// a click places it: the worker drives there, the frame rises and the barracks grows
		string started = Game.Do("click left 1200 800", "wait 4", "show");
		Assert.Contains("NFBuilding Barracks(Clone) player 1 at (25, 0, -250)", started);
		// the worker has left the spot it started from
		Assert.DoesNotContain("Construction Vehicle(Clone) player 1 at (15, 1.5, -275)", started);
		Assert.Contains(Object.FindObjectsOfType<FrameColumn>(), c => c.status == 1 || c.status == 2);
		// the click selects the growing barracks; its HP partway up, 1 to 1000 of 1500, shows it
		// is still being built
		int hp = int.Parse(Regex.Match(Game.Do("click left 1178 807", "show"), @"BarText: (\d+)/1500").Groups[1].Value);
		Assert.InRange(hp, 1, 1000);
		string done = Game.Do("wait 18", "show");
		Assert.Contains("WarningText: Construction complete.", done);
		Assert.Contains("BarText: 1500/1500", done);
		// the warning handed its place to the camera: Space jumps there
		Assert.Contains("Barracks(Clone) player 1 at (25, 0, -250) screen (960, 540)", Game.Do("key Space", "wait 0.5", "show"));
		// the worker's death pays nothing back for what it has put up
		Object.FindObjectsOfType<Build>().First(b => b.playerId == "1").GetComponent<UnitStatusControl>().takeDamage(1, 1000000, null);
		// still 6000 less 800: nothing is paid back for the barracks
		Assert.Contains("ResourceText: 5200", Game.Do("wait 1", "show"));
	}

	[Fact]
	public void HeadquartersTrainsWorkerToRallyPoint()
	{
		Start1V1();
		// the rally point set with a right click; a worker queued: paid for, counted, in progress
		string training = Game.Do(Headquarters, "click right 800 700", "button AbilityButton1", "wait 5", "show");
		// 6000 less 600 for one worker; a worker counts 2 population from the moment it is queued,
		// 2 + 2 = 4
		Assert.Contains("ResourceText: 5400", training);
		Assert.Contains("PopulationText: 4 / 200", training);
		Assert.Matches(@"BarText: [1-9]\d%", training);
		Assert.DoesNotMatch(@"BarText: \d+%", Game.Do(Worker, "show"));   // the bar goes with the queue
		// out it comes and drives to the rally point
		Match m = Regex.Matches(Game.Do("wait 11", "show"), @"Construction Vehicle\(Clone\) player 1 at \((-?[\d.]+), [\d.]+, (-?[\d.]+)\)").Last();
		// screen (800, 700) lands near (-15, -270); the ranges allow 4 either way
		Assert.InRange(float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), -19f, -11f);
		Assert.InRange(float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), -274f, -266f);
	}

	[Fact]
	public void QueueHoldsFiveAndCancelRefunds()
	{
		Start1V1();
		string full = Game.Do(Headquarters, "button AbilityButton1", "button AbilityButton1", "button AbilityButton1", "button AbilityButton1",
			"button AbilityButton1", "button AbilityButton1", "wait 0.5", "show");
		// 6000 - 5 × 600 = 3000; population 2 + 5 × 2 = 12
		Assert.Contains("ResourceText: 3000", full);   // five of the six paid for
		Assert.Contains("PopulationText: 12 / 200", full);
		string cancelled = Game.Do("button QueueButton5", "wait 0.5", "show");
		// cancelling the fifth gives back its 600 and its 2 population
		Assert.Contains("ResourceText: 3600", cancelled);
		Assert.Contains("PopulationText: 10 / 200", cancelled);
	}

	[Fact]
	public void NotEnoughFundsRefusesBuilding()
	{
		Start1V1();
		string spent = Game.Do(Headquarters, "button AbilityButton1", "button AbilityButton1", "button AbilityButton1", "button AbilityButton1",
			Worker, "button AbilityButton4", "mouse 1200 800", "wait 0.2", "click left 1200 800", "wait 4", "show");
		// 6000 - 4 × 600 = 3600, and the factory takes 2000 more
		Assert.Contains("ResourceText: 1600", spent);   // four workers and a factory
		// the worker has driven off, so it is clicked where it now stands
		string refused = Game.Do("click left " + ScreenPoint(spent, "Construction Vehicle.*player 1"), "button AbilityButton4", "wait 0.2", "show");
		Assert.Contains("WarningText: Not enough funds.", refused);
		Assert.Contains("ResourceText: 1600", refused);
		Assert.DoesNotContain("Preview1", refused);
	}

	[Fact]
	public void GridRefusesTakenNodesAndFarGround()
	{
		Start1V1();
		string built = Game.Do(Worker, "button AbilityButton3", "mouse 1200 800", "wait 0.2", "click left 1200 800", "wait 4", "show");
		Assert.Contains("NFBuilding Barracks(Clone) player 1 at (25, 0, -250)", built);
		Game.Do("click left " + ScreenPoint(built, "Construction Vehicle.*player 1"), "button AbilityButton3");
		// on the barracks' nodes: red, and a click is refused
		Assert.Contains("Preview1 Barracks Preview(Clone) alert at (25, 0, -250)", Game.Do("mouse 1200 800", "wait 0.2", "show"));
		Assert.Contains("WarningText: Can not build here.", Game.Do("click left 1200 800", "wait 0.2", "show"));
		// free ground by the command centre is clear; ground beyond the build range is red
		Assert.Contains("Preview1 Barracks Preview(Clone) at (-15, 0, -260)", Game.Do("mouse 800 750", "wait 0.2", "show"));
		// the mouse at (960, 1000) gives the node at (0, 0, -200)
		Assert.Contains("Preview1 Barracks Preview(Clone) alert at (0, 0, -200)", Game.Do("mouse 960 1000", "wait 0.2", "show"));
	}
}
