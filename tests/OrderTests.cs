using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// jobs 4, 5 and 6 in the testing build (a worker, two tanks, two riflemen, an APC and a helicopter at each base):
// the camera, selecting, orders; and the rule the orders rest on: the formation points
public class OrderTests
{
	// world x, y, z and screen x, y of the first such unit (or building) of the player in a `show`
	static float[] At(string show, string name, int player = 1)
	{
		// Groups 1 to 3 are world x, y, z, and groups 4 and 5 are screen x, y.
		Match m = Regex.Match(show, Regex.Escape(name) + @"\(Clone\) player " + player + @" at \(([-\d.]+), ([-\d.]+), ([-\d.]+)\) screen \(([-\d.]+), ([-\d.]+)\)");
		Assert.True(m.Success, name + " not shown");
		// Parsed with the invariant culture, since `show` prints '.' decimals.
		return Enumerable.Range(1, 5).Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
	}

	/// <summary>
	/// Only elements 3 and 4, the screen point, are used. The invariant culture keeps '.' decimals
	/// in the command.
	/// </summary>
	static string Click(string button, float[] at) => string.Format(CultureInfo.InvariantCulture, "click {0} {1} {2}", button, at[3], at[4]);

	static int Selected => NFSelectManager.temp.objects.Count;

	static string Start()
	{
		Game.Start("isTesting");
		return Game.Do("wait 7", "show");
	}

	[Fact]
	public void CameraScrollsZoomsGoesHomeAndToTheMiniMapsPoint()
	{
		float[] home = At(Start(), "Command Center");
		// A second with the mouse on the right edge scrolls the view. Moving back to the centre
		// stops the scroll.
		float[] scrolled = At(Game.Do("mouse 1919 540", "wait 1", "mouse 960 540", "show"), "Command Center");
		Assert.True(scrolled[3] < home[3] - 500);   // the screen's edge pushes the view that way
		float[] zoomed = At(Game.Do("scroll 1", "scroll 1", "show"), "Command Center");
		// Zooming in pushes the building more than 50 pixels further from the screen centre.
		Assert.True(Vector2.Distance(new Vector2(zoomed[3], zoomed[4]), new Vector2(960, 540)) > Vector2.Distance(new Vector2(scrolled[3], scrolled[4]), new Vector2(960, 540)) + 50);
		// Only the screen position is compared, so H must restore both the scroll and the zoom.
		Assert.Equal(home.Skip(3), At(Game.Do("key H", "show"), "Command Center").Skip(3));   // back over the base, as seen at the start
		// the minimap (200 pixels for the 800 m map, bottom left): the view centres on the camp's rifleman at (-310, 10)
		Assert.Equal(960, At(Game.Do("click left 22.5 102.5", "show"), "Rifleman", 7)[3], 0);
	}

	[Fact]
	public void ClickShiftDoubleClickBoxGroupAndDeselect()
	{
		string start = Start();
		float[] tank = At(start, "Leopard 3"), rifleman = At(start, "Rifleman"), worker = At(start, "Construction Vehicle");
		string detail = Game.Do(Click("left", tank), "show");
		foreach (string text in new[] { "unitName: Leopard 3", "armorType: Heavy", "weapon1Name: Leopard 3 Cannon", "weapon1Damage: 63", "BarText: 1300/1300" })
			Assert.Contains(text, detail);
		// A tank has no ability buttons, so the first one is parked at HIDE_POS.
		Assert.Equal(Config.HIDE_POS, GameObject.Find("AbilityButton1").transform.localPosition);
		// The 1.1-second waits keep separate clicks from being read as a double click, as they are
		// just below.
		Assert.Contains("unitName: Construction Vehicle", Game.Do("wait 1.1", Click("left", worker), "show"));
		Assert.NotEqual(Config.HIDE_POS, GameObject.Find("AbilityButton1").transform.localPosition);   // its buildings

		// Shift-click adds the tank to the worker. With two selected, the panel shows icons, not
		// one unit's details.
		Assert.DoesNotContain("unitName", Game.Do("wait 1.1", "hold LeftShift", Click("left", tank), "release LeftShift", "show"));   // two: their icons
		Assert.Equal(2, Selected);
		Game.Do("wait 1.1", Click("left", rifleman), Click("left", rifleman));   // a double click: both riflemen
		Assert.True(NFSelectManager.temp.objects.All(o => o.name == "Rifleman(Clone)") && Selected == 2);

		// The box is drawn from screen (1150, 600) to (1900, 1000).
		Game.Do("drag 1150 600 1900 1000");   // tanks, riflemen, APC, helicopter; not the worker
		Assert.Equal(6, Selected);
		// Ctrl+1 stores the six as group 1, which Alpha1 recalls after the ground click clears the
		// selection.
		Assert.Contains("GroupText: 1", Game.Do("hold LeftControl", "key Alpha1", "release LeftControl", "show"));
		Assert.DoesNotContain("GroupText", Game.Do("click left 960 850", "show"));   // the ground: none
		Assert.Equal(0, Selected);
		Game.Do("key Alpha1");
		Assert.Equal(6, Selected);
	}

