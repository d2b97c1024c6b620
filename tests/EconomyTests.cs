/*
 * Runs a 1V1 skirmish on Map105 through typed commands and direct calls to check refinery income,
 * captured towers, a mercenary camp, theme doodads and night lighting, a space shuttle launch, and
 * the tower scoring rule. Each test opens with Game.Start, which resets the Option fields and the
 * prefs file. Give places a unit or a finished building, Resource reads the money from a `show`
 * output, and Watch gathers several snapshots so that brief popups are not missed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// jobs 10, 11, 12, 21 and 22: refinery income, control towers, mercenary camps, map dressing, space shuttle; and the tower scoring rule
public class EconomyTests
{
	static Transform Give(int type, string playerId, float x, float z)
	{
		// The true argument is passed only on the building path; units go through
		// createUnitForPlayer with the same ground position and identity rotation.
		return GameTool.isBuilding(type) ? GameTool.createBuildingForPlayer(type, playerId, new Vector3(x, 0, z), Quaternion.identity, true)
			: GameTool.createUnitForPlayer(type, playerId, new Vector3(x, 0, z), Quaternion.identity);
	}

	/// <summary>
	/// Takes the first match, so with text from Watch it would read the oldest snapshot; callers
	/// cut the text at its last "scene" to read the newest one. A string with no match gives an
	/// empty group and int.Parse throws.
	/// </summary>
	static int Resource(string show) => int.Parse(System.Text.RegularExpressions.Regex.Match(show, "ResourceText: (\\d+)").Groups[1].Value);

	// polls the screen a few times for a short-lived text
	static string Watch(int times, string wait)
	{
		// Outputs are appended rather than replaced, so a text seen in any one pass is still
		// found; Watch(9, "wait 0.25") covers about 2.25 s.
		string seen = "";
		for (int i = 0; i < times; i++)
			seen += Game.Do(wait, "show");
		return seen;
	}

	[Fact]
	public void RefineryOnTheResourcePointPaysEveryCycle()
	{
		Game.Start();
		Game.Do("wait 7", "button Map105", "button Start1V1", "wait 6", "click left 1116 669", "button AbilityButton1", "mouse 535 621", "wait 0.2", "click left 535 621");
		string built = Game.Do("wait 30", "show");
		Assert.Matches("NFBuilding Resource Center.* player 1 ", built);
		Assert.Contains("PopulationText: 2 / 200", built);
		string later = Watch(9, "wait 0.25");
		Assert.Contains("text Content: +100", later);
		// At least one +100 payment must have landed between the `built` snapshot and the newest
		// one.
		Assert.True(Resource(later.Substring(later.LastIndexOf("scene"))) >= Resource(built) + 100);
	}

	[Fact]
	public void CapturedTowerPaysItsTeamAndItsArtilleryFires()
	{
		Game.Start();
		Game.Do("wait 7", "button Map105", "button Player1Faction1V1Next", "button Start1V1", "wait 6");
		Give(209, "1", -40, -320);   // the Steel Alliance's artillery field
		string start = Game.Do("show");
		string held = Game.Do("click left 1116 669", "click right 100 100", "wait 42", "show");   // the worker sent to the middle tower on the minimap
		Assert.Equal("1", GameObject.Find("Tower2").GetComponent<Tower>().ownerId);
		Assert.Matches("Team2Score: 49\\d", held);
		string paid = Watch(9, "wait 0.25");
		Assert.Contains("text Content: +40", paid);
		Assert.True(Resource(paid.Substring(paid.LastIndexOf("scene"))) > Resource(start));
		UnitStatusControl tank = Give(12, "2", 0, 80).GetComponent<UnitStatusControl>();
		Game.Do("wait 13");   // the field searches the tower's surroundings every 10 s
		Assert.True(tank.currentHealth < tank.initialHealth);
	}

	[Fact]
	public void TakenCampGivesMercenariesAndABonus()
	{
		Game.Start();
		Game.Do("wait 7", "button Map105", "button Start1V1", "wait 6");
		for (int i = 0; i < 4; i++)
			Give(11, "1", -335 + 10 * i, -50);   // tanks before the guarded camp on the left
		string seen = Watch(22, "wait 1");
		Assert.Contains("text Content: +1000", seen);
		string after = Game.Do("show");
		Assert.Contains("ResourceText: 7000", after);
		Assert.Matches("NFUnit Rocekt Pickup.* player 1 ", after);
		// No player 7 unit is left with an x starting at -3.
		Assert.DoesNotMatch("NFUnit .* player 7 at \\(-3", after);
		Assert.Equal("1", GameObject.Find("Camp1").GetComponent<MercenaryCamp>().ownerId);
	}

	[Fact]
	public void MapIsDressedByThemeAndLitForTheNight()
	{
		Game.Start();
		PlayerPrefs.SetInt("DayNightCircleSetting", 2);   // night
		QualitySettings.SetQualityLevel(3);   // ultra quality: search lights sweep
		try
		{
			Game.Do("wait 7", "button Map105", "button Start1V1", "wait 2");
			GameObject[] doodads = EngineLoop.SceneObjects.Where(g => g && g.CompareTag("Doodad")).ToArray();
			foreach (MapNodeSet set in Object.FindObjectsOfType<MapNodeSet>())
				foreach (MapNode node in set.nodeList)
				{
					Vector3 at = new Vector3(node.transform.position.x, 0, node.transform.position.z);
					// Each node needs a doodad at its x and z on the ground; type 5 nodes take a
					// "small" doodad, the others one named after the set's theme.
					Assert.Contains(doodads, d => d.transform.position == at && d.name.StartsWith(node.type == 5 ? "small" : set.nodeTheme.ToString()));
				}
			Assert.True(Object.FindObjectOfType<EnvironmentTool>().isNight());
			Assert.Equal(2f, GameObject.Find("Sun").GetComponent<Light>().intensity);
			Assert.All(Object.FindObjectsOfType<FlashLight>(), f => Assert.True(f.light.enabled));
			RadarSystem radar = Object.FindObjectOfType<RadarSystem>();
			Assert.True(radar.enabled);
			Assert.Equal(4f, radar.Scale);   // an 800 wide map on the minimap
			Assert.Equal(new Vector3(0, Config.MINI_MAP_CAMERA_HEIGHT, 0), GameObject.Find("miniMapCamera").transform.position);
		}
		finally
		{
			// Game.Start leaves QualitySettings untouched, so the level is put back here even if
			// an assertion fails.
			QualitySettings.SetQualityLevel(0);
		}
	}

	[Fact]
	public void SpaceShuttleCountsDownLaunchesAndRevealsTheEnemyBase()
	{
		Game.Start();
		Game.Do("wait 7", "button Map105", "button Start1V1", "wait 6");
		Transform shuttle = Give(227, "1", -40, -320).Find("SpaceShuttle");   // the space centre, built
		string countdown = Game.Do("wait 0.5", "show");
		Assert.Contains("text timeWriter: 00:00:", countdown);
		Assert.Matches("NFBuilding Command Center.* player 2 .*hidden", countdown);
		Game.Do("wait 15");
		Assert.True(shuttle.position.y > 30);
		string after = Game.Do("wait 10", "show");
		// A destroyed Unity object compares as false.
		Assert.False(shuttle);
		// The enemy centre's line now ends at its closing parenthesis, with no hidden mark.
		Assert.Matches("NFBuilding Command Center.* player 2 .*\\)\\r?\\n", after);
	}

	// the tower's score moves 4 each half second toward the side with more units near it; at 100 it is taken, back at 0 it is lost
	[Fact]
	public void TowerScoreFollowsTheMajorityNearIt()
	{
		Game.Start();
		Game.Do("wait 7", "button Map105", "button Start1V1", "wait 6");
		Tower tower = GameObject.Find("Tower1").GetComponent<Tower>();
		Give(3, "1", -210, 0);
		Give(3, "1", -190, 0);
		Game.Do("wait 1");
		// Two player-1 units against none give two half-second steps of +4 each in one second: 0 +
		// 4 + 4 = 8.
		Assert.Equal(8, tower.score);
		Give(3, "2", -200, 10);
		Give(3, "2", -200, -10);
		Game.Do("wait 1");
		// Two against two is a tie, so the score stays at 8.
		Assert.Equal(8, tower.score);
		Give(3, "1", -200, 20);
		tower.score = 96;
		Game.Do("wait 1");
		// Three against two: 96 + 4 reaches 100 and the tower is taken.
		Assert.Equal(100, tower.score);
		Assert.Equal("1", tower.ownerId);
		Give(3, "2", -200, -20);
		Give(3, "2", -200, 30);
		tower.score = 4;
		Game.Do("wait 1");
		// Three against four: 4 drops to 0 and then to -4. The tower is lost at 0 and the score
		// keeps going below it.
		Assert.Equal(-4, tower.score);
		Assert.Equal("0", tower.ownerId);
	}
}
