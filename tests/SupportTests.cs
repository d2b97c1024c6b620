using UnityEngine;
using Xunit;

// jobs 13-15: air support from the support buttons, experience and talents, the computer opponent
public class SupportTests
{
	static string Skirmish(params string[] setup)
	{
		Game.Start();
		Game.Do("wait 7", "button Map105");
		Game.Do(setup);
		// Only three seconds after the start, the tests that use it wait further themselves.
		return Game.Do("button Start1V1", "wait 3", "show");
	}

	static UnitStatusControl Unit(int type, string playerId, float x, float z)
	{
		return GameTool.createUnitForPlayer(type, playerId, new Vector3(x, 0, z), Quaternion.identity).GetComponent<UnitStatusControl>();
	}

	static string ClickOn(Component c)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(c.transform.position);
		// Truncated to whole pixels for the click command.
		return "click left " + (int)s.x + " " + (int)s.y;
	}

	// job 13: at level 6 the third support button holds Quake; clicked, then the enemy tank clicked, the JDAM comes
	// over the tank and its bombs hit it
	[Fact]
	public void SupportButtonCallsAStrikeWhereClicked()
	{
		Skirmish();
		GameTool.getPlayerSet().getPlayerManager("1").addExpByDestroyEnemy(1500);   // what kills give: levels 2 to 6
		UnitStatusControl tank = Unit(13, "2", -20, -250);
		string shown = Game.Do("wait 0.5", "button SupportButton3", ClickOn(tank), "wait 1", "show");
		Assert.Contains("text levelText: Lv.6", shown);
		// The JDAM is over the tank's x and z, 31.5 m up.
		Assert.Contains("NFUnit JDAM(Clone) player 1 at (-20, 31.5, -250)", shown);
		// Hit for at least 300 but not destroyed.
		Assert.InRange(tank.currentHealth, 1, tank.initialHealth - 300);
	}

	// job 14: enemies destroyed near the player's worker raise its level and pick the next talent, Field Promotion, on
	// the first support button; cast on the player's tank it makes a veteran of it, and Elite Force, the talent held
	// from the start, refunds the tank's price
	[Fact]
	public void KillsRaiseTheLevelAndTalentsBuffTheUnits()
	{
		Assert.Contains("text levelText: Lv.1", Skirmish());
		// Seven tanks at x = 30, 33 … 48: none is more than 10 m from the blast centre at x = 40,
		// within its radius of 20.
		for (int i = 0; i < 7; i++)
			Unit(13, "2", 30 + 3 * i, -260);
		Game.Do("wait 0.5");
		// 7 × 16 = 112 experience. After the level-up, this shows as 12/200.
		GameTool.getToolManager().Damage(new Vector3(40, 0, -260), 20, 1, 100000, null);   // 7 x 16 experience
		Assert.Contains("text expText: 12/200", Game.Do("wait 0.5", "show"));
		UnitStatusControl tank = Unit(11, "1", 0, -250);
		string shown = Game.Do("wait 0.5", "button SupportButton1", ClickOn(tank), "wait 0.5", "show");
		Assert.Contains("text levelText: Lv.2", shown);
		// Level 1 is the veteran level.
		Assert.Equal(1, tank.currentLevel);
		// The refund is the whole price on top of the starting 6000.
		Assert.Contains("text ResourceText: " + (6000 + UnitData.ud.getUnitData(11).price), shown);
	}

	// a talent buff applied to units: holding a tower gives a faction 2 player Elite Infantry, so its infantry there
	// and those that come after start as veterans; its tank (Elite Armor wants three towers) and the enemy's do not
	[Fact]
	public void HoldingATowerBuffsThePlayersInfantry()
	{
		// Player 1 is stepped to the second faction.
		Skirmish("button Player1Faction1V1Next");
		UnitStatusControl rifleman = Unit(93, "1", -200, -10), tank = Unit(11, "1", -190, -10);
		// Fifteen seconds near the tower captures one of three.
		Assert.Contains("text capturedPointText: 1/3", Game.Do("wait 15", "show"));
		UnitStatusControl later = Unit(93, "1", 0, -250), enemy = Unit(93, "2", 0, 250);
		Game.Do("wait 0.5");
		// In order: the rifleman at the tower, the tank, the rifleman made after the capture, and
		// the enemy's rifleman.
		Assert.Equal(new[] { 1, 0, 1, 0 }, new[] { rifleman.currentLevel, tank.currentLevel, later.currentLevel, enemy.currentLevel });
	}

	// an air strike reaching its target, called by the computer: at level 6 it calls Quake on an enemy tank near its
	// front (its base while its army is at home), and the JDAM's bombs hit the tank
	[Fact]
	public void ComputerCallsQuakeOnEnemiesAtItsFront()
	{
		Skirmish("button Player2Faction1V1Previous");
		GameTool.getPlayerSet().getPlayerManager("2").addExpByDestroyEnemy(1500);
		// The tank stands at the computer's base, at z = 260, where its army waits at the start.
		UnitStatusControl tank = Unit(13, "1", 0, 260);
		Assert.Contains("NFUnit JDAM(Clone) player 2 at (0, 31.5, 260)", Game.Do("wait 4", "show"));
		Assert.InRange(tank.currentHealth, 1, tank.initialHealth - 300);
	}

	// job 15: the computer's first build task, its resource centre, completes, and the next raises its barracks at one
	// of its base's build points
	[Fact]
	public void ComputerBuildsItsBase()
	{
		Skirmish();
		string shown = Game.Do("wait 20", "show");
		Assert.Matches(@"NFBuilding Resource Center\(Clone\) player 2 ", shown);
		Assert.Matches(@"NFBuilding Barracks\(Clone\) player 2 ", shown);
	}
}
