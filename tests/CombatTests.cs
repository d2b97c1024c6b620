using System.Linq;
using UnityEngine;
using Xunit;

// jobs 7 and 16: units in range find an enemy and fire the weapons of their kind, the dead explode, give experience and
// free population; infantry garrison a fire base that then fights, its relay point is set, and a weapon bought for it
// is flown in; a defence tower a worker builds fires once it stands; and the rules these rest on: damage by armour
// type, target search range, a turret's ballistic rocket
public class CombatTests
{
	static ToolManager Skirmish()
	{
		Game.Start();
		Game.Do("wait 7", "button Map105", "button Start1V1", "wait 6");
		return GameTool.getToolManager();
	}

	// a unit of that kind for the player at (x, z), facing the other side, as a factory or the testing build puts one
	static UnitStatusControl Place(int type, string player, float x, float z)
	{
		// player 1 faces +z, any other player is turned round to face -z
		return GameTool.createUnitForPlayer(type, player, new Vector3(x, 1.5f, z), Quaternion.Euler(0, player == "1" ? 0 : 180, 0)).GetComponent<UnitStatusControl>();
	}

	[Fact]
	public void UnitsInRangeFireTheirWeaponsAndTheDeadExplode()
	{
		Skirmish();
		PlayerManager enemy = GameTool.getPlayerSet().getPlayerManager("2");
		// a tank's cannon against a rocket pickup's homing rockets; apart, a howitzer's gun tubes, a gunship's rockets,
		// an infantry missile against tanks, and a laser against a tank it stalls
		UnitStatusControl tank = Place(11, "1", 0, -100), pickup = Place(21, "2", 0, -60);
		int[] attackers = { 16, 61, 94, 13 }, targetTypes = { 11, 12, 12, 11 };
		Vector2[] at = { new Vector2(-150, -100), new Vector2(150, -100), new Vector2(-150, 100), new Vector2(150, 100) };
		// each attacker gets its target straight ahead: 90 further on for the first pair, 35 for
		// the others
		UnitStatusControl[] targets = at.Select((p, i) => { Place(attackers[i], "1", p.x, p.y); return Place(targetTypes[i], "2", p.x, p.y + (i == 0 ? 90 : 35)); }).ToArray();
		int pop = enemy.getCurrentPop();
		Assert.Contains("NFUnit Rocekt Pickup(Clone) player 2 at (0, 1.5, -60)", Game.Do("show"));

		string after = Game.Do("wait 9", "show");
		Assert.DoesNotContain("Rocekt Pickup(Clone) player 2 at (0, 1.5, -60)", after);   // blown up
		Assert.Contains(EngineLoop.SceneObjects, o => o.name == "UnitExplosion(Clone)");
		// experience from the pickup's death
		Assert.Contains("text expText: 6/100", after);   // its experience
		// the pickup's death frees 2 of player 2's population
		Assert.Equal(pop - 2, enemy.getCurrentPop());
		Assert.True(tank.currentHealth < tank.initialHealth);
		Assert.All(targets.Take(3), t => Assert.True(t.currentHealth < t.initialHealth, t.name));
		// the laser's target is stalled, not checked for damage
		Assert.True(targets[3].GetComponent<VehicleDriver>().isInterupted());
	}

	[Fact]
	public void AGarrisonedFireBaseFightsAndItsWeaponIsFlownIn()
	{
		Skirmish();
		// the fire base on player 1's half of the map
		Firebase firebase = GameObject.FindGameObjectsWithTag("NFFirebase").Select(g => g.GetComponent<Firebase>()).First(f => f.transform.position.z < 0);
		UnitStatusControl marksman = Place(91, "1", 60, -138);
		marksman.GetComponent<Infantry>().garrison(firebase.transform);   // the right-click on the fire base (GroupControl)
		Assert.Contains("NFFirebase Firebase(Clone) player 0 at (60, 0, -150)", Game.Do("show"));
		// owner 0 turns to player 1 once the marksman is inside
		Assert.Contains("NFFirebase Firebase(Clone) player 1 at (60, 0, -150)", Game.Do("wait 3", "show"));

		// the right-click with the fire base selected (mainCamera): the garrison mans that side
		Vector3 relay = new Vector3(30, 0, -180);
		float before = Vector3.Distance(marksman.transform.position, relay);
		firebase.GetComponent<FireBaseCommander>().setRelayPoint(relay);
		Game.Do("wait 1");
		// at least 3 closer to the relay point after one second
		Assert.True(Vector3.Distance(marksman.transform.position, relay) < before - 3);

		UnitStatusControl enemy = Place(93, "2", 60, -100);
		Game.Do("wait 5");
		Assert.True(enemy.currentHealth < enemy.initialHealth);

		// selected, its first weapon bought once however often pressed; a helicopter flies it in and it fights
		string bought = Game.Do(ClickOn(firebase), "button AbilityButton1", "wait 0.5", "button AbilityButton1", "wait 0.5", "show");
		// pressed twice, paid once: 6000 - 300
		Assert.Contains("text ResourceText: 5700", bought);
		// the helicopter first shows at z -4xx and is at -3xx four seconds on
		Assert.Matches(@"NFUnit UH-60\(Clone\) player 1 at \(60, [\d.]+, -4\d\d", bought);
		Assert.Matches(@"NFUnit UH-60\(Clone\) player 1 at \(60, [\d.]+, -3\d\d", Game.Do("wait 4", "show"));   // on its way, the weapon hanging
		Assert.True(firebase.currentCarrier.GetComponent<Carrier>().cargo[0].activeSelf);
		Assert.True(FlownInWeaponFires(firebase, new Vector3(60, 1.5f, -100)));
	}

