using UnityEngine;
using static Make;

// A challenge map's campaign: its two players set in the scene (the player and the computer), the TaskSet with
// one task (take the control point north of the centre before the time runs out), the events that send the
// player's armour to it and the enemy's against it, and the mission tower.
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
		Go("LastTaskList", set);

		MissionTower tower = Go<MissionTower>("MissionTower1", campaign.transform, new Vector3(0, 0, 100));
		tower.towerId = 1;
		tower.missionType = 1;
		tower.searchRange = 60;
		tower.flag1Transform = Flag("Flag1", tower.transform);
		tower.flag2Transform = Flag("Flag2", tower.transform);
		Add<AudioSource>(tower.gameObject);

		Task task = Go<Task>("TakeTheControlPoint", set);
		task.title = "Take the control point";
		task.startTip = "Take the control point north of the centre before the time runs out.";
		task.endTip = "The control point is ours.";
		task.startTipCN = "在时间耗尽前占领中央以北的控制点。";
		task.endTipCN = "控制点已被我们占领。";
		task.taskTime = 300;
		task.missionTowerList = new[] { tower };
		task.missionIconList = Arts<Sprite>(1);
		Go("FirstCameraPoint", task.transform, new Vector3(0, 0, -250));
		task.startEvent = new[] { Assault(task.transform, "Reinforcements", "1", new[] { 11, 11, 93, 93 }, new Vector3(0, 0, -250), tower.transform),
			Assault(task.transform, "EnemyAssault", "2", new[] { 12, 12 }, new Vector3(0, 0, 250), tower.transform) };
		task.startEventTime = new[] { 1f, 60f };
		tasks.availableTask = tasks.availableTaskVR = new[] { task };
	}

	// Units of playerId summoned at from (side by side), then sent to the target point.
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
