using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Make;

// The prefabs, built in code and held outside the scene: a unit or building of each kind UnitData lists (worker,
// infantry, vehicle, helicopter, jet, ship; each building with its preview and construction frame), the weapons'
// bullets and rockets, the effects and the 3D icons Resources gives. Art is a blank placeholder.
public static class Prefabs
{
	static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
	static UnitData data;

	// Layers the game's raycasts and overlaps look on
	public const int GroundBeacon = 8, AirBeacon = 9, DamageLayer = 27, NavalCore = 18, UnitLayer = 14, HeliLayer = 12, JetLayer = 13, UiLayer = 5;

	// What each worker builds and each building trains (UnitData's unit ability ids)
	static readonly Dictionary<int, int[]> abilities = new Dictionary<int, int[]>
	{
		{ 1, new[] { 201, 202, 203, 204, 205, 206, 207, 208, 209 } },
		{ 2, new[] { 221, 222, 223, 224, 225, 226, 227, 228, 229 } },
		{ 3, new[] { 211, 212, 213, 214, 215, 216, 217, 218 } },
		{ 202, new[] { 101, 180, 181, 182, 183 } }, { 222, new[] { 102, 185, 186, 187, 188 } }, { 212, new[] { 103, 180, 189 } },
		{ 203, new[] { 13, 14 } }, { 223, new[] { 11, 12 } }, { 213, new[] { 113, 124, 136 } },
		{ 204, new[] { 111, 117, 130, 131, 136 } }, { 224, new[] { 113, 122, 123, 124, 125, 127, 135 } }, { 217, new[] { 114, 115, 116, 128, 132, 133 } },
		{ 208, new[] { 161, 162, 171 } }, { 226, new[] { 165, 172, 173 } }, { 216, new[] { 174, 170 } }, { 214, new[] { 163, 164 } },
		{ 207, new[] { 31, 32, 33 } }, { 301, new[] { 31, 32, 33 } }, { 303, new[] { 31, 32, 33 } },   // the fire bases: a weapon flown in
	};

	// Resources paths the game loads prefabs from, and what each is
	static readonly string[] arrows = { Config.ENTERARROW_ICON_PATH, Config.BUILDARROW_ICON_PATH, Config.CAPTUREARROW_ICON_PATH, Config.VRARROW_MOVE_PATH,
		Config.VRARROW_ATTACK_MOVE_PATH, Config.VRARROW_HOVER_PATH, Config.VRARROW_HOVER_ATTACK_PATH };

	// Gives the UnitPrefabManager every unit and building prefab, and Resources the icon prefabs.
	public static void Assign(UnitPrefabManager manager, UnitData unitData)
	{
		data = unitData;
		foreach (string icon in new[] { Config.REPAIR_ICON_PATH, Config.HACK_ICON_PATH, Config.HEALING_ICON_PATH, Config.VETERAN_ICON_PATH })
			Resources.Register(icon, Get(icon, () => Icon(icon)));
		foreach (string arrow in arrows)
			Resources.Register(arrow, Get(arrow, () => Arrow(arrow, null).gameObject));
		foreach (string target in new[] { Config.TARGETARROW_ICON_PATH, Config.REPARARROW_ICON_PATH })
			Resources.Register(target, Get(target, () => TargetArrow(target)));
		foreach (string text in new[] { Config.FLOATINGTEXT_PATH, Config.FLOATINGTEXT_FOR_TOWER_PATH, Config.FLOATINGTEXT_FOR_CAMP_PATH })
			Resources.Register(text, Get(text, () => FloatingText(text)));
		Resources.Register(Config.TIMEPANEL_PATH, Get(Config.TIMEPANEL_PATH, TimePanel));
		Resources.Register(Config.BUTTON_HIGHLIGHTER_PATH, Get(Config.BUTTON_HIGHLIGHTER_PATH, () => Highlighter(Config.BUTTON_HIGHLIGHTER_PATH)));
		Resources.Register(Config.BUTTON_HIGHLIGHTER_VR_PATH, Get(Config.BUTTON_HIGHLIGHTER_VR_PATH, () => Highlighter(Config.BUTTON_HIGHLIGHTER_VR_PATH)));
		Resources.Register(Config.RELAYPOINT_ICON_PATH, Get(Config.RELAYPOINT_ICON_PATH, () => Icon(Config.RELAYPOINT_ICON_PATH)));

		var fields = typeof(UnitPrefabManager).GetFields().ToDictionary(f => f.Name);
		for (int type = 101; type <= 109; type++)
		{
			UnitDataSet d = data.getUnitData(type);
			Set(manager, "bomber0" + (type - 100), Get(d.path, () => Plane(type, d)).transform);
		}
		for (int type = 1; type < 400; type++)
		{
			UnitDataSet d = data.getUnitData(type);
			if (d == null)
				continue;
			if (d.prefabId != "" && fields.ContainsKey(d.prefabId) && fields[d.prefabId].GetValue(manager) == null)
				fields[d.prefabId].SetValue(manager, Get(d.prefabId, () => Unit(type, d)).transform);
			if (GameTool.isBuilding(type) && fields.ContainsKey("building" + type))
			{
				fields["building" + type].SetValue(manager, Get("building" + type, () => Building(type, d)).transform);
				if (fields.ContainsKey("building" + type + "Preview"))
					fields["building" + type + "Preview"].SetValue(manager, Get("preview" + type, () => Preview(type, d)).transform);
				if (fields.ContainsKey("building" + type + "Frame"))
					fields["building" + type + "Frame"].SetValue(manager, Get("frame" + type, () => Frame(d)).transform);
			}
		}
	}

