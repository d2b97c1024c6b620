using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// job 18: a challenge mission from the start page: tips, objectives, timer, scripted events, towers, both ends
public class CampaignTests
{
	[Fact]
	public void ChallengeMissionRunsItsEventsAndEndsAccomplishedWithItsRecord()
	{
		Game.Start();
		string start = Game.Do("wait 7", "button Map301", "button StartChallenge", "wait 6", "show");
		Assert.Contains("scene Sand Storm", start);
		Assert.Contains("Tip: Take the control point north of the centre", start);
		Assert.Contains("MissionDescription1: Capture this point.", start);
		// a countdown six seconds in: 04:50 to 04:59
		Assert.Contains("MissionTimeBoard: 04:5", start);
		Assert.Matches("NFUnit Leopard 3.* player 1 ", start);   // the armour sent to the point
		Assert.Contains("NFFirebase Firebase(Clone) player 1 at (60, 0, -150)", start);   // the infantry garrisoned in it
		Assert.Contains("NFBuilding Barracks(Clone) player 1 at (-250, 0, -170)", start);   // the depot handed over
		Assert.Contains("ResourceText: 500", start);
		string end = Game.Do("wait 40", "show");
		Assert.Contains("endGameText: Mission Accomplished", end);
		string page = Game.Do("button EndGamePanel_NormalMainMenu", "wait 1", "button Map301", "show");
		Assert.Contains("scene StartPage01", page);
		// the best record is taken from the mission's end, somewhere in 03:00 to 03:59
		Assert.Matches("text BestRecordTimer: 03:[0-5]", page);
	}

	// the point is not taken with nobody on it: the armour sent away from it leaves it open
	[Fact]
	public void PointStaysOpenWithNobodyOnIt()
	{
		Game.Start();
		// the drag selects the armour by the point and the right click sends it far off
		string away = Game.Do("wait 7", "button Map301", "button StartChallenge", "wait 6", "drag 800 650 1000 800", "click right 200 300", "wait 30", "show");
		Assert.Contains("MissionDescription1: Enemies left: 0", away);
		MissionTower point = GameObject.Find("MissionTower1").GetComponent<MissionTower>();
		int score = point.score;
		Game.Do("wait 10");
		// the score read 30 s in stays the same 10 s later
		Assert.Equal(score, point.score);   // what they scored going by stays, and grows no more
	}

	// in the VR build the grip brings the view over the mission's point, wherever the touchpad has carried it
	[Fact]
	public void VrGripGoesToTheMissionPoint()
	{
		Game.Start("runVR");
		string moved = Game.Do("wait 7", "button Map301", "button StartChallenge", "wait 6", "mouse 1500 900", "vr touchpad", "wait 1", "show");
		// the touchpad has moved the view, so the fire base is no longer at that screen point
		Assert.DoesNotContain("Firebase(Clone) player 0 at (60, 0, 150) screen (1803, 921)", moved);
		Assert.Contains("Firebase(Clone) player 0 at (60, 0, 150) screen (1803, 921)", Game.Do("vr grip", "wait 1", "show"));   // seen from 18.5 short of (0, 0, 100)
	}

	// the point is not taken while an enemy stands there, then it is; the next task follows with its own tip and
	// time; when that runs out the mission fails
	[Fact]
	public void TowerHeldThenNextTaskThenTimeRunsOut()
	{
		Game.Start();
		// the mission scene is loaded straight, without the start page
		SceneManager.LoadScene("Sand Storm");
		Game.Do("wait 1");
		UnitStatusControl enemy = GameTool.createUnitForPlayer(1, "2", new Vector3(0, 0, 100), Quaternion.identity).GetComponent<UnitStatusControl>();
		// the enemy cannot be killed, so the point stays contested until it is removed
		enemy.canBeDamaged = false;
		string held = Game.Do("wait 10", "show");
		Assert.Contains("MissionDescription1: Enemies left: 1", held);
		Assert.Equal(0, GameObject.Find("MissionTower1").GetComponent<MissionTower>().score);
		Object.Destroy(enemy.gameObject);
		string taken = Game.Do("wait 15", "show");
		Assert.Contains("MissionDescription1: Mission Completed", taken);
		Assert.Contains("Tip: The control point", taken);
		// two seconds for the next task, so it runs out within the waits below
		GameObject.Find("HoldTheCrossing").GetComponent<Task>().taskTime = 2;
		string next = Game.Do("wait 6", "show");
		Assert.Contains("Tip: Hold the crossing", next);
		Assert.Contains("MissionDescription1: Capture this point.", next);
		string failed = Game.Do("wait 7", "show");
		Assert.Contains("endGameText: Mission Failed", failed);
		Assert.Contains("currentScoreTimer: 00:00:00", failed);
	}
}