	[Fact]
	public void MoveStopReverseAttackGetInAndOut()
	{
		Start();
		// all but the worker: the vehicles in a row across the way, the riflemen and the helicopter their own
		string moved = Game.Do("drag 1150 600 1900 1000", "click right 960 900", "wait 8", "show");
		float[] tank = At(moved, "Leopard 3"), thor = At(moved, "Thor");
		// All of them end past z = -245 (the riflemen past -255), ahead of where they started.
		Assert.True(tank[2] > -245 && thor[2] > -245 && At(moved, "AH-64")[2] > -245 && At(moved, "Rifleman")[2] > -255);
		// Neighbours in a vehicle row stand 3.2² = 10.24 m apart. 9 to 11.5 m leaves room for
		// where they stopped.
		Assert.InRange(Vector3.Distance(new Vector3(tank[0], 0, tank[2]), new Vector3(thor[0], 0, thor[2])), 9, 11.5f);

		string stopped = Game.Do("click right 960 1000", "wait 2", "key S", "wait 1", "show"), later = Game.Do("wait 1", "show");
		// S must hold every unit: each moves less than 0.3 m (x plus z) in the next second.
		foreach (string unit in new[] { "Leopard 3", "Thor", "Rifleman", "Loki", "AH-64" })
			Assert.True(Mathf.Abs(At(stopped, unit)[0] - At(later, unit)[0]) + Mathf.Abs(At(stopped, unit)[2] - At(later, unit)[2]) < 0.3f, unit);
		float[] back = At(Game.Do("button OrderButton2", "wait 3", "show"), "Leopard 3");   // reverse, from the order panel
		Assert.True(back[2] < At(stopped, "Leopard 3")[2] - 5);

		// C: the riflemen walk into the APC and ride in it, hidden; X (here the detail panel's button) lets them out
		float[] rifleman = At(Game.Do("show"), "Rifleman");
		// The double click selects both riflemen, and C sends them into the APC.
		string inside = Game.Do(Click("left", rifleman), Click("left", rifleman), "key C", "wait 8", "show");
		Assert.Equal(2, Regex.Matches(inside, @"Rifleman\(Clone\) player 1 .* hidden").Count);
		string outside = Game.Do(Click("left", At(inside, "Loki")), "button GetOutButton", "wait 1", "show");
		Assert.Equal(2, Regex.Matches(outside, @"Rifleman\(Clone\) player 1 ").Count);
		Assert.DoesNotMatch(@"Rifleman\(Clone\) player 1 .* hidden", outside);

		// a right-click on a revealed enemy: a camp tank, seen through the minimap
		Game.Do(Click("left", At(Game.Do("show"), "Leopard 3")), "click left 22.5 102.5");
		string attack = Game.Do(Click("right", At(Game.Do("show"), "T-72", 7)), "show");
		Assert.Contains("sound mainCameraUnitVoice: Attack", attack);
		// The tank heads for the T-72, more than 5 m to the west within three seconds.
		Assert.True(At(Game.Do("wait 3", "show"), "Leopard 3")[0] < At(attack, "Leopard 3")[0] - 5);
	}