	// a fire base of the player's own fights with the weapon flown in and nobody inside; with too little money none comes
	[Fact]
	public void AFireBasesFlownInWeaponFightsWithNobodyInside()
	{
		Skirmish();
		Firebase firebase = GameTool.createBuildingForPlayer(207, "1", new Vector3(60, 0, -200), Quaternion.identity, true).GetComponent<Firebase>();
		PlayerManager player = GameTool.getPlayerSet().getPlayerManager("1");
		player.spendResource(5800);
		// 6000 - 5800 leaves 200, too little for the weapon
		Assert.Contains("text ResourceText: 200", Game.Do("wait 1", ClickOn(firebase), "button AbilityButton2", "wait 0.5", "show"));
		Assert.Null(firebase.currentCarrier);
		player.refund(5800);
		// with the 5800 back, 6000 - 400 for the second weapon
		Assert.Contains("text ResourceText: 5600", Game.Do("button AbilityButton2", "wait 0.5", "show"));
		Assert.True(FlownInWeaponFires(firebase, new Vector3(60, 1.5f, -150)));
	}

	// a cannon base the worker puts up fires at the enemy in its range once it is built, not before
	[Fact]
	public void AWorkerBuiltCannonBaseFiresOnceItIsBuilt()
	{
		Skirmish();
		GameTool.createBuildingForPlayer(205, "1", new Vector3(60, 0, -300), Quaternion.identity, true);   // the radar center it needs
		UnitStatusControl enemy = Place(2, "2", 25, -215);   // an unarmed worker before it
		Game.Do("wait 1", "click left 1116 669", "button AbilityButton9", "mouse 1200 800", "wait 0.2", "click left 1200 800", "wait 12");
		// twelve seconds in the tower is still going up and has not fired
		Assert.Equal(enemy.initialHealth, enemy.currentHealth);
		Game.Do("wait 18");
		Assert.True(Object.FindObjectsOfType<Building>().Single(b => b.buildType == 229).buildCompleted);
		Assert.True(enemy.currentHealth < enemy.initialHealth);
	}

