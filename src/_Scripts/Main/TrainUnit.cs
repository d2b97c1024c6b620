/*
 * Manages unit production for the building or carrier this component is attached to. It charges
 * resources and population when a unit is queued, and refunds them when it is cancelled. Each
 * FixedUpdate either starts the head of trainQueue through Train or counts trainTimer down. When
 * the timer expires, the unit's category decides who creates it: makeUnit, SpawnUnitOut, or an
 * attached Airport, Helipad, Shipyard or JetCarrier. trainQueue and trainIcon are added to and
 * removed from together, so they stay parallel. In camp mode there is no queue: each purchase
 * spawns at once at a slot, using up a stock that refills over time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class TrainUnit : MonoBehaviour
{
	/// <summary>
	/// Unit type ids waiting to be built; while inTraining is true, index 0 is the unit in
	/// progress.
	/// </summary>
	public List<int> trainQueue = new List<int>();
	public List<Sprite> trainIcon = new List<Sprite>();

	/// <summary>
	/// Replaced in Start by the carrier's maxJetNum when a JetCarrier has no Building.
	/// </summary>
	int maxTrainQueueCount = Config.MAX_TRAIN_QUEUE_COUNT;
	string prefabPathStr = Config.PREFAB_PATH_UNIT;

	/// <summary>
	/// trainTimer counts down from trainTime; getCurrentProgress reports their ratio.
	/// </summary>
	private float trainTimer;
	private float trainTime;

	private PlayerManager playerManager;
	
	/// <summary>
	/// An empty value means playerManager has not been fetched yet; AddToTrainQueue and Train fill
	/// both on first use.
	/// </summary>
	string armySetId = string.Empty;

	private UnitPrefabManager unitPrefabManager;
	private UnitDataSet currentData;

	public string playerId;
	private int price;

	private UnitStatusControl unit;

	public bool inTraining;
	public int currentUnitType;

	
	public GameObject lastTrainedUnit;
	public bool isCurrentPlayer;

	private Vector3 summonPos;

	public bool isCamp;
	/// <summary>
	/// Camp stock: currentCampUnit is spent by purchases and refilled up to maxCampUnitNum.
	/// campCoolDownTimer has one entry per slot, indexed like campCreatePoints and
	/// campSummonPoints.
	/// </summary>
	public int maxCampUnitNum = 3;
	public int currentCampUnit = 3;
	public Transform[] campCreatePoints;
	public Transform[] campSummonPoints;
	public float[] campCoolDownTimer;
	private float campCoolDownTime = 5f;
	private float campUnitRefreshTimer;
	private float campUnitRefreshTime = 20f;
	private float campUnitRefreshTimeStart = 20f;

	public Transform createPoint;
	public Transform summonPoint;
	public Transform relayPoint;

	private Vector3 temp;

	private Factory factory;
	private Airport airport;
	private Shipyard shipyard;
	private Helipad helipad;
	private PlayerSet playerSet;
	private string currentPlayerId;
	private AIPlanSetting aiPlanSetting;
	private AIPlan aiPlan;
	public bool isAI=false;
	Sprite sp;
	JetCarrier jetCarrier;
	Building building;

	void Awake()
	{
		// Keeps the inspector value of campUnitRefreshTime as the fixed base that
		// changeCampRefreshTime scales from.
		campUnitRefreshTimeStart = campUnitRefreshTime;
	}

	// Use this for initialization
	void Start()
	{
		unit = GetComponent<UnitStatusControl>();
		// Flattens the summon and relay points to the building's own height so units head to
		// points on its plane.
		temp = summonPoint.position;
		temp.y = transform.position.y;
		summonPoint.position = temp;

		temp = relayPoint.position;
		temp.y = transform.position.y;
		relayPoint.position = temp;

		factory = GetComponent<Factory>();
		airport = GetComponent<Airport>();
		shipyard = GetComponent<Shipyard>();
		helipad = GetComponent<Helipad>();
		playerSet = GameTool.getPlayerSet();
		unitPrefabManager = GameTool.getManagerTransform().GetComponent<UnitPrefabManager>();
		currentPlayerId = playerSet.getCurrentPlayerId();
		sp = Resources.Load("Icons/Units/unit_0_0", typeof(Sprite)) as Sprite;
		jetCarrier = GetComponent<JetCarrier>();
		building = GetComponent<Building>();
		if (jetCarrier && !building) {
			//avoid duplication with airportcontroller
			maxTrainQueueCount = jetCarrier.maxJetNum;
		}
		resetCampData();
	}

	// Update is called once per frame
	void FixedUpdate()
	{
		// Camp timers tick every physics step, whether or not anything is training.
		refreshCampData();

		// Two states: while training, the branch for the unit's category counts the timer down;
		// when idle, the next queued unit is started.
		if (inTraining)
		{
			if (GameTool.isConrtuctionUnit(currentUnitType))
			{
				trainTimer -= Time.fixedDeltaTime;
				if (trainTimer <= 0)
				{
					inTraining = false;
					// A nonzero summonHeight replaces y outright; zero means summonOffset is added
					// instead. Example: summonPoint (10,0,5) with summonHeight 30 gives (10,30,5).
					if (currentData.summonHeight != 0)
					{
						summonPos = summonPoint.position;
						summonPos.y = currentData.summonHeight;
					}
					else {
						summonPos = summonPoint.position + currentData.summonOffset;
                     }

					// makeUnit instantiates at createPoint; summonPos is only recorded here.
					makeUnit(currentUnitType,playerId);


					if (trainQueue.Count > 0)
					{
						// Dropping the head lets the idle branch start the new trainQueue[0] on
						// the next step.
						trainQueue.RemoveAt(0);
						trainIcon.RemoveAt(0);
					}

					if (lastTrainedUnit)
					{
						readyVoice(lastTrainedUnit);
					}
				}

			}
			else if (GameTool.isShipUnit(currentUnitType))
			{
				trainTimer -= Time.fixedDeltaTime;
				// The ship was already spawned by Train. Here the timer may stay at or below zero
				// until the shipyard can load, and only then is the ship released to the relay
				// point.
				if (trainTimer <= 0 && shipyard.canLoadUnit())
				{
					inTraining = false;
					if (lastTrainedUnit)
					{
						readyVoice(lastTrainedUnit);
						lastTrainedUnit.GetComponent<Commander>().AttackMoveToPosition(relayPoint.position);
						lastTrainedUnit = null;
					}
					if (trainQueue.Count > 0)
					{
						trainQueue.RemoveAt(0);
						trainIcon.RemoveAt(0);
					}
				}
			}
			else if (GameTool.isInfantryUnit(currentUnitType))
			{
				// Infantry spawn right away at createPoint and are moved out by the MoveOut
				// coroutine.
				trainTimer -= Time.fixedDeltaTime;
				if (trainTimer <= 0)
				{
					inTraining = false;
					if (currentData.summonHeight != 0)
					{
						summonPos = createPoint.position;
						summonPos.y = currentData.summonHeight;
					}
					else
					{
						summonPos = createPoint.position + currentData.summonOffset;
					}
					SpawnUnitOut(currentUnitType, playerId, currentData, summonPos);


					if (trainQueue.Count > 0)
					{
						trainQueue.RemoveAt(0);
						trainIcon.RemoveAt(0);
					}
				}
			}
			else if (GameTool.isLandAndAirVehicleUnit(currentUnitType))
			{
				trainTimer -= Time.fixedDeltaTime;
				// Chooses the creator by component: with neither Airport nor Helipad, this class
				// builds the vehicle itself.
				if (!airport && !helipad)
				{
					if (trainTimer <= 0)
					{
						inTraining = false;
	
						if (currentData.summonHeight != 0)
						{
							summonPos = summonPoint.position;
							summonPos.y = currentData.summonHeight;
						}
						else {
							summonPos = summonPoint.position + currentData.summonOffset;
						}
						makeUnit(currentUnitType, playerId);
						if (trainQueue.Count > 0)
						{
							trainQueue.RemoveAt(0);
							trainIcon.RemoveAt(0);
						}

						if (lastTrainedUnit)
						{
							readyVoice(lastTrainedUnit);
						}
					}
				}
				else if (airport)
				{
					// Starts the airport task once the remaining time drops to landingTime, and
					// only while no transport is running. Since Train sets 19 s for airports, a
					// landingTime of 6 starts the task 13 s in.
					if (trainTimer <= airport.landingTime && !airport.inTransport)
					{
						airport.applyTask();
					}
					if (trainTimer <= 0)
					{
						inTraining = false;
						airport.makeUnit(currentUnitType, playerId);
						if (currentData.summonHeight != 0)
						{
							summonPos = summonPoint.position;
							summonPos.y = currentData.summonHeight;
						}
						else {
							summonPos = summonPoint.position + currentData.summonOffset;
						}

						if (trainQueue.Count > 0)
						{
							trainQueue.RemoveAt(0);
							trainIcon.RemoveAt(0);
						}

						if (lastTrainedUnit)
						{
							readyVoice(lastTrainedUnit);
						}
					}
				}
				else if (helipad && trainTimer <= 0)
				{
					inTraining = false;
					helipad.makeUnit(currentUnitType, playerId);
					if (currentData.summonHeight != 0)
					{
						summonPos = summonPoint.position;
						summonPos.y = currentData.summonHeight;
					}
					else {
						summonPos = summonPoint.position + currentData.summonOffset;
					}

					if (trainQueue.Count > 0)
					{
						trainQueue.RemoveAt(0);
						trainIcon.RemoveAt(0);
					}

					if (lastTrainedUnit)
					{
						readyVoice(lastTrainedUnit);
					}
				}
			}
			else if (GameTool.isJetUnit(currentUnitType))
			{
				trainTimer -= Time.fixedDeltaTime;



				if (trainTimer <= 0)
				{
					inTraining = false;
	
					// The jet fills the carrier's first empty slot. lastTrainedUnit is only
					// updated if activeJets has a non-null entry at that index.
					if(jetCarrier){
						var emptySlotNum = jetCarrier.getEmptySlotNum();
						jetCarrier.trainJet(emptySlotNum,currentUnitType);
						if(jetCarrier.activeJets!=null && jetCarrier.activeJets.Count>emptySlotNum && jetCarrier.activeJets[emptySlotNum] !=null){
							lastTrainedUnit =  jetCarrier.activeJets[emptySlotNum].gameObject; 
						}
					}

					if (trainQueue.Count > 0)
					{
						trainQueue.RemoveAt(0);
						trainIcon.RemoveAt(0);
					}

					if (lastTrainedUnit)
					{
						readyVoice(lastTrainedUnit);
					}
				}
			}    
        }
        else
        {

            // Train sets inTraining, so the head is started once and later steps take the
            // countdown branch.
            if (trainQueue.Count > 0)
            {
                Train(trainQueue[0]);
            }

        }


	}

	/// <summary>
	/// Returns the fraction of time remaining: 1 at start, falling to 0. For example, trainTime 10
	/// with 2.5 left gives 0.25. A trainTime of 0 returns 1. Negative values are clamped, since a
	/// ship can wait below zero.
	/// </summary>
	public float getCurrentProgress()
	{
		if (trainTime == 0)
		{
			return 1;
		}
		float progress = trainTimer / trainTime;

		if (progress < 0)
		{
			progress = 0;
		}

		return progress;
	}

	/// <summary>
	/// Charges at enqueue time. Population is checked first, so spendResource runs only when pop
	/// room exists. Returns false when the queue is full, jet slots are taken or it cannot be
	/// afforded. Only a funds shortfall raises a warning; a population shortfall fails silently.
	/// </summary>
	public bool AddToTrainQueue(int unitType, string playerId, Sprite sp)
	{
		if (armySetId == string.Empty)
		{
			playerManager = unit.getPlayerManagerOfUnit();
			armySetId = playerManager.armySet;
		}
		UnitDataSet temp = UnitData.ud.getUnitData(unitType);
		if (temp != null)
		{
			price = temp.price;
		}

		// Camp mode spawns immediately from stock instead of queueing.
		if (isCamp)
		{
			if (currentCampUnit > 0 && playerManager.canAddPop(temp.pop) && playerManager.spendResource(price))
			{
				playerManager.addPop(temp.pop);
				makeCampUnit(unitType, playerId);
				return true;
			}
			if (!playerManager.canAddPop(temp.pop))
			{
			}
			else
			{
				Warning.temp.NotEnoughFunds(playerId);
			}
			return false;
		}

			if (trainQueue.Count < maxTrainQueueCount)
			{
			//can not train jet if length is larger than empty slot
			if (jetCarrier && jetCarrier.isAirField && GameTool.isJetUnit(unitType) && countJet(trainQueue) >= jetCarrier.countEmptySlot())
			{
				return false;
			}

				if (playerManager.canAddPop(temp.pop) && playerManager.spendResource(price))
				{
					playerManager.addPop(temp.pop);
					trainQueue.Add(unitType);
					trainIcon.Add(sp);
					// The id of the latest caller is stored and used for every later spawn and
					// ready voice from this building.
					this.playerId = playerId;

					return true;
				}
				if (!playerManager.canAddPop(temp.pop))
				{
				}
				else
				{
					Warning.temp.NotEnoughFunds(playerId);
				}

				return false;
			}
			else
			{
				return false;
			}
	}

	/// <summary>
	/// Counts how many queued ids are jets, used to keep queued jets below the carrier's empty
	/// slots.
	/// </summary>
	int countJet(List<int> input){
		int count = 0;
		for(int i =0;i<input.Count;i++){
			if(GameTool.isJetUnit(input[i])){
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Same slot test that AddToTrainQueue applies to jets, exposed so callers can check before
	/// queueing.
	/// </summary>
	public bool canTrainJet(){
		if (jetCarrier && jetCarrier.isAirField  && countJet(trainQueue) < jetCarrier.countEmptySlot())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Uses the default icon loaded in Start.
	/// </summary>
	public bool AddToTrainQueue(int unitType, string playerId)
	{
		return AddToTrainQueue(unitType, playerId, sp);
	}

	/// <summary>
	/// num is 1-based; queue [5,7] with num 2 removes 7. Nothing happens when progress is 0, which
	/// includes a ship waiting to load. Cancelling num 1 stops the running build and resets the
	/// factory or shipyard. The refund comes from countPrice, not from the stored price.
	/// </summary>
	public void CancelUnitQueue(int num)
	{
		if (trainQueue.Count < num || getCurrentProgress() == 0)
		{
			return;
		}
		var temp = UnitData.ud.getUnitData(trainQueue[num - 1]);

		trainQueue.RemoveAt(num - 1);
		trainIcon.RemoveAt(num - 1);

		if (num == 1)
		{

			//stop train
			inTraining = false;
			if (factory)
			{
				factory.reset();
			}
			else if (shipyard)
			{
				shipyard.resetShipyard();
			}
			else if (airport)
			{
			}
		}

		price = UnitData.ud.countPrice(temp.unitType);

		playerManager.refund(price);
		playerManager.subPop(temp.pop);
	}

	/// <summary>
	/// Ship build time comes from the shipyard, and the ship is spawned at start rather than at
	/// completion. Airports use a fixed 19 s; factories and others use the unit data.
	/// </summary>
	public void Train(int unitType)
	{
		if (armySetId == string.Empty)
		{
			playerManager = unit.getPlayerManagerOfUnit();
			armySetId = playerManager.armySet;
		}

			currentData = UnitData.ud.getUnitData(unitType);
		currentUnitType = unitType;
		inTraining = true;

		if (GameTool.isShipUnit(currentUnitType))
		{
			trainTime = shipyard.countTrainTime(currentUnitType);
			SpawnUnitOut(currentUnitType, playerId, currentData, summonPos);
		}
		else if (factory)
		{
			trainTime = currentData.trainTime;
		}
		else if (airport)
		{
            trainTime = 19;
        }else {
			trainTime = currentData.trainTime;
		}


		trainTimer = trainTime;
	}

	public int getCurrentUnitType()
	{
		return currentUnitType;
	}


	/// <summary>
	/// Looks up the prefab id from the unit data and hands it to SpawnUnitRPC.
	/// </summary>
	private void SpawnUnitOut(int unitType, string playerId, UnitDataSet unitData, Vector3 summonPosition)
	{

		string prefabPath = string.Empty;

			prefabPath = unitData.prefabId;
		SpawnUnitRPC(unitType, prefabPath, summonPosition, playerId);
	}

	/// <summary>
	/// Construction units and land or air vehicles are delegated to factory.startLoadUnit, and
	/// ships to the shipyard. Infantry are instantiated here, announced and, one second later, sent
	/// out through MoveOut.
	/// </summary>
	public void SpawnUnitRPC(int unitType, string path, Vector3 point, string playerId)
	{

		UnitDataSet temp;
		temp = UnitData.ud.getUnitData(unitType);
		if (unitPrefabManager == null)
		{
			unitPrefabManager = GameTool.getManagerTransform().GetComponent<UnitPrefabManager>();
		}


		if (GameTool.isConrtuctionUnit(unitType))
		{
			factory.startLoadUnit(path, playerId, unitType);
		}
		else if (GameTool.isShipUnit(unitType))
		{
			if (shipyard)
			{
				shipyard.startLoadUnit(path, playerId, unitType);
			}
		}
		else if (GameTool.isInfantryUnit(unitType))
		{
			UnitStatusControl holder;

			GameObject unitHolder = Instantiate(unitPrefabManager.getUnitPrefab(path), point, Quaternion.identity).gameObject;
			holder = unitHolder.GetComponent<UnitStatusControl>();
			holder.setUnitInfo(playerId, unitType, temp.life, temp.armorType);
			//sound
			readyVoice(unitHolder);
			StartCoroutine(MoveOut());
			lastTrainedUnit = unitHolder;

		}
		else if (GameTool.isLandAndAirVehicleUnit(unitType))
		{
			factory.startLoadUnit(path, playerId, unitType);
		}
	}

	/// <summary>
	/// Reads lastTrainedUnit when the wait ends, not when the coroutine starts.
	/// </summary>
	IEnumerator MoveOut()
	{
		yield return new WaitForSeconds(1);
		lastTrainedUnit.GetComponent<Commander>().factoryMove(this);
	}

	public void readyVoice(GameObject target)
	{
		// Ready voice plays only for units owned by the local player, and only if the unit has a
		// UnitVoice.
		if (playerId == playerSet.getCurrentPlayerId() && target.transform.GetComponent<UnitVoice>())
		{
			target.transform.GetComponent<UnitVoice>().SayReady();
		}
	}

	public Sprite getTrainIcon(int index)
	{
		if (index >= 0 && index < trainIcon.Count)
		{
			return trainIcon[index];
		}
		return null;
	}


	/// <summary>
	/// Spawns at createPoint with its rotation. Vehicles leave through factoryMove; helicopters are
	/// activated and flown to the relay point. The building's door is opened if there is one.
	/// </summary>
	public void makeUnit(int unitTypeInput, string playerIdInput)
	{

		if (unitPrefabManager == null)
		{
			unitPrefabManager = GameTool.getManagerTransform().GetComponent<UnitPrefabManager>();
		}
		UnitDataSet temp;
		temp = UnitData.ud.getUnitData(unitTypeInput);

		Quaternion storeRotation;
		storeRotation = transform.rotation;
		Vector3 temppoistion = createPoint.position;
        if (GameTool.isGunshipUnit(unitTypeInput))
        {
            temppoistion.y = Config.HELI_FLIGHT + 5;
		}

		Transform unitHolder;
		unitHolder = Instantiate(unitPrefabManager.getUnitPrefab(temp.prefabId), createPoint.position, createPoint.rotation);
        unitHolder.GetComponent<UnitStatusControl>().setUnitInfo(playerIdInput, unitTypeInput, temp.life, temp.armorType);

		UnitStatusControl unitController = unitHolder.GetComponent<UnitStatusControl>();
		lastTrainedUnit = unitHolder.gameObject;
		VehicleCommander commander = unitController.GetComponent<VehicleCommander>();

		if (commander)
		{
			commander.factoryMove(this);
		}else{
			HelicopterCommander heliCommander = unitController.GetComponent<HelicopterCommander>();
			if(heliCommander){
				unitController.activeUnit();
				heliCommander.MoveToPosition(relayPoint.position);
			}
		}

		if(building){
			building.openDoor();
		}
	}

	/// <summary>
	/// Spawns the vehicle at the camp slot, then infantryNum troops at the same point. Each troop
	/// is activated, has MainGun disabled and is garrisoned in the vehicle's APC before the vehicle
	/// drives to the slot's summon point.
	/// </summary>
	public void makeCampUnitWithInfantry(int unitTypeInput, int infantryId, int infantryNum, string playerIdInput, int index){
		if (unitPrefabManager == null)
		{
			unitPrefabManager = GameTool.getManagerTransform().GetComponent<UnitPrefabManager>();
		}
		UnitDataSet temp;
		temp = UnitData.ud.getUnitData(unitTypeInput);
 
		Transform unitHolder;
		Quaternion storeRotation;
		storeRotation = transform.rotation;
		Vector3 temppoistion = createPoint.position;
		unitHolder = Instantiate(unitPrefabManager.getUnitPrefab(temp.prefabId), campCreatePoints[index].position, campCreatePoints[index].rotation);
        UnitStatusControl unitController = unitHolder.GetComponent<UnitStatusControl>();
        unitController.setUnitInfo(playerIdInput, unitTypeInput, temp.life, temp.armorType);

		APC apcController = unitHolder.GetComponent<APC>();
        UnityEngine.Transform instancedUnit;
        UnitDataSet tempUnitData = UnitData.ud.getUnitData(infantryId);
        UnitStatusControl statusControl;
		Infantry troopController;
		for (var i = 0; i < infantryNum; i++)
		{
			instancedUnit = Instantiate(unitPrefabManager.getUnitPrefab(tempUnitData.prefabId), campCreatePoints[index].position, campCreatePoints[index].rotation);
			statusControl = instancedUnit.GetComponent<UnitStatusControl>();
			statusControl.setUnitInfo(playerIdInput, infantryId, tempUnitData.life, tempUnitData.armorType);
			troopController = instancedUnit.GetComponent<Infantry>();
			statusControl.activeUnit();
            instancedUnit.GetComponent<MainGun>().enabled = false;//can not fire with  main gun

			troopController.getIntoAPC(apcController.transform, true);
			apcController.garrison(troopController);
		}

		lastTrainedUnit = unitHolder.gameObject;

		VehicleCommander commander = unitController.GetComponent<VehicleCommander>();
		if (commander)
		{
			commander.factoryMove2(this, campSummonPoints[index].position);

		}

		if (building)
		{
			building.openDoor();
		}
	}

	private void makeCampUnit(int unitTypeInput, string playerIdInput, int index)
	{
		// Type 34 is routed to the garrisoned variant with 4 troops of type 95.
		if(unitTypeInput == 34){
			makeCampUnitWithInfantry(unitTypeInput,95,4,playerIdInput,index);
			return;
		}
		if (unitPrefabManager == null)
		{
			unitPrefabManager = GameTool.getManagerTransform().GetComponent<UnitPrefabManager>();
		}
		UnitDataSet temp;
		temp = UnitData.ud.getUnitData(unitTypeInput);
 

		Quaternion storeRotation;
		storeRotation = transform.rotation;
		Vector3 temppoistion = createPoint.position;
        if (GameTool.isGunshipUnit(unitTypeInput))
        {
			temppoistion.y = Config.HELI_FLIGHT + 5;
		}
		Transform unitHolder;
		unitHolder = Instantiate(unitPrefabManager.getUnitPrefab(temp.prefabId), campCreatePoints[index].position, campCreatePoints[index].rotation);
       



        unitHolder.GetComponent<UnitStatusControl>().setUnitInfo(playerIdInput, unitTypeInput, temp.life, temp.armorType);

        UnitStatusControl unitController = unitHolder.GetComponent<UnitStatusControl>();
		lastTrainedUnit = unitHolder.gameObject;

		VehicleCommander commander = unitController.GetComponent<VehicleCommander>();
		if (commander)
		{
			commander.factoryMove2(this, campSummonPoints[index].position);

		}else {
			HelicopterCommander heliCommander = unitController.GetComponent<HelicopterCommander>();
			if(heliCommander){
				unitController.activeUnit();
				heliCommander.MoveToPosition(relayPoint.position);
			}
		}

		if(building){
			building.openDoor();
		}

		readyVoice(unitHolder.gameObject);
	}

	/// <summary>
	/// Returns the first slot whose cooldown has ended, or slot 0 when all are still cooling.
	/// </summary>
	private int getAvailableSlotNum()
	{
		for (int i = 0; i < campCoolDownTimer.Length; i++)
		{
			if (campCoolDownTimer[i] <= 0)
			{
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// Spends one unit of stock and starts that slot's cooldown. The refill timer is set only if it
	/// is not already running, so purchases never reset a refill in progress.
	/// </summary>
	public void makeCampUnit(int unitTypeInput, string playerIdInput)
	{
		if (currentCampUnit > 0)
		{
			int tempNum = getAvailableSlotNum();
			campCoolDownTimer[tempNum] = campCoolDownTime;
			makeCampUnit(unitTypeInput, playerIdInput, tempNum);
			currentCampUnit--;
			if (campUnitRefreshTimer <= 0)
			{
				campUnitRefreshTimer = campUnitRefreshTime;
			}
		}
	}

	/// <summary>
	/// Refills one unit per refresh period while below max. Example: max 3, stock 1, period 20 s
	/// gives stock 2 after 20 s, with the timer restarted, and stock 3 after 40 s.
	/// </summary>
	private void refreshCampData()
	{
		if (isCamp)
		{
			for (int i = 0; i < campCoolDownTimer.Length; i++)
			{
				if (campCoolDownTimer[i] > 0)
				{
					campCoolDownTimer[i] -= Time.fixedDeltaTime;
				}
			}
			if (currentCampUnit < maxCampUnitNum)
			{
				if (campUnitRefreshTimer > 0)
				{
					campUnitRefreshTimer -= Time.fixedDeltaTime;
				}
				if (campUnitRefreshTimer <= 0)
				{
					if (currentCampUnit < maxCampUnitNum)
					{
						currentCampUnit++;
					}
					if (currentCampUnit >= maxCampUnitNum)
					{
						currentCampUnit = maxCampUnitNum;
					}
					else {
						campUnitRefreshTimer = campUnitRefreshTime;
					}
				}
			}
		}
	}

	private void resetCampData()
	{
		if (isCamp)
		{
			for (int i = 0; i < campCoolDownTimer.Length; i++)
			{
				campCoolDownTimer[i] = 0f;
			}
			campUnitRefreshTimer = 0f;
			currentCampUnit = maxCampUnitNum;
		}
	}

	/// <summary>
	/// Each call lowers the period by factor times the base, and calls add up: with a base of 20
	/// and factor 0.25, each call removes 5 s.
	/// </summary>
	public void changeCampRefreshTime(float factor)
	{
		campUnitRefreshTime -= campUnitRefreshTimeStart*factor;
	}

	/// <summary>
	/// Fraction of the current refill period still remaining.
	/// </summary>
	public float getCampUnitRefreshFactor()
	{
		return campUnitRefreshTimer / campUnitRefreshTime;
	}
}
