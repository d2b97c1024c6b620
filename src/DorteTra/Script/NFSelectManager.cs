/*
 * Keeps the current selection of units and buildings plus ten numbered control groups. Selection
 * changes go through addObject and the deselect methods, which set each object's isSelected flag
 * alongside the list. unitStatus tracks the last-added or last-remaining selected object. Start
 * sets the static temp field and creates the group lists, so group calls made before Start index
 * an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public class NFSelectManager : MonoBehaviour{
    public List<GameObject> objects;

    /// <summary>
    /// Points at the instance whose Start ran most recently.
    /// </summary>
    public static NFSelectManager temp;
    /// <summary>
    /// Indexed 0 to 9, matching the digits that getKeyNum returns.
    /// </summary>
    public List<List<GameObject>> groupLists = new List<List<GameObject>>();
    public List<GameObject> buildingObjects;

    List<GameObject> overlayObjects;
    int num = 0;
    float doubleClickTime = Config.DOUBLE_SELECT_SAME_UNIT_TIME;
    float doubleClickTimer = 0;
    float doubleTypeTime = Config.DOUBLE_RETURN_GROUP_TIME;
    float doubleTypeTimer = 0;
    bool clicked = false, typed = false;
    int typedNum = -1;
    UnitStatusControl unitStatus;


    // Use this for initialization
    void Start () {
        temp = this;
        // Ten groups, one for each number key.
        for (int i = 0; i < 10; ++i)
        {
            groupLists.Add(new List<GameObject>());
        }
    }

    // Update is called once per frame
    void Update () {

    }

    /// <summary>
    /// Clears the isSelected flag on every entry that is not null, then empties the list.
    /// </summary>
    public void deselect()
    {
        if (this.objects.Count == 0)
            return;
        for (int i = 0; i < objects.Count; ++i)
        {
            if (objects[i] != null)
                objects[i].GetComponent<UnitStatusControl>().isSelected = false;
        }
        this.objects.Clear();
    }

    /// <summary>
    /// A null g, or one not in the list, is accepted. After the removal, unitStatus moves to the
    /// last remaining object, or keeps its old value when the list is empty.
    /// </summary>
    public void deselect(GameObject g)
    {
        if (g != null)
            g.GetComponent<UnitStatusControl>().isSelected = false;
        objects.Remove(g);
        if (objects.Count > 0)
            unitStatus = objects[objects.Count - 1].GetComponent<UnitStatusControl>();
    }

    /// <summary>
    /// Nulls are ignored. List.Add does not check for duplicates, so adding an object twice lists
    /// it twice.
    /// </summary>
    public void addObject(GameObject g)
    {
        if(g != null)
        {
            unitStatus = g.GetComponent<UnitStatusControl>();
            unitStatus.isSelected = true;
            objects.Add(g);
        }
    }

    public void deselectBuildings()
    {
        // Walks backwards because deselect removes the entry, which would shift later indexes in a
        // forward loop.
        for(int i = objects.Count - 1; i >= 0; --i)
        {
            if(objects[i].GetComponent<UnitStatusControl>().isBuilding)
            {
                deselect(objects[i]);
            }
        }
    }

    public void deselectAll()
    {
        deselect();
        deselectBuildings();
    }

    /// <summary>
    /// Counts everything in the selection, buildings included.
    /// </summary>
    public bool hasUnitSelected()
    {
        if (countSelectedGroup() > 0)
            return true;
        else
            return false;
    }

    /// <summary>
    /// number must be 0 to 9, or the list indexer throws.
    /// </summary>
    public void addToGroup(GameObject g, int number)
    {
        groupLists[number].Add(g);
    }

    public void removeFromGroup(GameObject g, int number)
    {
        //if not overlapping, number = -1.
        if (number != -1)
        {
            groupLists[number].Remove(g);
        }
    }

    public void removeUnit(GameObject g)
    {
        objects.Remove(g);
        if (objects.Count > 0)
            unitStatus = objects[objects.Count - 1].GetComponent<UnitStatusControl>();
    }

    public int countSelectedGroup()
    {
        if (objects != null)
            return objects.Count;
        return 0;
    }

    /// <summary>
    /// Returns false only for a null or empty group. Otherwise it prunes destroyed entries, walking
    /// backwards so RemoveAt skips none, and returns true even if no entries remain.
    /// </summary>
    bool checkUnitGroup(List<GameObject> group)
    {
        if(group == null || group.Count == 0)
        {
            return false;
        }

        //check the null GameObject, avoid crash
        for (int i = group.Count - 1; i >= 0; --i)
        {
            if (group[i] == null)
                group.RemoveAt(i);
        }

        return true;
    }

    /// <summary>
    /// Returns the first selected object whose status marks it as infantry, or null if there is
    /// none.
    /// </summary>
    public UnitStatusControl getInfantry()
    {
        for (int i = 0; i < objects.Count; ++i)
        {
            if (objects[i] != null)
            {
                var infantry = objects[i].GetComponent<UnitStatusControl>();
                if (infantry != null && infantry.isInfantry == true)
                    return infantry;
            }
        }
        return null;
    }

    /// <summary>
    /// Maps a single-digit string to its number; any other string gives -1, the same value
    /// removeFromGroup treats as no group.
    /// </summary>
    private int getKeyNum(string keyNum)
    {
        int num = -1;
        switch(keyNum) {
            case "1": num = 1;  break;
            case "2": num = 2;  break;
            case "3": num = 3;  break;
            case "4": num = 4;  break;
            case "5": num = 5;  break;
            case "6": num = 6;  break;
            case "7": num = 7;  break;
            case "8": num = 8;  break;
            case "9": num = 9;  break;
            case "0": num = 0;  break;
        }
        return num;
	}
}