	// a jet trained at the airfield takes off for the ground right-clicked and circles over it
	[Fact]
	public void TrainedJetFliesToTheRightClickedGround()
	{
		Game.Start();
		Game.Do("wait 7", "button Map105", "button Start1V1", "wait 6");
		// The building is placed at (-40, 0, -250), and its screen point is what gets clicked.
		Transform field = GameTool.createBuildingForPlayer(226, "1", new Vector3(-40, 0, -250), Quaternion.identity, true);
		Vector3 s = Camera.main.WorldToScreenPoint(field.position);
		// Click reads only elements 3 and 4, so the world part is filled with zeros.
		float[] parked = At(Game.Do("wait 1", Click("left", new[] { 0, 0, 0, s.x, s.y }), "button AbilityButton2", "wait 20", "show"), "Tyr");
		// An 80-pixel box around the parked jet selects it alone.
		string flown = Game.Do(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", parked[3] - 40, parked[4] - 40, parked[3] + 40, parked[4] + 40), "click right 960 800", "wait 10", "show");
		float[] jet = At(flown, "Tyr");
		// More than 20 m up: still flying, not landed.
		Assert.True(jet[1] > 20);
		Assert.InRange(Vector2.Distance(new Vector2(jet[0], jet[2]), new Vector2(0, -251.4f)), 0, 20);   // the ground under the click
	}

	// rows of six across the way to the point, FORMATION distances squared apart (vehicles and helicopters 3.2² m,
	// infantry 1 m), the first row on the point and the next behind it
	[Fact]
	public void FormationPointsAreRowsOfSixAcrossTheWay()
	{
		Start();
		List<GameObject> units = GameObject.FindGameObjectsWithTag("NFUnit").Where(u => u.GetComponent<UnitStatusControl>().playerId != "7").ToList();
		Vector3 point = new Vector3(100, 0, 30);
		System.Func<System.Func<GameObject, bool>, List<GameObject>> kind = f => units.Where(f).ToList();
		// Per kind: the units, the spacing (3.2² or 1 m), and the row sizes. Eight vehicles give
		// rows of 6 and 2, four riflemen one row of 4, two helicopters one row of 2.
		var groups = new[] { (kind(u => u.GetComponent<VehicleCommander>()), 10.24f, new[] { 6, 2 }), (kind(u => u.GetComponent<InfantryCommander>()), 1f, new[] { 4 }),
			(kind(u => u.GetComponent<HelicopterCommander>()), 10.24f, new[] { 2 }) };
		// Centres are taken before the move, since each group's way runs from its centre to the
		// point.
		var centres = groups.Select(g => g.Item1.Aggregate(Vector3.zero, (s, u) => s + u.transform.position) / g.Item1.Count).ToArray();
		GroupControl.gc.FormationMove(units, point, false);
		for (int k = 0; k < groups.Length; k++)
		{
			// across is the way turned 90° about the vertical axis.
			Vector3 way = point - new Vector3(centres[k].x, 0, centres[k].z), ahead = way.normalized, across = (Quaternion.Euler(0, 90, 0) * way).normalized;
			// row counts spacings behind the point, and col counts spacings to the side.
			var at = groups[k].Item1.Select(u => u.GetComponent<Commander>().getCurrentMovePoint() - point).Select(d => (row: -Vector3.Dot(d, ahead) / groups[k].Item2, col: Vector3.Dot(d, across) / groups[k].Item2)).ToList();
			int[] rows = groups[k].Item3;
			Assert.Equal(rows.Sum(), at.Count);
			for (int r = 0; r < rows.Length; r++)
			{
				float[] cols = at.Where(a => Mathf.Abs(a.row - r) < 0.01f).Select(a => a.col).OrderBy(c => c).ToArray();
				// A row of n sits centred on the way. A row of 6 gives -2.5 to 2.5, and a row of 2
				// gives -0.5 and 0.5.
				Assert.Equal(Enumerable.Range(0, rows[r]).Select(i => i - (rows[r] - 1) / 2f), cols, (x, y) => Mathf.Abs(x - y) < 0.01f);
			}
		}
		// Helicopters are given the flight height, not ground level.
		Assert.All(groups[2].Item1, h => Assert.Equal(Config.HELI_FLIGHT, h.GetComponent<Commander>().getCurrentMovePoint().y));
	}
}