	static string ClickOn(Component c)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(c.transform.position);
		// screen coordinates truncated to whole pixels
		return "click left " + (int)s.x + " " + (int)s.y;
	}

	// once the carrier has set it down, the fire base's new weapon launches its rockets at an enemy put in its range
	static bool FlownInWeaponFires(Firebase firebase, Vector3 enemyAt)
	{
		// up to 30 one-second waits for the carrier to set the weapon down
		for (int i = 0; i < 30 && !firebase.weaponInstalled; i++)
			Game.Do("wait 1");
		Assert.True(firebase.weaponInstalled);
		Place(13, "2", enemyAt.x, enemyAt.z);
		// up to 40 × 0.25 = 10 s for a launch
		for (int i = 0; i < 40; i++)
			if (Object.FindObjectsOfType<Rocket>().Any(r => r.transform.parent == null && r.playerId == "1" && Vector3.Distance(r.transform.position, firebase.currentWeapon.position) < 15))
				return true;
			else
				Game.Do("wait 0.25");
		return false;
	}

	// damage type 1 normal, 2 anti armour, 3 explosion, 4 (siege) against armour 1 light, 2 heavy, 3 building, 4 infantry;
	// a blast hits the units inside it by that table; a building loses its parts as its HP falls
	[Fact]
	public void DamageFollowsTheArmourTypes()
	{
		ToolManager tm = Skirmish();
		// rows are armour 1 to 4, columns damage type 1 to 4; e.g. armour 4 takes 40 from type 2
		int[,] percent = { { 100, 120, 100, 40 }, { 60, 100, 60, 20 }, { 50, 100, 130, 20 }, { 100, 40, 120, 100 } };
		for (int armour = 1; armour <= 4; armour++)
			for (int type = 1; type <= 4; type++)
				Assert.Equal(percent[armour - 1, type - 1], tm.CountDamage(type, 100, armour));
		// a damage type outside 1 to 4 deals nothing
		Assert.Equal(0, tm.CountDamage(5, 100, 1));

		UnitStatusControl tank = Place(11, "2", 0, 0), rifleman = Place(93, "2", 0, 8), away = Place(93, "2", 0, 30);
		Game.Do("wait 0.1");
		// tank and rifleman are each about 4 from the blast centre, the third unit about 26
		tm.Damage(new Vector3(0, 1, 4), 6, 2, 100, null);
		// heavy armour takes type 2 at 100%
		Assert.Equal(1300 - 100, tank.currentHealth);
		// infantry armour takes type 2 at 40%
		Assert.Equal(500 - 40, rifleman.currentHealth);
		Assert.Equal(500, away.currentHealth);

		Building centre = GameObject.FindGameObjectsWithTag("NFBuilding").Select(g => g.GetComponent<Building>()).First(b => b.name.StartsWith("Command") && b.transform.position.z > 0);
		centre.GetComponent<UnitStatusControl>().takeDamage(3, 800, null);   // 3000 - 1040: under three quarters
		Assert.Equal(1960, centre.GetComponent<UnitStatusControl>().currentHealth);
		// part group 1 is detached from the building below three quarters HP, part group 2 still
		// hangs on it
		Assert.Null(centre.partGroup01[0].parent);
		Assert.Equal(centre.transform, centre.partGroup02[0].parent);
	}

	// the nearest enemy inside the range is found, not one outside it, nor an ally, nor an air unit by the ground search;
	// an idle unit takes an enemy as its target once one is inside its guard range
	[Fact]
	public void UnitsFindTheNearestEnemyInsideTheirRange()
	{
		ToolManager tm = Skirmish();
		UnitStatusControl tank = Place(11, "1", 0, 0), heli = Place(61, "2", -40, -40);
		Place(12, "1", 0, 20);
		Place(12, "2", 0, 90);
		Game.Do("wait 2");
		// the enemy tank at (0, 90) is 90 away, outside 80; the helicopter, 56.6 away, is air and
		// not found by the ground search
		Assert.Null(tm.detectNearestGroundEnemyBeaconForCommander(Vector3.zero, 80, "1"));
		Assert.Equal(heli.transform, tm.detectNearestAirEnemyBeaconForCommander(Vector3.zero, 80, "1").root);
		Assert.Equal(0, tank.GetComponent<Commander>().getStatus());

		UnitStatusControl near = Place(93, "2", 20, 60);
		Place(93, "2", 0, 70);
		Game.Do("wait 1.5");
		// (20, 60) is 63.2 away, nearer than (0, 70) at 70
		Assert.Equal(near.transform, tm.detectNearestGroundEnemyBeaconForCommander(Vector3.zero, 80, "1").root);
		Assert.Equal(near.transform, tank.GetComponent<Commander>().getCurrentAttackTarget().root);
	}

	// a rocket turret set to Ballistic launches rockets that fly Rocket's Balistic path (one value): up, then
	// down onto the target
	[Fact]
	public void ATurretsRocketFliesTheBallisticPath()
	{
		Skirmish();
		Place(17, "1", 0, 0);
		UnitStatusControl target = Place(12, "2", 0, 95);
		Rocket rocket = null;
		Vector3 launch = Vector3.zero, last = Vector3.zero;
		float top = 0;
		// up to 300 × 0.05 = 15 s, ending once the tracked rocket has a parent again
		for (int i = 0; i < 300 && (rocket == null || rocket.transform.parent == null); i++)
		{
			Game.Do("wait 0.05");
			// the assignment sits in the condition; a Unity Object tests false when null
			if (rocket == null && (rocket = Object.FindObjectsOfType<Rocket>().FirstOrDefault(r => r.transform.parent == null && r.playerId == "1")))
				launch = rocket.transform.position;
			if (rocket && rocket.transform.parent == null)
				top = Mathf.Max(top, (last = rocket.transform.position).y);
		}
		Assert.NotNull(rocket);
		Assert.Equal(RocketGuidanceTypes.Ballistic, rocket.GuidanceType);
		// Ballistic and Balistic are both asserted, so both names hold the rocket's one guidance
		// value
		Assert.Equal(RocketGuidanceTypes.Balistic, rocket.GuidanceType);
		// rose more than 2 above the launch, came down more than 2 from its peak, and reached past
		// z 85 toward the target at 95
		Assert.True(top > launch.y + 2 && last.y < top - 2 && last.z > 85, "from " + launch + " up to " + top + " down at " + last);
		Assert.True(target.currentHealth < target.initialHealth);
	}
}
