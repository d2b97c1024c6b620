using System.Linq;
using UnityEngine;
using static Make;

// A challenge map's campaign: its two players set in the scene (the player and the computer), the TaskSet with
// its first task (take the control point north of the centre before the time runs out) and, in LastTaskList, the
// next one (hold the crossing beyond it); the events: the enemy's outpost set before the start, the player's armour
// sent to each point and the enemy's against the second, infantry garrisoned in the fire base, the depot standing
// on the map handed over; and the mission towers.
public static class Missions
{
	public static void Build(CampaignManager campaign, PlayerManager[] players)
	{
		campaign.isActived = true;
		for (int i = 0; i < 2; i++)
		{
			PlayerManager p = players[i];
			p.isActive = true;
			p.isPlayer = i == 0;
			p.playerName = "Player" + (i + 1);
			p.networkId = p.playerId;
			p.faction = i + 1;
			p.armySet = "1";
			p.difficulty = 1;
		}
		Transform set = Go("TaskSet", campaign.transform).transform;
		TaskManager tasks = Add<TaskManager>(set.gameObject);
		MissionTower point = Tower(campaign.transform, 1, new Vector3(0, 0, 100)), crossing = Tower(campaign.transform, 2, new Vector3(0, 0, 220));

		Task take = Mission(set, "TakeTheControlPoint", "Take the control point", 300, point, new Vector3(0, 0, 50),
			"Take the control point north of the centre before the time runs out.", "The control point is ours.",
			"在时间耗尽前占领中央以北的控制点。", "控制点已被我们占领。");
		take.preEvent = new[] { Assault(take.transform, "EnemyOutpost", "2", new[] { 223 }, new Vector3(150, 0, 380), null) };
		take.preEventTime = new[] { 0f };
		TaskEvent garrison = Go<TaskEvent>("Garrison", take.transform), handOver = Go<TaskEvent>("HandOver", take.transform);
		garrison.type = CampaignEventType.InfantryGarrisonToBuilding;
		garrison.playerId = handOver.playerId = "1";
		garrison.infantryGarrison_UnitTypes = new[] { 93, 93 };
		garrison.infantryGarrison_UnitTypes_SummonPoints = new[] { Go("SummonPoint1", garrison.transform, new Vector3(40, 0, -160)).transform, Go("SummonPoint2", garrison.transform, new Vector3(40, 0, -140)).transform };
		handOver.type = CampaignEventType.ChangeUnitPlayerId;
		handOver.changeUnitPlayerId_AddResource = 500;
		Add<Standing>(handOver.gameObject).place = () => handOver.changeUnitPlayerId_Units = new[] { GameTool.createBuildingForPlayer(223, "2", new Vector3(-250, 0, -170), Quaternion.identity, true),
			GameTool.createUnitForPlayer(12, "2", new Vector3(-230, 0, -150), Quaternion.identity) }.Select(t => t.GetComponent<UnitStatusControl>()).ToArray();
		take.startEvent = new[] { Assault(take.transform, "Reinforcements", "1", new[] { 11, 11 }, new Vector3(0, 0, 50), point.transform), garrison, handOver };
		take.startEventTime = new[] { 1f, 2f, 3f };

		Task hold = Mission(Go("LastTaskList", set).transform, "HoldTheCrossing", "Hold the crossing", 240, crossing, new Vector3(0, 0, 170),
			"Hold the crossing north of the control point before the enemy comes.", "The crossing is held. Mission accomplished.",
			"在敌军到来前守住控制点以北的渡口。", "渡口已守住。任务完成。");
		hold.startEvent = new[] { Assault(hold.transform, "Reinforcements", "1", new[] { 11, 11 }, new Vector3(0, 0, 170), crossing.transform),
			Assault(hold.transform, "EnemyAssault", "2", new[] { 12, 12 }, new Vector3(0, 0, 380), crossing.transform) };
		hold.startEventTime = new[] { 1f, 60f };
		take.nextTaskList = new[] { hold };
		tasks.availableTask = tasks.availableTaskVR = new[] { take };
	}

	// A task: take one tower within the time, its tips (English and Chinese), and where the camera starts.
	static Task Mission(Transform parent, string name, string title, float time, MissionTower tower, Vector3 camera, string startTip, string endTip, string startTipCN, string endTipCN)
	{
		Task task = Go<Task>(name, parent);
		task.title = title;
		task.startTip = startTip;
		task.endTip = endTip;
		task.startTipCN = startTipCN;
		task.endTipCN = endTipCN;
		task.taskTime = time;
		task.missionTowerList = new[] { tower };
		task.missionIconList = Arts<Sprite>(1);
		Go("FirstCameraPoint", task.transform, camera);
		return task;
	}

	// A point to capture (missionType 1: held once the player's units stand in range long enough with no enemy there).
	static MissionTower Tower(Transform parent, int id, Vector3 at)
	{
		MissionTower tower = Go<MissionTower>("MissionTower" + id, parent, at);
		tower.towerId = id;
		tower.missionType = 1;
		tower.searchRange = 60;
		tower.flag1Transform = Flag("Flag1", tower.transform);
		tower.flag2Transform = Flag("Flag2", tower.transform);
		Add<AudioSource>(tower.gameObject);
		return tower;
	}

	// Units of playerId summoned at from (side by side), then sent to the target point (if any).
	static TaskEvent Assault(Transform parent, string name, string playerId, int[] unitTypes, Vector3 from, Transform target)
	{
		TaskEvent e = Go<TaskEvent>(name, parent);
		e.type = CampaignEventType.ArmorAssaultToPoint;
		e.playerId = playerId;
		e.armorAssaultToPoint_UnitTypes = unitTypes;
		e.armorAssaultToPoint_SummonPoints = new Transform[unitTypes.Length];
		for (int i = 0; i < unitTypes.Length; i++)
			e.armorAssaultToPoint_SummonPoints[i] = Go("SummonPoint" + (i + 1), e.transform, from + new Vector3(12 * i - 18, 0, 0)).transform;
		e.armorAssaultToPoint_TargetPoint = target;
		e.count = 1;
		return e;
	}

	// A flag that waves while its point is held.
	public static Transform Flag(string name, Transform parent)
	{
		GameObject go = Go(name, parent, new Vector3(0, 10, 0));
		Add<MeshFilter>(go);
		Add<MeshRenderer>(go);
		Transform frames = Go("FlagFrames", go.transform).transform;
		for (int i = 0; i < 2; i++)
			Go<MeshFilter>("Frame" + i, frames);
		Add<Flag>(go).meshContainerFBX = frames;
		return go.transform;
	}
}

// The units a scene holds standing on the map, placed once the scene has woken (as Unity loads them).
public class Standing : MonoBehaviour
{
	public System.Action place;

	void Start()
	{
		place();
	}
}