	// One prefab per key for the whole run; made again after EngineLoop.Reset destroyed it.
	static GameObject Get(string key, System.Func<GameObject> make)
	{
		GameObject go;
		if (!made.TryGetValue(key, out go) || !go)
			made[key] = go = make();
		return go;
	}

	static GameObject Prefab(string name, string tag = null, int layer = 0)
	{
		GameObject go = EngineLoop.CreatePrefab(name);
		if (tag != null)
			go.tag = tag;
		go.layer = layer;
		return go;
	}

	// A unit: status, collider, beacon, damage box, selection UI, voice, and the commander, driver and weapon of its kind.
	static GameObject Unit(int type, UnitDataSet d)
	{
		bool infantry = GameTool.isInfantryUnit(type), ship = GameTool.isShipUnit(type), jet = GameTool.isJetUnit(type), heli = GameTool.isGunshipUnit(type);
		bool air = jet || heli, worker = GameTool.isConrtuctionUnit(type);
		GameObject go = Prefab(d.name, "NFUnit", heli ? HeliLayer : UnitLayer);   // jets on the units' layer: the right-click sends layers 11-13 to the helicopters' move
		Transform t = go.transform;
		UnitStatusControl u = Add<UnitStatusControl>(go);
		Set(u, "unitType", type, "isInfantry", infantry, "isShip", ship, "isAirUnit", air, "isWorker", worker, "isAPC", GameTool.isAPCUnit(type),
			"selectFrameSize", infantry ? 1f : ship ? 6f : 2.5f, "hasWeapon", !worker, "attackGround", true, "attackAir", GameTool.isFighterUnit(type) || type == 23);
		u.unitAbilityList = abilities.ContainsKey(type) ? abilities[type].ToList() : new List<int>();
		u.explosionPrefab = Effect("UnitExplosion", false).transform;
		Add<BoxCollider>(go).size = infantry ? new Vector3(1, 2, 1) : ship ? new Vector3(10, 6, 40) : new Vector3(4, 3, 6);
		Rigidbody body = Add<Rigidbody>(go);
		body.mass = infantry ? 80 : 1000;
		body.useGravity = !air && !ship;
		Parts(t, air ? AirBeacon : GroundBeacon, u.selectFrameSize);
		Voice(Add<UnitVoice>(go));
		Add<AudioSource>(go);
		Transform weapon = Go("Turret", t, new Vector3(0, 2, 0)).transform;
		if (infantry)
		{
			NavMeshAgent agent = Add<NavMeshAgent>(go);
			agent.speed = 5;
			Add<Animator>(go);
			Go("Body", t);
			Go<AudioSource>("FootSound", t);
			Go<AudioSource>("WeaponSound", t);
			Add<InfantryCommander>(go);
			Add<Infantry>(go).speed = 5;   // before the gun: it takes its place in a fire base before the gun checks it is there
			// the weapon of its kind, as UnitData tells them: the missile infantry (92 against air and ground, 94 against
			// vehicles) fire homing missiles, the others rifles, the grenadier (95) also rifle grenades
			MainGun gun = Add<MainGun>(go);
			bool missile = type == 92 || type == 94;
			gun.type = missile ? 1 : 0;
			gun.name = d.name + (missile ? " Missile" : " Rifle");
			gun.attackTargetType = type == 92 ? 3 : 1;
			gun.range = d.guardRange > 0 ? d.guardRange * 0.6f : 50;
			gun.shootDelay = missile ? 4 : 1;
			gun.fireTime = 0.2f;
			gun.fireSound = gun.grenadeSound = new[] { Clip("Rifle", 0.3f) };
			gun.bullet = missile ? null : Bullet(type == 91 ? 60 : 20, 1);
			gun.missile = missile ? Rocket(d.name + " Missile", 150, 2).gameObject : null;
			gun.grenade = Rocket("Rifle Grenade", 80, 3).gameObject;
			gun.unlockGrenade = type == 95;
			gun.gunfire = Go<ParticleSystem>("Gunfire", t, new Vector3(0, 1.5f, 0.5f)).transform;
			gun.rifleMuzzle = gun.gunfire;
			gun.grenadeMuzzle = gun.gunfire;
			if (worker)
				Add<Build>(go);
		}
		else if (ship)
		{
			NavMeshAgent agent = Add<NavMeshAgent>(go);
			agent.speed = 8;
			ShipCore(t);
			Ship s = Add<Ship>(go);
			s.mainBody = Go("MainBody", t).transform;
			s.frontWave = Go<ParticleSystem>("FrontWave", t);
			s.tailWave = Go<ParticleSystem>("TailWave", t);
			s.explosionPrefab = u.explosionPrefab;
			Add<ShipCommander>(go);
			Weapons(weapon, d);
			if (type == 82 || type == 88)
				Deck(go, type == 82 ? 71 : 72, false);
		}
		else if (heli)
		{
			Propeller p = Add<Propeller>(go);
			body.mass = 1;   // a light body in thick air: the rotor's push carries it at about 20 m/s and it turns onto its target
			body.drag = 5;
			body.angularDrag = 1;
			p.body = Go("Body", t).transform;
			p.main_Rotor_Transform = Go("MainRotor", p.body, new Vector3(0, 2, 0)).transform;
			p.tail_Rotor_Transform = Go("TailRotor", p.body, new Vector3(0, 1, -5)).transform;
			p.heliCollider = Go<BoxCollider>("HeliCollider", t).gameObject;
			Add<HelicopterDriver>(go);
			Add<HelicopterCommander>(go);
			if (type == 62)
				Fill(Add<Carrier>(go), 3);   // the three fire base weapons it can carry
			Weapons(weapon, d);
		}
		else if (jet)
		{
			Jet j = Add<Jet>(go);
			j.body = Go("Body", t).transform;
			j.glow = Go<ParticleSystem>("Glow", t);
			j.tail = Go<ParticleSystem>("Tail", t);
			j.forwardForce = new Vector3(0, 0, 60);
			j.isSkijump = true;   // an airfield's jet: it rolls down its runway to take off and lands back on it
			j.isCarrierBased = false;
			body.mass = 1;   // light in the air as a helicopter: its thrust carries it at about 60 m/s
			body.drag = 1;
			body.angularDrag = 3;
			j.fighterCollider = Go<BoxCollider>("FighterCollider", t).gameObject;
			JetMissileLauncher launcher = Add<JetMissileLauncher>(go);
			Set(launcher, "launcher", weapon, "bullet", Rocket(d.name + " Missile").gameObject, "missilePoints", new[] { weapon });
			Add<JetCommander>(go);
		}
		else
		{
			VehicleController vc = Add<VehicleController>(go);
			Transform wheels = Go("Wheels", t).transform;
			WheelCollider[] colliders = new WheelCollider[4];
			GameObject[] meshes = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				Vector3 at = new Vector3(i % 2 == 0 ? -1.5f : 1.5f, 0.5f, i < 2 ? 2 : -2);
				colliders[i] = Go<WheelCollider>("WheelCollider" + i, wheels, at);
				colliders[i].radius = 0.5f;
				meshes[i] = Go("Wheel" + i, wheels, at);
			}
			Set(vc, "m_WheelColliders", colliders, "m_WheelMeshes", meshes, "m_TrackBones", new GameObject[0], "m_FullTorqueOverAllWheels", 2500f,
				"m_MaxHandbrakeTorque", 1e8f, "m_BrakeTorque", 20000f, "m_SlipLimit", 0.3f, "topSpeedStart", 20f);
			Transform token = Go("Token", t).transform;
			Add<NavMeshAgent>(token.gameObject).speed = 20;
			Add<VehicleToken>(token.gameObject);
			Go("target", token);
			Add<VehicleDriver>(go).token = token;
			Add<VehicleCommander>(go);
			if (worker)
				Add<Build>(go);
			else
				Weapons(weapon, d);
			if (GameTool.isAPCUnit(type))
				Add<APC>(go).garrisonPoints = Enumerable.Range(0, 4).Select(i => Go("GarrisonPoint" + i, t, new Vector3(0, 0, -3 - i)).transform).ToList();
		}
		return go;
	}

	// An air support plane (101-109), flying from the player's base over the target: a bomber with its bombs
	// (the drone, jets and bombers), the gunship circling with its cannon (103), the missile launcher (106).
	static GameObject Plane(int type, UnitDataSet d)
	{
		GameObject go = Prefab(d.name, "NFUnit", JetLayer);
		UnitStatusControl u = Add<UnitStatusControl>(go);
		Set(u, "unitType", type, "isAirUnit", true, "isAirSupportUnit", true, "canBeSelected", false, "hasWeapon", true);
		u.explosionPrefab = Effect("UnitExplosion", false).transform;
		Add<BoxCollider>(go).size = new Vector3(10, 3, 10);
		Add<Rigidbody>(go).useGravity = false;
		Parts(go.transform, AirBeacon, 4);
		Add<AudioSource>(go);
		Add<PlaneCommander>(go);
		if (type == 103)
		{
			Add<PlaneDriver>(go);
			GunShipCannon gun = Add<GunShipCannon>(go);
			gun.cannon = Go<AudioSource>("Cannon", go.transform, new Vector3(3, -1, 0)).transform;
			gun.gunfire = Go<ParticleSystem>("Gunfire", gun.cannon);
			gun.bullet = Bullet(120, 1);
			gun.fireSound = new[] { Clip("GunshipCannon", 0.5f) };
		}
		else
		{
			if (type == 106)
				Add<MissileLauncher>(go);
			else
				Add<BomberDriver>(go);
			BombLauncher bombs = Add<BombLauncher>(go);
			// as UnitData describes them: the JDAM drops at once (4), MainGun's Su27 fires missiles at the marked target (6), the others bomb (1)
			bombs.type = type == 106 ? 4 : type == 108 ? 6 : 1;
			bombs.missileLaunchRange = 60;
			bombs.bullet = type == 108 ? Rocket(d.name + " Missile").gameObject : Bomb(300, 3);
			bombs.bombNum = 3;
			bombs.dropRange = 20;
			bombs.dropDistance = 10;
			bombs.head = Go("Head", go.transform, new Vector3(0, 0, 5)).transform;
			bombs.missilePoints = Enumerable.Range(0, 3).Select(i => Go("MissilePoint" + i, go.transform, new Vector3(2 * i - 2, -5, 0))).ToArray();   // under the plane's own damage box
		}
		return go;
	}

	static GameObject Bomb(int damage, int damageType)
	{
		return Get("Bomb" + damage, () =>
		{
			GameObject go = Prefab("Bomb");
			BombControl b = Add<BombControl>(go);
			b.damage = damage;
			b.damageType = damageType;
			b.area = 12;
			b.speed = 60;
			b.explosionPrefab = Effect("Hit", false);
			Add<Rigidbody>(go);
			Add<AudioSource>(go);
			Go<ParticleSystem>("Trail", go.transform);
			return go;
		});
	}

	// The children every unit and building has: Beacon (found by overlaps), Damage (hit by bullets), SelectedUI.
	static void Parts(Transform t, int beaconLayer, float size)
	{
		SphereCollider beacon = Go<SphereCollider>(Config.BEACON_COLLIDER_NAME, t, new Vector3(0, 1, 0), "Beacon", beaconLayer);
		beacon.radius = size;
		beacon.isTrigger = true;
		BoxCollider damage = Go<BoxCollider>(Config.DAMAGE_COLLIDER_NAME, t, new Vector3(0, 1, 0), "Damage", DamageLayer);
		damage.size = Vector3.one * size * 2;
		damage.isTrigger = true;
		SelectedUI ui = Go<SelectedUI>("SelectedUI", t, new Vector3(0, 3, 0));
		ui.canvas = Add<Canvas>(ui.gameObject);
		ui.selectedUnitPanel = Go("SelectedUnitPanel", ui.transform).transform;
		ui.hpbar = Go<Slider>("HPBar", ui.transform, new Vector3(0, size + 2, 0));
		ui.selectFrame = Go<MeshRenderer>("SelectFrame", ui.transform).transform;
		ui.groupText = Go<Text>("GroupText", ui.transform);
		ui.veteranIcon = Go<Image>("VeteranIcon", ui.transform);
		ui.expBar = Bar("ExpBar", ui.transform);
		ui.slot = Enumerable.Range(0, 4).Select(i => Go<Image>("Slot" + i, ui.transform)).ToArray();
	}

	static void ShipCore(Transform t)
	{
		Go<SphereCollider>("ShipCore", t, Vector3.zero, "NavalCore", NavalCore).radius = 6;
	}

	static void Voice(UnitVoice v)
	{
		foreach (string n in new[] { "What", "Yes", "Attack", "Ready", "Death", "Help" })
			Set(v, n, new List<AudioClip> { Clip(n, 1.5f) });
	}

	// The weapons of each kind as UnitData describes it: a cannon turret for most; a rocket launcher for the artillery
	// and the rocket pickup (17 MLRS and 28 Scud fire ballistic rockets, 21 homing ones), a howitzer firing shells from
	// its gun tubes (16 Gustaf); the gunships' rocket pods (homing for AH-64 and MBB, unguided for Mi-24) or gun tubes
	// (65 Peace Fortress); the missile launcher towers' homing missiles against ground and air (218, 228); besides, Thor's
	// laser that stalls vehicles (13), and what shoots rockets down: Raider's Aegis (14), the towers' laser Aegis.
	static void Weapons(Transform at, UnitDataSet d)
	{
		int type = d.unitType;
		bool heli = GameTool.isGunshipUnit(type) && type != 62, guns = type == 16 || type == 65;
		bool tower = type == 218 || type == 228;
		if (type == 16 || type == 17 || type == 21 || type == 28 || heli || tower)
		{
			Component c = heli ? Add<RocketTurretHeli>(at.gameObject) : (Component)Add<RocketTurret>(at.gameObject);
			Transform tubes = Go("TubeSet", at, new Vector3(0, 0.5f, 1)).transform;
			Set(c, "name", d.name + (guns ? " Howitzer" : " Rockets"), "attackTargetType", type == 61 || type == 64 || tower ? 3 : 1, "range", d.guardRange > 0 ? d.guardRange : 80f,
				"mainWeapon", true, "isGunTube", guns, "BalisticVolleySpread", 3f, "prepareFireTime", 1f, "reloadTime", 1f,
				"GuidanceType", type == 21 || type == 61 || type == 64 || tower ? RocketGuidanceTypes.Homing : heli ? RocketGuidanceTypes.None : RocketGuidanceTypes.Ballistic,
				"RocketTypesPrefab", guns ? Bullet(d.price / 20 + 40, 3) : Rocket(d.name + " Rocket", d.price / 20 + 60, 3).gameObject,
				"cannons", Enumerable.Range(0, guns ? 2 : 0).Select(i =>
				{
					Cannon k = Go<Cannon>("Cannon" + i, tubes, new Vector3(i - 0.5f, 0, 1));
					k.cannon = Go("Barrel", k.transform).transform;
					k.fireSound = new[] { Clip("Howitzer", 0.5f) };
					Add<AudioSource>(k.gameObject);
					return k;
				}).ToArray(),
				"RocketTubes", Enumerable.Range(0, guns ? 0 : 4).Select(i => Go<RocketTube>("RocketTube" + i, tubes, new Vector3(0.5f * i - 0.75f, 0, 1))).ToArray());
			if (!heli)
				Set(c, "TubeSet", tubes, "addForceFactor", 1f, "isHowitzer", guns, "weaponType", guns ? 1 : 2, "RotationSpeed", 2000f, "rotateSpeedVt", 2000f);
			Add<AudioSource>(at.gameObject);
		}
		else
			Turret(at, d);
		if (type == 13)
		{
			GameObject laser = Go("Laser", at, new Vector3(0, 1, 1));
			LaserLauncher l = Add<LaserLauncher>(laser);
			l.laserBeam = Beam(laser);
			l.canInterupt = true;
		}
		if (type == 14 || tower)
		{
			GameObject aegis = Go("Aegis", tower ? at : at.parent, new Vector3(0, 3, -1));   // on a tower, under its weapon
			Component a = type == 14 ? Add<AegisLauncher>(aegis) : (Component)Add<LaserAegisLauncher>(aegis);
			Transform turret = Go("AegisTurret", aegis.transform).transform, cannon = Go<AudioSource>("AegisCannon", turret).transform;
			Set(a, "turret", turret, "cannon", cannon, "firePoint", Go("FirePoint", cannon, new Vector3(0, 0, 1)).transform, "direction", Go("Direction", aegis.transform).transform,
				"fireSound", new[] { Clip("Aegis", 0.3f) });
			if (a is AegisLauncher al)
				al.bullet = Get("AegisShell", () => { GameObject shell = Prefab("AegisShell"); Add<AegisShell>(shell); return shell; });
			else
				Set(a, "laserBeam", Beam(aegis), "fireTime", 0.5f);   // burns a rocket down before it lands
		}
	}

	// A laser beam: its emitter, its inner and outer lines and the glow where it hits.
	static LaserBeam Beam(GameObject on)
	{
		Add<AudioSource>(on);
		LaserBeam b = Add<LaserBeam>(on);
		Fill(b);
		b.LaserBeamColor = Color.red;
		return b;
	}

	// A cannon turret firing the unit's shells at ground (and for anti-air kinds, air) targets in its range.
	static void Turret(Transform at, UnitDataSet d)
	{
		Turret t = Add<Turret>(at.gameObject);
		t.range = d.guardRange > 0 ? d.guardRange : 80;
		t.shootDelay = 3;
		t.mainWeapon = true;
		t.turretSpeed = 60;
		t.cannonMaxAngle = 30;
		t.cannonRotateSpeed = 30;
		t.attackTargetType = GameTool.isFighterUnit(d.unitType) || d.unitType == 23 ? 2 : 1;
		t.name = d.name + " Cannon";
		t.cannonSet = Go("CannonSet", at).transform;
		t.cannon = Go("Cannon", t.cannonSet, new Vector3(0, 0, 2)).transform;
		t.gunfire = Go<ParticleSystem>("Gunfire", t.cannon, new Vector3(0, 0, 2));
		t.bullet = Bullet(d.price / 10 + 50, d.armorType == 2 ? 2 : 1);
		Add<AudioSource>(at.gameObject);
		t.hiddenPart = Go("HiddenPart", t.cannonSet);   // the weapon kit the Modular Weapon talent shows
		t.hiddenPart.SetActive(false);
	}

	static GameObject Bullet(int damage, int damageType)
	{
		return Get("Bullet" + damage + "_" + damageType, () =>
		{
			GameObject go = Prefab("Bullet");
			BulletControl b = Add<BulletControl>(go);
			b.damage = damage;
			b.damageType = damageType;
			b.damageArea = 2;
			b.hitArmorPrefab = b.hitStonePrefab = b.hitWaterPrefab = b.explosionPrefab = Effect("Hit", false).transform;
			Add<BoxCollider>(go).isTrigger = true;
			Add<Rigidbody>(go).useGravity = false;
			return go;
		});
	}

	// A rocket or missile: flies for its life time, hits for its damage around where it explodes; tagged for the
	// anti-rocket systems (Aegis) to find it.
	static Rocket Rocket(string name, int damage = 150, int damageType = 2)
	{
		return Get("Rocket " + name, () =>
		{
			GameObject go = Prefab(name, "Rocket", 10);
			Add<BoxCollider>(go).isTrigger = true;   // it meets the ground and the units' damage boxes as a trigger
			Add<Rigidbody>(go);
			foreach (string part in new[] { "Glow", "Flame", "Tail" })
				Go<ParticleSystem>(part, go.transform);
			Rocket r = Add<Rocket>(go);
			Set(r, "explosionPrefab", Effect("Hit", false).transform, "damage", damage, "damageType", damageType, "damageArea", 3f, "lifeTime", 8f, "hp", 1);
			r.missileTarget = Go("RocketTarget", go.transform).transform;   // set on the prefab: a rocket fired as soon as made steers by it
			return go;
		}).GetComponent<Rocket>();
	}

	// An effect (explosion or flame) from EffectManager's lists, or a unit's explosion.
	public static Transform Effect(string name, bool flame)
	{
		return Get("Effect " + name, () =>
		{
			GameObject go = Prefab(name);
			Go<ParticleSystem>("Particles", go.transform);
			Add<AudioSource>(go);
			if (flame)
				Add<FlameEffect>(go);
			else if (name == "UnitExplosion")
				Add<UnitExplosion>(go);
			else
				Add<ParticalLifeTime>(go);
			return go;
		}).transform;
	}

	// A building: status, the kind's own parts (trainer, refinery, fire base, artillery, radar), its construction.
	static GameObject Building(int type, UnitDataSet d)
	{
		bool firebase = GameTool.isDefenceBuilding(type) || type > 300;
		GameObject go = Prefab(d.name, firebase ? "NFFirebase" : "NFBuilding", UnitLayer);
		Transform t = go.transform;
		UnitStatusControl u = Add<UnitStatusControl>(go);
		Set(u, "unitType", type, "isBuilding", true, "isFireBase", firebase, "selectFrameSize", 10f, "isNeutralBuilding", type >= 300 && type != 303,
			"initialHealth", d.life, "currentHealth", d.life);   // a neutral building keeps its prefab's HP (Awake skips UnitData for it)
		u.unitAbilityList = abilities.ContainsKey(type) ? abilities[type].ToList() : new List<int>();
		u.explosionPrefab = Effect("UnitExplosion", false).transform;
		BoxCollider box = Add<BoxCollider>(go);   // for the mouse; units drive in and out of it
		box.size = new Vector3(16, 8, 16);
		box.isTrigger = true;
		Parts(t, GroundBeacon, 8);
		Building b = Add<Building>(go);
		b.buildType = type;
		b.isRefinery = GameTool.isLandResourceBuilding(type);
		b.isFireBase = firebase;
		b.explosionPoint = Go("ExplosionPoint", t, new Vector3(0, 4, 0)).transform;
		b.flamePoint1 = b.flamePoint2 = b.flamePoint3 = b.explosionPoint;
		// a corner part of its roof that falls off as its HP drops under 3/4, 1/2 and 1/4
		for (int i = 1; i <= 3; i++)
			Set(b, "partGroup0" + i, new[] { Go<MeshRenderer>("Part" + i, t, new Vector3(6 * i - 12, 8, 6)).transform }, "partGroup0" + i + "Force", new[] { 500f });
		Add<BuildingStatusControl>(go);
		Add<AudioSource>(go);
		foreach (string n in new[] { "What", "WhatInConstruction", "Yes", "Attack", "Ready" })
			Set(Add<BuildingVoice>(go), n, Clip("Building" + n, 1.5f));
		if (abilities.ContainsKey(type) && type > 200 && !firebase)
		{
			TrainUnit train = Add<TrainUnit>(go);
			train.createPoint = Go("CreatePoint", t, new Vector3(0, 0, 5)).transform;
			train.summonPoint = Go("SummonPoint", t, new Vector3(0, 0, 14)).transform;
			train.relayPoint = Go("RelayPoint", t, new Vector3(0, 0, 30)).transform;
			RelayPointLine line = Go<RelayPointLine>("RelayPointLine", t);
			line.line = Add<LineRenderer>(line.gameObject);
			Arrow("RelayArrow", line.transform);
			b.isFactory = true;
			if (type == 213)   // the mercenary camp: three mercenaries at once, each place cooling down
			{
				train.isCamp = true;
				train.campCreatePoints = Enumerable.Range(0, 3).Select(i => Go("CampCreatePoint" + i, t, new Vector3(10 * i - 10, 0, 5)).transform).ToArray();
				train.campSummonPoints = Enumerable.Range(0, 3).Select(i => Go("CampSummonPoint" + i, t, new Vector3(10 * i - 10, 0, 14)).transform).ToArray();
				train.campCoolDownTimer = new float[3];
			}
		}
		if (b.isRefinery)
			Add<Refinery>(go).targetPoint = Go("TargetPoint", t, new Vector3(0, 0, -10)).transform;
		if (firebase)
		{
			Firebase f = Add<Firebase>(go);
			f.createPoint = Go("CreatePoint", t, new Vector3(0, 0, 6)).transform;
			f.relayPoint = Go("RelayPoint", t, new Vector3(0, 0, 12)).transform;
			// eight places round its wall; the four facing its relay point are manned
			f.garrisonPoints = Enumerable.Range(0, 8).Select(i => Go("GarrisonPoint" + i, t, Quaternion.Euler(0, 45 * i, 0) * new Vector3(0, 3, 4)).transform).ToList();
			f.weaponIdList = new int[0];
			// the carrier helicopter that flies a weapon bought for it in, and where each of the three weapons sits
			f.carrier = new[] { Get(data.getUnitData(62).prefabId, () => Unit(62, data.getUnitData(62))).transform };
			f.weaponPos = new[] { new Vector3(0, 8, 0), new Vector3(-3, 8, 0), new Vector3(3, 8, 0) };
			// and the weapons themselves, there and off until flown in: missiles (for air too), rocket artillery, a howitzer
			f.addonWeapon = new[] { 21, 17, 16 }.Select((w, i) =>
			{
				GameObject addon = Go("AddonWeapon" + (i + 1), t, f.weaponPos[i]);
				Weapons(addon.transform, data.getUnitData(w));
				addon.SetActive(false);
				return addon;
			}).ToArray();
			Set(f.addonWeapon[0].GetComponent<RocketTurret>(), "attackTargetType", 3);
			Add<FireBaseCommander>(go).isCompleted = true;   // ticked on the prefab: nothing in the code sets it
			if (GameTool.isDefenceBuilding(type) && type != 207)
			{
				f.currentWeapon = Go("Turret", t, new Vector3(0, 6, 0)).transform;   // a tower's own weapon: installed once it is built
				Weapons(f.currentWeapon, d);
				Turret gun = f.currentWeapon.GetComponent<Turret>();
				if (gun)
				{
					gun.actived = true;   // switched on on the prefab; it fires at what the commander finds once built
					Add<Rigidbody>(go).isKinematic = true;   // what its shots push back against
				}
			}
		}
		if (type == 209)
		{
			ArtilleryField a = Add<ArtilleryField>(go);
			Go("direction", t, new Vector3(0, 0, 10));
			a.cannon = Enumerable.Range(0, 3).Select(i => Go<AudioSource>("Cannon" + (i + 1), t, new Vector3(-4 + 4 * i, 3, 0)).transform).ToArray();   // one for each tower
			a.cannonBody = a.cannon;
			a.audioSource = a.cannon.Select(c => c.GetComponent<AudioSource>()).ToArray();
			a.gunfire = a.cannon.Select(c => Go<ParticleSystem>("Gunfire", c)).ToArray();
			a.firePoint = a.cannon.Select(c => Go("FirePoint", c).transform).ToArray();
			a.fireSound = new[] { Art<AudioClip>("Sounds/ArtilleryFire1"), Art<AudioClip>("Sounds/ArtilleryFire2") };
			a.status = new int[3];
			a.prepareTimer = new float[3];
			a.fireTimer = new float[3];
			a.cannonTimer = new float[3];
			a.rockets = new BombControl[3];
			a.rocketPrefab = Bomb(200, 3).transform;
		}
		if (type == 205 || type == 215 || type == 225)
			Add<Radar>(go);
		// the trainers' own machinery: the factory's cranes and platforms, the shipyard's cranes, the
		// airfield's transporter, the helipad's pad, the space centre's shuttle
		if (type == 204 || type == 217 || type == 224)
			Fill(Add<Factory>(go));
		if (GameTool.isHarborResourceBuilding(type))
		{
			Shipyard s = Add<Shipyard>(go);
			s.defaultRelayPoint = go.GetComponent<TrainUnit>().relayPoint;   // where it sets its rally point at the start
			Fill(s);
		}
		if (type == 214)
		{
			Helipad h = Add<Helipad>(go);
			h.arrow = Direction(t);
			Fill(h);
		}
		if (type == 208 || type == 216 || type == 226)
		{
			Deck(go, type == 208 ? 71 : type == 226 ? 72 : 74, true);
			Airport a = Add<Airport>(go);
			a.arrow = Direction(t);
			GameObject plane = Go("Transporter", t, new Vector3(0, 0, -40));
			Add<Rigidbody>(plane).useGravity = false;
			Add<AudioSource>(plane);
			a.transporter = Add<Transporter>(plane);
			a.transporter.isFactoryTranspoter = true;
			a.transporter.forwardForce = new Vector3(0, 0, 40);
			a.transporter.targetUnit = u;
			// the transporter comes in from far behind, lands on the runway with its cargo, and flies on
			a.startPoint = Go("StartPoint", t, new Vector3(0, 0, -300)).transform;
			a.landPoint = a.transporter.targetLandingPoint = Go("LandPoint", t).transform;
			Fill(a.transporter);
			Fill(a);
		}
		if (type == 227)
		{
			SpaceShuttleLauncher launcher = Add<SpaceShuttleLauncher>(go);
			GameObject shuttle = Go("SpaceShuttle", t, new Vector3(0, 10, 0));
			Add<Rigidbody>(shuttle).useGravity = false;   // held still until its engines push it up
			Add<AudioSource>(shuttle);
			Go<ParticleSystem>("Fire", shuttle.transform);
			Add<SpaceShuttle>(shuttle).pushForce = new Vector3(0, 30, 0);
			launcher.spaceshuttle = shuttle.transform;
			launcher.audioSource = Add<AudioSource>(go);
			Fill(launcher, 2);
		}
		return go;
	}

	// The deck of a carrier or an airfield: its jets, each with its parking place and its take-off and landing points.
	static void Deck(GameObject go, int jetId, bool airField)
	{
		JetCarrier deck = Add<JetCarrier>(go);
		deck.jetId = jetId;
		deck.isAirField = airField;
		deck.targetOffests = Enumerable.Range(0, deck.maxJetNum).Select(i => 10f * i).ToList();
		Fill(deck, deck.maxJetNum);
		for (int i = 0; i < deck.maxJetNum; i++)   // side by side before the building; the runway from Land to Land2, Air beyond it
		{
			float x = -25 + 10 * i;
			deck.parkingPoints[i].localPosition = new Vector3(x, 0, -14);
			deck.skijumpPointsLand[i].localPosition = new Vector3(x, 0, -30);
			deck.skijumpPointsLand2[i].localPosition = new Vector3(x, 0, 30);
			deck.skijumpPointsAir[i].localPosition = new Vector3(x, Config.PLANE_HEIGHT, 90);
		}
	}

	// The arrows showing where a trained aircraft comes out.
	static DirectionArrow Direction(Transform parent)
	{
		DirectionArrow d = Go<DirectionArrow>("DirectionArrow", parent, new Vector3(0, 1, 10));
		Fill(d, 3);
		return d;
	}

	// A block of map dressing: a blank doodad of that theme.
	public static Transform Doodad(string name)
	{
		return Get("Doodad " + name, () =>
		{
			GameObject go = Prefab(name, "Doodad");
			Add<MeshRenderer>(go);
			Add<BoxCollider>(go).size = new Vector3(20, 10, 20);
			return go;
		}).transform;
	}

	// A building's preview: follows the mouse, shows normal or alert, knows its grid size.
	static GameObject Preview(int type, UnitDataSet d)
	{
		GameObject go = Prefab(d.name + " Preview", "Preview1");
		Preview p = Add<Preview>(go);
		p.buildType = type;
		p.isRefinery = GameTool.isResourceBuilding(type);   // placed on a resource point: a land one, or the harbour (isHarbor)
		p.isHarbor = GameTool.isHarborResourceBuilding(type);
		p.isFireBase = GameTool.isDefenceBuilding(type) || type > 300;
		p.isFlagFirebase = type == 303;
		p.isPlacedOnGrid = d.onGrid && !p.isRefinery && !p.isHarbor && !p.isFlagFirebase;   // resource points and platforms place the others
		p.gridRow = p.gridColumn = 3;
		Transform nodes = Go("NodeSet", go.transform).transform;
		for (int r = 0; r < 3; r++)
			for (int c = 0; c < 3; c++)
			{
				Transform node = Go("BlockNode" + r + c, nodes, new Vector3(5 * c - 5, 0, 5 - 5 * r)).transform;
				GameObject element = Go("BlockElement", node);
				Add<MeshRenderer>(element);
				BuildingGridNode n = Add<BuildingGridNode>(element);
				n.normal = n.clean = Art<Material>("Materials/NodeNormal");
				n.alter = Art<Material>("Materials/NodeAlter");
				BoxCollider cell = Add<BoxCollider>(element);
				cell.size = new Vector3(4.8f, 2, 4.8f);
				cell.isTrigger = true;
				if (p.firstNode == null)
					p.firstNode = node;
			}
		Go<MeshRenderer>("Normal", go.transform);
		Go<MeshRenderer>("Alert", go.transform);
		BoxCollider box = Add<BoxCollider>(go);
		box.size = new Vector3(16, 8, 16);
		box.isTrigger = true;
		Add<Rigidbody>(go).isKinematic = true;
		return go;
	}

	// A building's construction frame: columns that rise and the crane, until the building is done.
	static GameObject Frame(UnitDataSet d)
	{
		GameObject go = Prefab(d.name + " Frame");
		ConstructionFrame f = Add<ConstructionFrame>(go);
		Add<AudioSource>(go);
		f.crane = Go<AudioSource>("Crane", go.transform, new Vector3(0, 10, 0)).transform;
		// the columns in their ring around the building, as the frame raises them pair by pair from the builder's side
		Vector3[] ring = { new Vector3(-8, 0, -8), new Vector3(0, 0, -8), new Vector3(8, 0, -8), new Vector3(8, 0, 0), new Vector3(8, 0, 8), new Vector3(0, 0, 8), new Vector3(-8, 0, 8), new Vector3(-8, 0, 0) };
		f.queuedColumnList = ring.Select((at, i) => Go<FrameColumn>("Column" + i, go.transform, at)).ToList();
		foreach (FrameColumn c in f.queuedColumnList)
			Fill(c, 5);
		f.working = Go<ParticleSystem>("Working", go.transform);
		foreach (string n in new[] { "noise", "craneRise", "craneTurn", "craneDown", "frameSound" })
			Set(f, n, Art<AudioClip>("Sounds/" + n));
		return go;
	}

	// The 3D icons: a spinning icon over a unit, the floating arrows, the target marks, the floating texts.
	static GameObject Icon(string path)
	{
		GameObject go = Prefab(path.Substring(path.LastIndexOf('/') + 1));
		Add<Icon3D>(go).icon = Go<MeshRenderer>("Icon", go.transform).transform;
		return go;
	}

	public static FloatingArrow Arrow(string name, Transform parent)
	{
		GameObject go = parent ? Go(name, parent) : Prefab(name.Substring(name.LastIndexOf('/') + 1));
		FloatingArrow a = Add<FloatingArrow>(go);
		a.arrow = Go<MeshRenderer>("Arrow", go.transform).transform;
		a.target = Go<MeshRenderer>("Target", go.transform).transform;
		Go<Text>(go.name + "Text", go.transform);
		return a;
	}

	static GameObject TargetArrow(string path)
	{
		GameObject go = Prefab(path.Substring(path.LastIndexOf('/') + 1));
		TargetArrow a = Add<TargetArrow>(go);
		a.arrow = Go<MeshRenderer>("Arrow", go.transform).transform;
		a.target = Go<MeshRenderer>("Target", go.transform).transform;
		return go;
	}

	static GameObject FloatingText(string path)
	{
		GameObject go = Prefab(path.Substring(path.LastIndexOf('/') + 1));
		Add<AudioSource>(go);
		FloatingText f = Add<FloatingText>(go);
		f.content = Go<Text>("Content", go.transform);
		f.textTime = 2;
		f.textColor = Color.yellow;
		f.repeat = path == Config.FLOATINGTEXT_FOR_TOWER_PATH;   // towers and refineries open theirs again every cycle
		return go;
	}

	static GameObject TimePanel()
	{
		GameObject go = Prefab("TimePanel");
		Add<Text>(go);
		Add<TimePanel>(go).timeWriter = Add<TimeWriter>(go);
		return go;
	}

	static GameObject Highlighter(string path)
	{
		GameObject go = Prefab(path.Substring(path.LastIndexOf('/') + 1), null, UiLayer);
		Add<Image>(go);
		ButtonHighlighter h = Add<ButtonHighlighter>(go);
		h.highlightPart = Enumerable.Range(0, 4).Select(i => Go<Image>("Part" + i, go.transform).transform).ToArray();
		h.highlightPartImage = h.highlightPart.Select(p => p.GetComponent<Image>()).ToArray();
		h.highlightFrame = Arts<Sprite>(30);   // the 30 frames of its glow
		return go;
	}
}
