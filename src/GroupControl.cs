/*
 * Turns group orders (move, reverse, attack, stop, garrison, board, unload) into per-unit calls on
 * Commander, driver, Infantry, Firebase and APC components. Most public entry points first remove
 * null or unusable entries from the caller's list, which changes that list. They then sort the
 * units into groups by component and reset driver reverse state where needed. Grouped moves go
 * through move, airMove or airJetMove, which rank units relative to the travel direction and hand
 * out slots from FormationRowPoints, row by row backward from the target. Garrison and boarding
 * use the ToolManager fetched in Awake, and other scripts reach this instance through the static
 * gc assigned in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupControl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, not Awake, so it stays null (or keeps an earlier instance) until this
    /// component's Start has run. Code that reads it during another object's Awake may therefore
    /// see the old value.
    /// </summary>
    public static GroupControl gc;
    /// <summary>
    /// ToolManager from GameTool.getToolManager. Only AutoGarrison and AutoGetIn use it, to filter
    /// the selection, search nearby objects and split infantry between seats.
    /// </summary>
    private ToolManager tm;
    /// <summary>
    /// Scratch record for each unit, used by the formation builders. Sorting reorders these records
    /// and each row takes them from the front, so index is the only link back to the unit in the
    /// list being ordered.
    /// </summary>
    private class PositionInfo
    {
        /// <summary>
        /// Holds the current position, or in shift mode Commander.getLastMovePoint, so a queued
        /// formation is planned from the previous waypoint rather than from the unit's current
        /// spot.
        /// </summary>
        public Vector3 position;
        public int index;
        /// <summary>
        /// Signed square of the position's projection on moveVector: positive ahead of the world
        /// origin along the travel direction, negative behind. Keeping the sign while squaring
        /// preserves order, so a larger value means further forward. Example: projections 3 and -2
        /// give 9 and -4.
        /// </summary>
        public float rowSort;
        /// <summary>
        /// The same signed square taken along lineVector (moveVector turned 90° about Y). It orders
        /// the units inside one row from the negative flank to the positive one.
        /// </summary>
        public float columnSort;
    }

    private void Awake()
    {
        // Fetched in Awake, so tm is already set before this object's Start and before any later
        // order reaches AutoGarrison or AutoGetIn.
        tm = GameTool.getToolManager();
    }
    // Use this for initialization
    void Start()
    {
        gc = this;
    }
    /// <summary>
    /// Backs each selected unit away from the direction it faces. Entries that are null or lack
    /// UnitStatusControl are removed from the caller's list. Walking from the end keeps RemoveAt
    /// from shifting entries that have not been visited yet.
    /// </summary>
    public void ReverseMove(List<GameObject> selectedGameObjects, float range)
    {
        for (int i = selectedGameObjects.Count - 1; i >= 0; i--)
        {
            if (selectedGameObjects[i] == null || selectedGameObjects[i].transform.GetComponent<UnitStatusControl>() == null)
            {
                selectedGameObjects.RemoveAt(i);
            }
            else
            {
                VehicleDriver vehicleDriverScript = (VehicleDriver)selectedGameObjects[i].transform.GetComponent<VehicleDriver>();
                if (vehicleDriverScript)
                {
                    // Brakes only when the vehicle is not already reversing, so a switch from
                    // forward to reverse starts from a stop. A vehicle that is already reversing
                    // keeps its speed.
                    if (!vehicleDriverScript.isReverse())
                    {
                        vehicleDriverScript.Brake();
                    }
                    vehicleDriverScript.setReverse(true);
                }
                else
                {
                    HelicopterDriver heliDriverScript = (HelicopterDriver)selectedGameObjects[i].transform.GetComponent<HelicopterDriver>();
                    if (heliDriverScript)
                    {
                        if (!heliDriverScript.isReverse())
                        {
                            heliDriverScript.InstantBrake();
                        }
                        // A helicopter aims twice as far back as other units: with range 10, a
                        // helicopter at the origin facing +Z targets (0,0,-20).
                        Vector3 position = selectedGameObjects[i].transform.position - selectedGameObjects[i].transform.forward * 2.0f * range;
                        // The point counts as usable only when the camera's getFixedPosition
                        // returns it unchanged; Vector3 == compares with a small tolerance. If the
                        // point changes, reverse is not set, and the unit falls through to the Jet
                        // check and then to the generic move below.
                        if (GameObject.Find("mainCamera").GetComponent<mainCamera>().getFixedPosition(position) == position)
                        {
                            heliDriverScript.setReverse(true);
                            selectedGameObjects[i].GetComponent<Commander>().MoveToPosition(false, position);
                            continue;
                        }
                    }
                    // A jet never gets a ground point. A jet that is neither a drone nor carrier
                    // based is recalled with manualBackToCarrier, and every jet skips the generic
                    // move through continue.
                    Jet jetControl = selectedGameObjects[i].transform.GetComponent<Jet>();
                    if (jetControl)
                    {
                        if (!jetControl.isDrone && !jetControl.isCarrierBased)
                        {
                            jetControl.manualBackToCarrier();
                        }
                        continue;
                    }
                }
                // Generic retreat for everything not handled above, including vehicles whose
                // reverse flag was just set: the point range units behind the current facing.
                // Example: at (0,0,0) facing +Z with range 5, the target is (0,0,-5).
                selectedGameObjects[i].GetComponent<Commander>().MoveToPosition(false, selectedGameObjects[i].transform.position - selectedGameObjects[i].transform.forward * range);
            }
        }
    }
    /// <summary>
    /// Single-unit form of the list ReverseMove, with the same vehicle and helicopter handling but
    /// no jet branch, so a jet here reaches the generic move at the end. An invalid unit is ignored
    /// rather than removed from anything.
    /// </summary>
    public void ReverseMove(GameObject unit, float range)
    {
        if (unit == null || unit.transform.GetComponent<UnitStatusControl>() == null)
        {
            return;
        }
        VehicleDriver vehicleDriverScript = (VehicleDriver)unit.transform.GetComponent<VehicleDriver>();
        if (vehicleDriverScript)
        {
            if (!vehicleDriverScript.isReverse())
            {
                vehicleDriverScript.Brake();
            }
            vehicleDriverScript.setReverse(true);
        }
        else
        {
            HelicopterDriver heliDriverScript = (HelicopterDriver)unit.transform.GetComponent<HelicopterDriver>();
            if (heliDriverScript)
            {
                if (!heliDriverScript.isReverse())
                {
                    heliDriverScript.InstantBrake();
                }
                Vector3 position = unit.transform.position - unit.transform.forward * 2.0f * range;
                // The camera object is looked up by name on every call; if the returned point
                // differs, the helicopter keeps its reverse state unchanged and takes the shorter
                // generic retreat.
                if (GameObject.Find("mainCamera").GetComponent<mainCamera>().getFixedPosition(position) == position)
                {
                    heliDriverScript.setReverse(true);
                    unit.transform.GetComponent<Commander>().MoveToPosition(false, position);
                    // return plays the role that continue plays in the list form: it skips the
                    // generic range move after the helicopter has been sent to its longer point.
                    return;
                }
            }
        }
        unit.GetComponent<Commander>().MoveToPosition(false, unit.transform.position - unit.transform.forward * range);
    }
    /// <summary>
    /// Splits the selection into five groups and forms each group separately around targetPoint.
    /// Each group computes its own centre and direction toward the same point. Null entries and
    /// entries without UnitStatusControl are removed from the caller's list.
    /// </summary>
    public void FormationMove(List<GameObject> selectedGameObjects, Vector3 targetPoint, bool isShiftDown)
    {
        List<GameObject> unitVehicles = new List<GameObject>();
        List<GameObject> unitHelis = new List<GameObject>();
        List<GameObject> unitGrounds = new List<GameObject>();
        List<GameObject> unitShips = new List<GameObject>();
        List<GameObject> unitJets = new List<GameObject>();
        for (int i = selectedGameObjects.Count - 1; i >= 0; i--)
        {
            if (selectedGameObjects[i] == null)
            {
                selectedGameObjects.RemoveAt(i);
            }
            else
            {
                UnitStatusControl usControl;
                if ((usControl = selectedGameObjects[i].transform.GetComponent<UnitStatusControl>()) == null)
                {
                    selectedGameObjects.RemoveAt(i);
                }
                else if (usControl.isAirUnit)
                {
                    if (usControl.GetComponent<HelicopterCommander>())
                    {
                        unitHelis.Add(selectedGameObjects[i]);
                    }
                    else if (usControl.GetComponent<JetCommander>())
                    {
                        unitJets.Add(selectedGameObjects[i]);
                    }
                }
                else if (usControl.isShip)
                {
                    unitShips.Add(selectedGameObjects[i]);
                }
                else
                {
                    // Non-ship ground units are split by the Infantry component. Infantry go to
                    // unitVehicles and are formed with infantry spacing; all other ground units go
                    // to unitGrounds.
                    Infantry infantryScript = selectedGameObjects[i].GetComponent<Infantry>();
                    if (infantryScript)
                    {
                        unitVehicles.Add(selectedGameObjects[i]);//士兵用地面队形
                    }
                    else
                    {
                        unitGrounds.Add(selectedGameObjects[i]);

                        // This is the reverse of ReverseMove's test: a vehicle that is currently
                        // reversing is braked before reverse is cleared, so a forward move starts
                        // from a stop.
                        VehicleDriver vehicleDriverScript = (VehicleDriver)selectedGameObjects[i].transform.GetComponent<VehicleDriver>();
                        if (vehicleDriverScript)
                        {
                            if (vehicleDriverScript.isReverse())
                            {
                                vehicleDriverScript.Brake();
                            }
                            vehicleDriverScript.setReverse(false);
                        }
                    }
                }
            }
        }
        if (unitGrounds.Count > 0)//地面单位
        {
            // isShiftDown is passed through, so the formation is planned from each unit's
            // getLastMovePoint and MoveToPosition receives the flag.
            move(unitGrounds, targetPoint, false, Config.FORMATION_ROWNUM, Config.FORMATION_COLUMN_DISTANCE, Config.FORMATION_ROW_DISTANCE,isShiftDown);
        }
        // Helicopter and jet drivers are not braked or reset in this method; only ground vehicles
        // had their reverse state changed above.
        if (unitHelis.Count > 0)
        {
            airMove(unitHelis, targetPoint, Config.FORMATION_ROWNUM, Config.FORMATION_COLUMN_DISTANCE, Config.FORMATION_ROW_DISTANCE,isShiftDown);
        }
        if (unitShips.Count > 0)
        {
            move(unitShips, targetPoint, false, Config.SHIP_FORMATION_ROWNUM, Config.SHIP_FORMATION_COLUMN_DISTANCE, Config.SHIP_FORMATION_ROW_DISTANCE, isShiftDown);
        }
        if (unitVehicles.Count > 0)
        {
            // Infantry use INFANTRY_FORMATION_ROW_DISTANCE for both the column and the row
            // spacing, which gives a square grid. The row count per line matches the other ground
            // units.
            move(unitVehicles, targetPoint, false, Config.FORMATION_ROWNUM, Config.INFANTRY_FORMATION_ROW_DISTANCE, Config.INFANTRY_FORMATION_ROW_DISTANCE,isShiftDown);
        }
        if (unitJets.Count > 0)
        {
            airJetMove(unitJets, targetPoint, Config.FORMATION_ROWNUM, Config.FORMATION_COLUMN_DISTANCE, Config.FORMATION_ROW_DISTANCE, isShiftDown);
        }
    }

    /// <summary>
    /// Sends a selection to a firebase: infantry garrison it directly, other ground units form up
    /// on its position, and air units form at flight height over it. Every air unit goes to
    /// unitHelis here, jets included, and airMove later orders only those that have
    /// HelicopterCommander.
    /// </summary>
    public void FormationGarrison(List<GameObject> selectedGameObjects, Transform firebase)
    {
        Vector3 targetPoint = firebase.position;
        List<GameObject> unitHelis = new List<GameObject>();
        List<GameObject> unitGrounds = new List<GameObject>();
        List<GameObject> infantry = new List<GameObject>();
        for (int i = selectedGameObjects.Count - 1; i >= 0; i--)
        {
            if (selectedGameObjects[i] == null || selectedGameObjects[i].transform.GetComponent<UnitStatusControl>() == null)
            {
                selectedGameObjects.RemoveAt(i);
            }
            else if (selectedGameObjects[i].transform.GetComponent<UnitStatusControl>().isAirUnit)
            {
                unitHelis.Add(selectedGameObjects[i]);
                HelicopterDriver heliDriverScript = (HelicopterDriver)selectedGameObjects[i].transform.GetComponent<HelicopterDriver>();
                if (heliDriverScript)
                {
                    // The helicopter is braked instantly only when it is not reversing, and its
                    // reverse flag is then cleared in both cases.
                    if (!heliDriverScript.isReverse())
                    {
                        heliDriverScript.InstantBrake();
                    }
                    heliDriverScript.setReverse(false);
                }
            }
            else
            {
                Infantry infantryScript = selectedGameObjects[i].GetComponent<Infantry>();
                if (infantryScript)
                {
                    infantry.Add(selectedGameObjects[i]);
                }
                else
                {
                    unitGrounds.Add(selectedGameObjects[i]);
                    VehicleDriver vehicleDriverScript = (VehicleDriver)selectedGameObjects[i].transform.GetComponent<VehicleDriver>();
                    if (vehicleDriverScript)
                    {
                        if (vehicleDriverScript.isReverse())
                        {
                            vehicleDriverScript.Brake();
                        }
                        vehicleDriverScript.setReverse(false);
                    }
                }
            }
        }
        // The check uses the whole selection's count, not unitGrounds. With no ground units, move
        // receives an empty list, its row loop runs zero times and no order is sent.
        if (selectedGameObjects.Count > 0)
        {
            // isShiftDown is fixed to false, so current positions drive the layout and
            // MoveToPosition receives false.
            move(unitGrounds, targetPoint, false, Config.FORMATION_ROWNUM, Config.FORMATION_COLUMN_DISTANCE, Config.FORMATION_ROW_DISTANCE,false);
        }
        if (unitHelis.Count > 0)
        {
            airMove(unitHelis, targetPoint, Config.FORMATION_ROWNUM, Config.FORMATION_COLUMN_DISTANCE, Config.FORMATION_ROW_DISTANCE,false);
        }
        if (infantry.Count > 0)
        {
            // Infantry skip the formation and each one gets Infantry.garrison with the firebase
            // transform.
            garrison(infantry, firebase);
        }
    }

    /// <summary>
    /// Same as the GameObject overload, but over UnitStatusControl references. Only null entries
    /// are dropped, and each unit's gameObject is what goes into the group lists.
    /// </summary>
    public void FormationGarrison(List<UnitStatusControl> selectedGameObjects, Transform firebase)
    {
        Vector3 targetPoint = firebase.position;
        List<GameObject> unitHelis = new List<GameObject>();
        List<GameObject> unitGrounds = new List<GameObject>();
        List<GameObject> infantry = new List<GameObject>();
        for (int i = selectedGameObjects.Count - 1; i >= 0; i--)
        {
            if (selectedGameObjects[i] == null || selectedGameObjects[i] == null)
            {
                selectedGameObjects.RemoveAt(i);
            }
            else if (selectedGameObjects[i].isAirUnit)
            {
                unitHelis.Add(selectedGameObjects[i].gameObject);
                HelicopterDriver heliDriverScript = (HelicopterDriver)selectedGameObjects[i].transform.GetComponent<HelicopterDriver>();
                if (heliDriverScript)
                {
                    if (!heliDriverScript.isReverse())
                    {
                        heliDriverScript.InstantBrake();
                    }
                    heliDriverScript.setReverse(false);
                }
            }
            else
            {
                Infantry infantryScript = selectedGameObjects[i].GetComponent<Infantry>();
                if (infantryScript)
                {
                    infantry.Add(selectedGameObjects[i].gameObject);
                }
                else
                {
                    unitGrounds.Add(selectedGameObjects[i].gameObject);
                    VehicleDriver vehicleDriverScript = (VehicleDriver)selectedGameObjects[i].transform.GetComponent<VehicleDriver>();
                    if (vehicleDriverScript)
                    {
                        if (vehicleDriverScript.isReverse())
                        {
                            vehicleDriverScript.Brake();
                        }
                        vehicleDriverScript.setReverse(false);
                    }
                }
            }
        }
        if (selectedGameObjects.Count > 0)
        {
            move(unitGrounds, targetPoint, false, Config.FORMATION_ROWNUM, Config.FORMATION_COLUMN_DISTANCE, Config.FORMATION_ROW_DISTANCE,false);
        }
        if (unitHelis.Count > 0)
        {
            airMove(unitHelis, targetPoint, Config.FORMATION_ROWNUM, Config.FORMATION_COLUMN_DISTANCE, Config.FORMATION_ROW_DISTANCE,false);
        }
        if (infantry.Count > 0)
        {
            garrison(infantry, firebase);
        }
    }

    /// <summary>
    /// Removes nulls, then forms the whole list in the air without splitting it by type. Entries
    /// without HelicopterCommander still count toward the centre and take up a slot, but receive no
    /// order.
    /// </summary>
    public void FormationAirMove(List<GameObject> selectedGameObjects, Vector3 targetPoint)
    {
        for (int i = selectedGameObjects.Count - 1; i >= 0; i--)
        {
            if (selectedGameObjects[i] == null)
            {
                selectedGameObjects.RemoveAt(i);
            }
        }
        if (selectedGameObjects.Count > 0)
        {
            airMove(selectedGameObjects, targetPoint, Config.FORMATION_ROWNUM, Config.FORMATION_COLUMN_DISTANCE, Config.FORMATION_ROW_DISTANCE,false);
        }
    }

    /// <summary>
    /// Removes nulls, then attackMove gives every remaining unit the same AttackTarget order on
    /// target.
    /// </summary>
    public void FormationAttack(List<GameObject> selectedGameObjects, Transform target)
    {
        for (int i = selectedGameObjects.Count - 1; i >= 0; i--)
        {
            if (selectedGameObjects[i] == null)
            {
                selectedGameObjects.RemoveAt(i);
            }
        }
        if (selectedGameObjects.Count > 0)
        {
            attackMove(selectedGameObjects, target, Config.FORMATION_ROWNUM, Config.FORMATION_COLUMN_DISTANCE, Config.FORMATION_ROW_DISTANCE);
        }
    }

    /// <summary>
    /// Attack-move for a GameObject selection. Only nulls are removed, so every remaining entry
    /// must carry a Commander, because move calls it for each one. Reverse flags are cleared first
    /// so units head forward.
    /// </summary>
    public void MoveToAttack(List<GameObject> selectedGameObjects, Vector3 targetPoint)
    {
        for (int i = selectedGameObjects.Count - 1; i >= 0; i--)
        {
            if (selectedGameObjects[i] == null)
            {
                selectedGameObjects.RemoveAt(i);
                continue;
            }
            VehicleDriver vehicleDriverScript;
            vehicleDriverScript = (VehicleDriver)selectedGameObjects[i].transform.GetComponent<VehicleDriver>();
            // Vehicles brake only when leaving reverse, and helicopters brake instantly only when
            // not reversing. Both end with reverse cleared before move sends them to their slots.
            if (vehicleDriverScript)
            {
                if (vehicleDriverScript.isReverse())
                {
                    vehicleDriverScript.Brake();
                }
                vehicleDriverScript.setReverse(false);
            }
            else
            {
                HelicopterDriver heliDriverScript = (HelicopterDriver)selectedGameObjects[i].transform.GetComponent<HelicopterDriver>();
                if (heliDriverScript)
                {
                    if (!heliDriverScript.isReverse())
                    {
                        heliDriverScript.InstantBrake();
                    }
                    heliDriverScript.setReverse(false);
                }
            }
        }
        if (selectedGameObjects.Count > 0)
        {
            move(selectedGameObjects, targetPoint, true, Config.FORMATION_ROWNUM, Config.FORMATION_COLUMN_DISTANCE, Config.FORMATION_ROW_DISTANCE, false);
        }
    }
    /// <summary>
    /// Same steps as MoveToAttack, but over UnitStatusControl entries, routed to the
    /// UnitStatusControl overload of move with isAttackMove true.
    /// </summary>
    public void AttackMoveOrder(List<UnitStatusControl> selectedGameObjects, Vector3 targetPoint)
    {
        for (int i = selectedGameObjects.Count - 1; i >= 0; i--)
        {
            if (selectedGameObjects[i] == null)
            {
                selectedGameObjects.RemoveAt(i);
                continue;
            }
            VehicleDriver vehicleDriverScript;
            vehicleDriverScript = (VehicleDriver)selectedGameObjects[i].transform.GetComponent<VehicleDriver>();
            if (vehicleDriverScript)
            {
                if (vehicleDriverScript.isReverse())
                {
                    vehicleDriverScript.Brake();
                }
                vehicleDriverScript.setReverse(false);
            }
            else
            {
                HelicopterDriver heliDriverScript = (HelicopterDriver)selectedGameObjects[i].transform.GetComponent<HelicopterDriver>();
                if (heliDriverScript)
                {
                    if (!heliDriverScript.isReverse())
                    {
                        heliDriverScript.InstantBrake();
                    }
                    heliDriverScript.setReverse(false);
                }
            }
        }
        if (selectedGameObjects.Count > 0)
        {
            move(selectedGameObjects, targetPoint, true, Config.FORMATION_ROWNUM, Config.FORMATION_COLUMN_DISTANCE, Config.FORMATION_ROW_DISTANCE, false);
        }
    }
    /// <summary>
    /// Like AttackMoveOrder, but isAttackMove is false, so each unit gets MoveToPosition(false,
    /// slot) instead of AttackMoveToPosition.
    /// </summary>
    public void MoveOrder(List<UnitStatusControl> selectedGameObjects, Vector3 targetPoint)
    {
        for (int i = selectedGameObjects.Count - 1; i >= 0; i--)
        {
            if (selectedGameObjects[i] == null)
            {
                selectedGameObjects.RemoveAt(i);
                continue;
            }
            VehicleDriver vehicleDriverScript;
            vehicleDriverScript = (VehicleDriver)selectedGameObjects[i].transform.GetComponent<VehicleDriver>();
            if (vehicleDriverScript)
            {
                if (vehicleDriverScript.isReverse())
                {
                    vehicleDriverScript.Brake();
                }
                vehicleDriverScript.setReverse(false);
            }
            else
            {
                HelicopterDriver heliDriverScript = (HelicopterDriver)selectedGameObjects[i].transform.GetComponent<HelicopterDriver>();
                if (heliDriverScript)
                {
                    if (!heliDriverScript.isReverse())
                    {
                        heliDriverScript.InstantBrake();
                    }
                    heliDriverScript.setReverse(false);
                }
            }
        }
        if (selectedGameObjects.Count > 0)
        {
            move(selectedGameObjects, targetPoint, false, Config.FORMATION_ROWNUM, Config.FORMATION_COLUMN_DISTANCE, Config.FORMATION_ROW_DISTANCE, false);
        }
    }

    /// <summary>
    /// Lays units out in rows at targetPoint, facing from the group centre toward it. Units are
    /// ranked by how far forward they stand along that direction. The first unitPerRow fill row 0
    /// at the target, the next fill row 1 behind it, and so on. Inside a row, units keep their
    /// side-by-side order across the travel line.
    /// </summary>
    private void move(List<UnitStatusControl> selectedGameObjects, Vector3 targetPoint, bool isAttackMove, int unitPerRow, float columnDistance, float rowDistance, bool isShiftDown)
    {
        int unitNum = selectedGameObjects.Count;
        int num = unitNum;
        List<Vector3> pointList = new List<Vector3>();

        // The target is flattened to y=0, and the centre is flattened below, so moveVector lies
        // flat and the slots sit at ground height.
        targetPoint.y = 0;
        Vector3 center = new Vector3(0f, 0f, 0f);
        List<PositionInfo> positionList = new List<PositionInfo>();
        for (int i = 0; i < selectedGameObjects.Count; i++)
        {
            PositionInfo pInfo = new PositionInfo();
            if (!isShiftDown)
            {
                pInfo.position = selectedGameObjects[i].transform.position;
            }
            else
            {
                // In shift mode every unit needs a Commander here, because its last move point
                // replaces its transform position.
                pInfo.position = selectedGameObjects[i].transform.GetComponent<Commander>().getLastMovePoint();
            }
            pInfo.index = i;
            positionList.Add(pInfo);
            center += pInfo.position;

        }
        // Mean of the collected positions. An empty list divides by zero here, but num is then 0
        // and the row loop issues nothing.
        center = center / unitNum;
        center.y = 0;
        Vector3 moveVector = targetPoint - center;
        // lineVector is moveVector turned 90° about Y, taken before both are normalised. If
        // targetPoint equals the centre, both normalise to zero and every slot collapses onto
        // targetPoint.
        Vector3 lineVector = (Quaternion.Euler(0, 90f, 0) * moveVector);
        moveVector = moveVector.normalized;
        lineVector = lineVector.normalized;
        for (int i = 0; i < positionList.Count; i++)
        {
            Vector3 tempRowVecPart;
            Vector3 tempLineVecPart;
            tempRowVecPart = positionList[i].position;
            tempLineVecPart = positionList[i].position;
            // Projections are measured from the world origin, not from the centre. Only the
            // relative order is used, and a constant shift does not change it.
            tempRowVecPart = Vector3.Project(tempRowVecPart, moveVector);
            tempLineVecPart = Vector3.Project(tempLineVecPart, lineVector);
            // A zero projection normalises to a zero vector, fails this tolerance comparison and
            // gets rowSort -0.
            if (tempRowVecPart.normalized == moveVector)
            {
                positionList[i].rowSort = tempRowVecPart.sqrMagnitude;
            }
            else
            {
                positionList[i].rowSort = -tempRowVecPart.sqrMagnitude;
            }
            if (tempLineVecPart.normalized == lineVector)
            {
                positionList[i].columnSort = tempLineVecPart.sqrMagnitude;
            }
            else
            {
                positionList[i].columnSort = -tempLineVecPart.sqrMagnitude;
            }
        }
        // Descending rowSort puts the unit furthest ahead first, and it takes the front row.
        // List.Sort is not stable, so units with equal values may come out in any order.
        positionList.Sort(delegate (PositionInfo t1, PositionInfo t2)
        {
            return t2.rowSort.CompareTo(t1.rowSort);
        });
        int rowNum = 0;
        // Each pass builds one row. unitPerRow must be at least 1: with 0 the row has no slots,
        // num never decreases and the loop does not end.
        while (num > 0)
        {
            List<PositionInfo> tempList = new List<PositionInfo>();
            // A full row gets unitPerRow slots and the last row gets only what remains. Example: 7
            // units with unitPerRow 3 give rows of 3, 3 and 1, and the lone last slot sits on the
            // travel axis.
            if (num >= unitPerRow)
            {
                pointList = FormationRowPoints(targetPoint, moveVector, lineVector, unitPerRow, columnDistance, rowDistance, rowNum);
            }
            else
            {
                pointList = FormationRowPoints(targetPoint, moveVector, lineVector, num, columnDistance, rowDistance, rowNum);
            }
            // Takes units off the front of the ranked list. The number taken equals
            // pointList.Count, so tempList[i] and pointList[i] pair up one to one.
            for (int i = 0; i < unitPerRow && i < num; i++)
            {
                tempList.Add(positionList[0]);
                positionList.Remove(positionList[0]);
            }
            // Ascending columnSort matches FormationRowPoints' slot order, which runs from the
            // negative lineVector side to the positive one, so units keep their relative
            // side-by-side order.
            tempList.Sort(delegate (PositionInfo t1, PositionInfo t2)
            {
                return t1.columnSort.CompareTo(t2.columnSort);
            });

            for (int i = 0; i < pointList.Count; i++)
            {
                if (isAttackMove)
                {
                    // index maps the sorted record back to its unit in selectedGameObjects, whose
                    // order was never changed.
                    selectedGameObjects[tempList[i].index].GetComponent<Commander>().AttackMoveToPosition(pointList[i]);
                }
                else
                {
                    selectedGameObjects[tempList[i].index].GetComponent<Commander>().MoveToPosition(isShiftDown, pointList[i]);
                }
                // num falls once per issued slot, and the while loop ends when every unit has one.
                num -= 1;
            }
            rowNum += 1;
        }
    }

    /// <summary>
    /// Removes null entries, including destroyed objects, which Unity compares equal to null, from
    /// the caller's list before stop touches the remaining ones.
    /// </summary>
    public void StopMove(List<GameObject> selectedGameObjects)
    {
        for (int i = selectedGameObjects.Count - 1; i >= 0; i--)
        {
            if (selectedGameObjects[i] == null)
            {
                selectedGameObjects.RemoveAt(i);
            }
        }
        if (selectedGameObjects.Count > 0)
        {
            stop(selectedGameObjects);
        }
    }

    /// <summary>
    /// Pairs infantry with firebases within AUTO_GARRISON_RANGE. If the selection holds infantry,
    /// firebases near it are searched. If not, firebases in the selection look for infantry near
    /// them. Either way the infantry pool is handed out firebase by firebase, in the order the
    /// search returned them.
    /// </summary>
    public void AutoGarrison(List<GameObject> selectedGameObjects)
    {
        float range = Config.AUTO_GARRISON_RANGE;
        List<GameObject> firebases = new List<GameObject>();
        List<GameObject> infantry = new List<GameObject>();
        List<GameObject> buildedFirebase = new List<GameObject>();
        List<GameObject> infantryToGarrison = new List<GameObject>();
        infantry = tm.filterInfantry(selectedGameObjects);
        if (infantry != null && infantry.Count > 0)
        {
            firebases = tm.detectFirebase(selectedGameObjects, range, true);
            infantryToGarrison.AddRange(infantry);
            for (int i = 0; i < firebases.Count; i++)
            {
                GameObject tFirebase = firebases[i];
                // devideTeam receives the pool, this firebase's getEmptySit value and its
                // position. Units in the first out list garrison this firebase, and the second out
                // list replaces the pool, so later firebases draw only from what is left.
                // buildedFirebase holds infantry, not firebases.
                tm.devideTeam(infantryToGarrison, tFirebase.GetComponent<Firebase>().getEmptySit(), tFirebase.transform.position, out buildedFirebase, out infantryToGarrison);
                for (int j = 0; j < buildedFirebase.Count; j++)
                {
                    buildedFirebase[j].transform.GetComponent<Infantry>().garrison(tFirebase.transform);
                }
            }
        }
        else
        {
            // No infantry was selected, so the selected firebases search for infantry instead.
            // detectInfantry gets 1 here and 2 in AutoGetIn.
            firebases = tm.filterFirebase(selectedGameObjects);
            if (firebases != null && firebases.Count > 0)
            {
                infantry = tm.detectInfantry(firebases, range, 1);
                if (infantry != null && infantry.Count > 0)
                {
                    infantryToGarrison.AddRange(infantry);
                    for (int i = 0; i < firebases.Count; i++)
                    {
                        GameObject tFirebase = firebases[i];
                        tm.devideTeam(infantryToGarrison, tFirebase.GetComponent<Firebase>().getEmptySit(), tFirebase.transform.position, out buildedFirebase, out infantryToGarrison);
                        for (int j = 0; j < buildedFirebase.Count; j++)
                        {
                            buildedFirebase[j].transform.GetComponent<Infantry>().garrison(tFirebase.transform);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same pairing as AutoGarrison, but with APCs and AUTO_PICKUP_RANGE. The list named firebases
    /// holds APC objects here, seat counts come from APC.getEmptySit, and matched infantry board
    /// through Infantry.garrison with the APC transform.
    /// </summary>
    public void AutoGetIn(List<GameObject> selectedGameObjects)
    {
        float range = Config.AUTO_PICKUP_RANGE;
        List<GameObject> firebases = new List<GameObject>();
        List<GameObject> infantry = new List<GameObject>();
        List<GameObject> buildedFirebase = new List<GameObject>();
        List<GameObject> infantryToGarrison = new List<GameObject>();
        infantry = tm.filterInfantry(selectedGameObjects);
        if (infantry != null && infantry.Count > 0)
        {
            firebases = tm.detectAPC(selectedGameObjects, range);
            infantryToGarrison.AddRange(infantry);
            for (int i = 0; i < firebases.Count; i++)
            {
                GameObject tFirebase = firebases[i];
                // Each APC takes its share in turn from infantryToGarrison, which the last out
                // argument replaces with whatever this APC did not take.
                tm.devideTeam(infantryToGarrison, tFirebase.GetComponent<APC>().getEmptySit(), tFirebase.transform.position, out buildedFirebase, out infantryToGarrison);
                for (int j = 0; j < buildedFirebase.Count; j++)
                {
                    buildedFirebase[j].transform.GetComponent<Infantry>().garrison(tFirebase.transform);
                }
            }
        }
        else
        {
            firebases = tm.filterAPC(selectedGameObjects);
            if (firebases != null && firebases.Count > 0)
            {
                infantry = tm.detectInfantry(firebases, range, 2);
                if (infantry != null && infantry.Count > 0)
                {
                    infantryToGarrison.AddRange(infantry);
                    for (int i = 0; i < firebases.Count; i++)
                    {
                        GameObject tFirebase = firebases[i];
                        tm.devideTeam(infantryToGarrison, tFirebase.GetComponent<APC>().getEmptySit(), tFirebase.transform.position, out buildedFirebase, out infantryToGarrison);
                        for (int j = 0; j < buildedFirebase.Count; j++)
                        {
                            buildedFirebase[j].transform.GetComponent<Infantry>().garrison(tFirebase.transform);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unloads each selected Firebase or APC; a unit with both components only gets
    /// Firebase.getOut. Nulls are skipped, and the caller's list is left unchanged.
    /// </summary>
    public void GetOut(List<GameObject> selectedGameObjects)
    {
        for (int i = 0; i < selectedGameObjects.Count; i++)
        {
            GameObject tFirebase = selectedGameObjects[i];
            if (tFirebase == null)
            {
                continue;
            }
            if (tFirebase.GetComponent<Firebase>())
            {
                tFirebase.GetComponent<Firebase>().getOut();
            }
            else if (tFirebase.GetComponent<APC>())
            {
                tFirebase.GetComponent<APC>().getOut();
            }
        }
    }

    /// <summary>
    /// Builds the slots of one row. offset centres the columns around the axis: maxColumn 4 gives
    /// column factors -1.5, -0.5, 0.5, 1.5, and maxColumn 3 gives -1, 0, 1.
    /// </summary>
    private List<Vector3> FormationRowPoints(Vector3 targetPoint, Vector3 moveVector, Vector3 lineVector,
        int maxColumn, float columnDistance, float rowDistance, int rowNum)
    {
        List<Vector3> pointList = new List<Vector3>();
        float offset = -((float)maxColumn - 1) / 2;
        Vector3 point = new Vector3(0, 0, 0);
        Vector3 tempLineVector = new Vector3(0, 0, 0);
        float t;
        t = rowDistance * rowNum;
        // moveVector is a struct parameter, so Scale changes only this local copy. It is scaled by
        // rowDistance*rowNum and then multiplied by rowDistance again below, which puts a row
        // rowDistance² × rowNum behind targetPoint. Example: rowDistance 3 and rowNum 2 give 18
        // units back, and row 0 sits on targetPoint.
        moveVector.Scale(new Vector3(t, t, t));
        for (int i = 0; i < maxColumn; i++)
        {
            // Both branches yield lineVector × t × columnDistance, because scaling by -t and
            // subtracting equals scaling by t and adding. The lateral offset is therefore
            // columnDistance² times the column factor: columnDistance 2 and factor -1 give 4 units
            // toward -lineVector.
            t = columnDistance * (offset + i);
            tempLineVector = lineVector;
            if (t < 0)
            {
                tempLineVector.Scale(new Vector3(-t, -t, -t));
                point = targetPoint - moveVector * rowDistance - tempLineVector * columnDistance;
            }
            else
            {
                tempLineVector.Scale(new Vector3(t, t, t));
                point = targetPoint - moveVector * rowDistance + tempLineVector * columnDistance;
            }
            pointList.Add(point);
        }
        return pointList;
    }
    /// <summary>
    /// Calls Infantry.garrison(firebase) for each unit. The callers only pass units that were
    /// already found to have an Infantry component.
    /// </summary>
    private void garrison(List<GameObject> selectedGameObjects, Transform firebase)
    {
        for (int i = 0; i < selectedGameObjects.Count; i++)
        {
            selectedGameObjects[i].GetComponent<Infantry>().garrison(firebase);
        }
    }
    /// <summary>
    /// Same steps as the UnitStatusControl overload above, over GameObjects. FormationMove,
    /// FormationGarrison and MoveToAttack use this one, so a change to the layout logic applies to
    /// both overloads only if it is made in both.
    /// </summary>
    private void move(List<GameObject> selectedGameObjects, Vector3 targetPoint, bool isAttackMove, int unitPerRow, float columnDistance, float rowDistance, bool isShiftDown)
    {
        int unitNum = selectedGameObjects.Count;
        int num = unitNum;
        List<Vector3> pointList = new List<Vector3>();

        targetPoint.y = 0;
        Vector3 center = new Vector3(0f, 0f, 0f);
        List<PositionInfo> positionList = new List<PositionInfo>();
        for (int i = 0; i < selectedGameObjects.Count; i++)
        {
            PositionInfo pInfo = new PositionInfo();
            if (!isShiftDown)
            {
                pInfo.position = selectedGameObjects[i].transform.position;
            }
            else
            {
                // In shift mode the last move point is used both for ranking and for the centre,
                // so the formation is planned relative to where the previous orders end.
                pInfo.position = selectedGameObjects[i].transform.GetComponent<Commander>().getLastMovePoint();
            }
                pInfo.index = i;
            positionList.Add(pInfo);
            center += pInfo.position;
            
        }
        center = center / unitNum;
        center.y = 0;
        Vector3 moveVector = targetPoint - center;
        Vector3 lineVector = (Quaternion.Euler(0, 90f, 0) * moveVector);
        moveVector = moveVector.normalized;
        lineVector = lineVector.normalized;
        for (int i = 0; i < positionList.Count; i++)
        {
            Vector3 tempRowVecPart;
            Vector3 tempLineVecPart;
            tempRowVecPart = positionList[i].position;
            tempLineVecPart = positionList[i].position;
            tempRowVecPart = Vector3.Project(tempRowVecPart, moveVector);
            tempLineVecPart = Vector3.Project(tempLineVecPart, lineVector);
            if (tempRowVecPart.normalized == moveVector)
            {
                positionList[i].rowSort = tempRowVecPart.sqrMagnitude;
            }
            else
            {
                positionList[i].rowSort = -tempRowVecPart.sqrMagnitude;
            }
            if (tempLineVecPart.normalized == lineVector)
            {
                positionList[i].columnSort = tempLineVecPart.sqrMagnitude;
            }
            else
            {
                positionList[i].columnSort = -tempLineVecPart.sqrMagnitude;
            }
        }
        positionList.Sort(delegate (PositionInfo t1, PositionInfo t2)
        {
            return t2.rowSort.CompareTo(t1.rowSort);
        });
        int rowNum = 0;
        while (num > 0)
        {
            List<PositionInfo> tempList = new List<PositionInfo>();
            if (num >= unitPerRow)
            {
                // Rows are filled front to back; rowNum grows each pass and pushes the slots
                // further behind targetPoint.
                pointList = FormationRowPoints(targetPoint, moveVector, lineVector, unitPerRow, columnDistance, rowDistance, rowNum);
            }
            else
            {
                pointList = FormationRowPoints(targetPoint, moveVector, lineVector, num, columnDistance, rowDistance, rowNum);
            }
            for (int i = 0; i < unitPerRow && i < num; i++)
            {
                tempList.Add(positionList[0]);
                positionList.Remove(positionList[0]);
            }
            tempList.Sort(delegate (PositionInfo t1, PositionInfo t2)
            {
                return t1.columnSort.CompareTo(t2.columnSort);
            });
            for (int i = 0; i < pointList.Count; i++)
            {
                if (isAttackMove)
                {
                    // isAttackMove selects AttackMoveToPosition; otherwise MoveToPosition receives
                    // isShiftDown together with the slot.
                    selectedGameObjects[tempList[i].index].GetComponent<Commander>().AttackMoveToPosition(pointList[i]);
                }
                else
                {
                    selectedGameObjects[tempList[i].index].GetComponent<Commander>().MoveToPosition(isShiftDown, pointList[i]);
                }
                num -= 1;
            }
            rowNum += 1;
        }
    }
    /// <summary>
    /// Helicopter version of move. The ranking and row slots are the same, but targetPoint is
    /// raised to HELI_FLIGHT, and only units that carry HelicopterCommander are ordered. Other
    /// units still take a slot.
    /// </summary>
    private void airMove(List<GameObject> selectedGameObjects, Vector3 targetPoint, int unitPerRow, float columnDistance, float rowDistance, bool isShiftDown)
    {
        int unitNum = selectedGameObjects.Count;
        int num = unitNum;
        List<Vector3> pointList = new List<Vector3>();

        targetPoint.y = Config.HELI_FLIGHT;
        Vector3 center = new Vector3(0f, 0f, 0f);
        List<PositionInfo> positionList = new List<PositionInfo>();
        for (int i = 0; i < selectedGameObjects.Count; i++)
        {
            PositionInfo pInfo = new PositionInfo();
            if (!isShiftDown)
            {
                pInfo.position = selectedGameObjects[i].transform.position;
            }
            else
            {
                pInfo.position = selectedGameObjects[i].transform.GetComponent<Commander>().getLastMovePoint();
            }
            pInfo.index = i;
            positionList.Add(pInfo);
            center += pInfo.position;
        }
        center = center / unitNum;
        // The centre is set to PLANE_HEIGHT while the target uses HELI_FLIGHT. Any gap between the
        // two gives moveVector, and the lineVector turned from it, a vertical part, which tilts
        // the row offsets with it.
        center.y = Config.PLANE_HEIGHT;
        Vector3 moveVector = targetPoint - center;
        Vector3 lineVector = (Quaternion.Euler(0, 90f, 0) * moveVector);
        moveVector = moveVector.normalized;
        lineVector = lineVector.normalized;
        for (int i = 0; i < positionList.Count; i++)
        {
            Vector3 tempRowVecPart;
            Vector3 tempLineVecPart;
            tempRowVecPart = positionList[i].position;
            tempLineVecPart = positionList[i].position;
            tempRowVecPart = Vector3.Project(tempRowVecPart, moveVector);
            tempLineVecPart = Vector3.Project(tempLineVecPart, lineVector);
            if (tempRowVecPart.normalized == moveVector)
            {
                positionList[i].rowSort = tempRowVecPart.sqrMagnitude;
            }
            else
            {
                positionList[i].rowSort = -tempRowVecPart.sqrMagnitude;
            }
            if (tempLineVecPart.normalized == lineVector)
            {
                positionList[i].columnSort = tempLineVecPart.sqrMagnitude;
            }
            else
            {
                positionList[i].columnSort = -tempLineVecPart.sqrMagnitude;
            }
        }
        positionList.Sort(delegate (PositionInfo t1, PositionInfo t2)
        {
            return t2.rowSort.CompareTo(t1.rowSort);
        });
        int rowNum = 0;
        while (num > 0)
        {
            List<PositionInfo> tempList = new List<PositionInfo>();
            if (num >= unitPerRow)
            {
                pointList = FormationRowPoints(targetPoint, moveVector, lineVector, unitPerRow, columnDistance, rowDistance, rowNum);
            }
            else
            {
                pointList = FormationRowPoints(targetPoint, moveVector, lineVector, num, columnDistance, rowDistance, rowNum);
            }
            for (int i = 0; i < unitPerRow && i < num; i++)
            {
                tempList.Add(positionList[0]);
                positionList.Remove(positionList[0]);
            }
            tempList.Sort(delegate (PositionInfo t1, PositionInfo t2)
            {
                return t1.columnSort.CompareTo(t2.columnSort);
            });

            for (int i = 0; i < pointList.Count; i++)
            {
                // The slot is used up and num reduced even when no HelicopterCommander is found,
                // so the loop still ends.
                if (selectedGameObjects[tempList[i].index].GetComponent<HelicopterCommander>())
                {
                    selectedGameObjects[tempList[i].index].GetComponent<HelicopterCommander>().MoveToPosition(isShiftDown, pointList[i]);
                }
                num -= 1;
            }
            rowNum += 1;
        }
    }
    /// <summary>
    /// Jet version of move. Both the target and the centre are placed at PLANE_HEIGHT, so the
    /// formation is flat at that height, and only units with JetCommander get MoveToPosition.
    /// </summary>
    private void airJetMove(List<GameObject> selectedGameObjects, Vector3 targetPoint, int unitPerRow, float columnDistance, float rowDistance, bool isShiftDown)
    {
        int unitNum = selectedGameObjects.Count;
        int num = unitNum;
        List<Vector3> pointList = new List<Vector3>();

        targetPoint.y = Config.PLANE_HEIGHT;
        Vector3 center = new Vector3(0f, 0f, 0f);
        List<PositionInfo> positionList = new List<PositionInfo>();
        for (int i = 0; i < selectedGameObjects.Count; i++)
        {
            PositionInfo pInfo = new PositionInfo();
            if (!isShiftDown)
            {
                pInfo.position = selectedGameObjects[i].transform.position;
            }
            else
            {
                // This reads Commander, not JetCommander, for the shift-mode starting point, so in
                // shift mode each jet needs a Commander component as well.
                pInfo.position = selectedGameObjects[i].transform.GetComponent<Commander>().getLastMovePoint();
            }
            pInfo.index = i;
            positionList.Add(pInfo);
            center += pInfo.position;
        }
        center = center / unitNum;
        center.y = Config.PLANE_HEIGHT;
        Vector3 moveVector = targetPoint - center;
        Vector3 lineVector = (Quaternion.Euler(0, 90f, 0) * moveVector);
        moveVector = moveVector.normalized;
        lineVector = lineVector.normalized;
        for (int i = 0; i < positionList.Count; i++)
        {
            Vector3 tempRowVecPart;
            Vector3 tempLineVecPart;
            tempRowVecPart = positionList[i].position;
            tempLineVecPart = positionList[i].position;
            tempRowVecPart = Vector3.Project(tempRowVecPart, moveVector);
            tempLineVecPart = Vector3.Project(tempLineVecPart, lineVector);
            if (tempRowVecPart.normalized == moveVector)
            {
                positionList[i].rowSort = tempRowVecPart.sqrMagnitude;
            }
            else
            {
                positionList[i].rowSort = -tempRowVecPart.sqrMagnitude;
            }
            if (tempLineVecPart.normalized == lineVector)
            {
                positionList[i].columnSort = tempLineVecPart.sqrMagnitude;
            }
            else
            {
                positionList[i].columnSort = -tempLineVecPart.sqrMagnitude;
            }
        }
        positionList.Sort(delegate (PositionInfo t1, PositionInfo t2)
        {
            return t2.rowSort.CompareTo(t1.rowSort);
        });
        int rowNum = 0;
        while (num > 0)
        {
            List<PositionInfo> tempList = new List<PositionInfo>();
            if (num >= unitPerRow)
            {
                pointList = FormationRowPoints(targetPoint, moveVector, lineVector, unitPerRow, columnDistance, rowDistance, rowNum);
            }
            else
            {
                pointList = FormationRowPoints(targetPoint, moveVector, lineVector, num, columnDistance, rowDistance, rowNum);
            }
            for (int i = 0; i < unitPerRow && i < num; i++)
            {
                tempList.Add(positionList[0]);
                positionList.Remove(positionList[0]);
            }
            tempList.Sort(delegate (PositionInfo t1, PositionInfo t2)
            {
                return t1.columnSort.CompareTo(t2.columnSort);
            });

            for (int i = 0; i < pointList.Count; i++)
            {
                // As in airMove, a unit without the expected commander still consumes its slot and
                // the count, so the rows keep their shape.
                if (selectedGameObjects[tempList[i].index].GetComponent<JetCommander>())
                {
                    selectedGameObjects[tempList[i].index].GetComponent<JetCommander>().MoveToPosition(isShiftDown, pointList[i]);
                }
                num -= 1;
            }
            rowNum += 1;
        }
    }
    /// <summary>
    /// Clears reverse flags, then ranks the units and builds rows around a point pushed past the
    /// target, in the same way as move. Each unit in every row receives
    /// Commander.AttackTarget(target).
    /// </summary>
    private void attackMove(List<GameObject> selectedGameObjects, Transform target, int unitPerRow, float columnDistance, float rowDistance)
    {
        int unitNum = selectedGameObjects.Count;
        int num = unitNum;
        int count = 0;
        Vector3 offsetVector = new Vector3(0f, 0f, 0f);
        Vector3 targetPoint = target.position;
        float t = 0;
        // count is the number of rows, rounded up: 7 units with unitPerRow 3 give 7/3 = 2, plus 1
        // for the remainder, so 3.
        count = selectedGameObjects.Count / unitPerRow;
        if (selectedGameObjects.Count % unitPerRow > 0)
        {
            count++;
        }
        targetPoint.y = 0f;
        VehicleDriver vehicleDriverScript;
        HelicopterDriver heliDriverScript;

        Vector3 center = new Vector3(0f, 0f, 0f);
        List<PositionInfo> positionList = new List<PositionInfo>();
        for (int i = 0; i < selectedGameObjects.Count; i++)
        {
            PositionInfo pInfo = new PositionInfo();
            pInfo.position = selectedGameObjects[i].transform.position;
            pInfo.index = i;
            positionList.Add(pInfo);
            center += pInfo.position;
            // Reverse is cleared here without a Brake or InstantBrake call, unlike the other order
            // paths.
            vehicleDriverScript = (VehicleDriver)selectedGameObjects[i].transform.GetComponent<VehicleDriver>();
            if (vehicleDriverScript)
            {
                vehicleDriverScript.setReverse(false);
            }
            else
            {
                heliDriverScript = (HelicopterDriver)selectedGameObjects[i].transform.GetComponent<HelicopterDriver>();
                if (heliDriverScript)
                {
                    heliDriverScript.setReverse(false);
                }
            }
        }
        center = center / unitNum;
        center.y = 0f;
        Vector3 moveVector = targetPoint - center;
        Vector3 lineVector = (Quaternion.Euler(0, 90f, 0) * moveVector);
        moveVector = moveVector.normalized;
        lineVector = lineVector.normalized;
        for (int i = 0; i < positionList.Count; i++)
        {
            Vector3 tempRowVecPart;
            Vector3 tempLineVecPart;
            tempRowVecPart = positionList[i].position;
            tempLineVecPart = positionList[i].position;
            tempRowVecPart = Vector3.Project(tempRowVecPart, moveVector);
            tempLineVecPart = Vector3.Project(tempLineVecPart, lineVector);
            if (tempRowVecPart.normalized == moveVector)
            {
                positionList[i].rowSort = tempRowVecPart.sqrMagnitude;
            }
            else
            {
                positionList[i].rowSort = -tempRowVecPart.sqrMagnitude;
            }
            if (tempLineVecPart.normalized == lineVector)
            {
                positionList[i].columnSort = tempLineVecPart.sqrMagnitude;
            }
            else
            {
                positionList[i].columnSort = -tempLineVecPart.sqrMagnitude;
            }
        }
        positionList.Sort(delegate (PositionInfo t1, PositionInfo t2)
        {
            return t2.rowSort.CompareTo(t1.rowSort);
        });
        // Moves the anchor past the target along moveVector by half the formation depth. Example:
        // FORMATION_ROW_DISTANCE 4 with 3 rows shifts it 4 × 3 / 2 = 6 units.
        offsetVector = moveVector;
        t = (float)(Config.FORMATION_ROW_DISTANCE) * count;
        t /= 2;
        offsetVector.Scale(new Vector3(t, t, t));
        targetPoint += offsetVector;
        int rowNum = 0;
        while (num > 0)
        {
            List<PositionInfo> tempList = new List<PositionInfo>();
            List<Vector3> pointList = new List<Vector3>();
            if (num >= unitPerRow)
            {
                pointList = FormationRowPoints(targetPoint, moveVector, lineVector, unitPerRow, columnDistance, rowDistance, rowNum);
            }
            else
            {
                pointList = FormationRowPoints(targetPoint, moveVector, lineVector, num, columnDistance, rowDistance, rowNum);
            }
            for (int i = 0; i < unitPerRow && i < num; i++)
            {
                tempList.Add(positionList[0]);
                positionList.Remove(positionList[0]);
            }
            tempList.Sort(delegate (PositionInfo t1, PositionInfo t2)
            {
                return t1.columnSort.CompareTo(t2.columnSort);
            });

            for (int i = 0; i < pointList.Count; i++)
            {
                // Every unit in the row gets the same target transform, and num falls once per
                // slot, so the loop ends after all the units.
                selectedGameObjects[tempList[i].index].GetComponent<Commander>().AttackTarget(target);
                num -= 1;
            }
            rowNum += 1;
        }
    }
    /// <summary>
    /// Clears the reverse flag on a vehicle or helicopter, then calls Commander.stop. Each entry
    /// needs a Commander, because StopMove only removes nulls.
    /// </summary>
    private void stop(List<GameObject> selectedGameObjects)
    {
        for (int i = 0; i < selectedGameObjects.Count; i++)
        {
            VehicleDriver vehicleDriverScript;
            vehicleDriverScript = (VehicleDriver)selectedGameObjects[i].transform.GetComponent<VehicleDriver>();
            if (vehicleDriverScript)
            {
                vehicleDriverScript.setReverse(false);
            }
            else
            {
                HelicopterDriver heliDriverScript = (HelicopterDriver)selectedGameObjects[i].transform.GetComponent<HelicopterDriver>();
                if (heliDriverScript)
                {
                    heliDriverScript.setReverse(false);
                }
            }
            selectedGameObjects[i].GetComponent<Commander>().stop();
        }
    }
}
