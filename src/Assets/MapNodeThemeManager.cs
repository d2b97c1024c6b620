/*
 * Holds prefab sets for each theme and slot kind and hands out one prefab. Slots 1 to 4 map to the
 * theme's own sets, slot 5 maps to the shared smallSet for every theme, and any other slot yields
 * no set. An unknown theme falls back to the MilitaryBase sets. One overload picks a random prefab
 * and reports its index; the other returns the prefab for a given theme id, slot and index.
 */
using UnityEngine;

public class MapNodeThemeManager : MonoBehaviour
{
    public Transform[] MilitaryBaseLargeCornerSet;
    public Transform[] MilitaryBaseOpenCornerSet;
    public Transform[] MilitaryBaseSmallCornerSet;
    public Transform[] MilitaryBaseCenterSet;

    public Transform[] ResidentLargeCornerSet;
    public Transform[] ResidentOpenCornerSet;
    public Transform[] ResidentSmallCornerSet;
    public Transform[] ResidentCenterSet;

    public Transform[] IndustryLargeCornerSet;
    public Transform[] IndustryOpenCornerSet;
    public Transform[] IndustrySmallCornerSet;
    public Transform[] IndustryCenterSet;

    public Transform[] smallSet;
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        
    }

    //Create the Transform by theme and type.
    public void getNodeTransform(NodeTheme theme, int num, out Transform nodeTransform, out int index)
    {
        // Random.Range with ints excludes the upper bound, so a set of 3 gives index 0, 1 or 2. A
        // null or empty set yields a null prefab and index 0.
        Transform[] trList = getTransformList(theme, num);
        if (trList != null && trList.Length > 0)
        {
            index = Random.Range(0, trList.Length);
            nodeTransform = trList[index];
        }
        else
        {
            nodeTransform = null;
            index = 0;
        }
    }

    //Create the Transform by id.
    public Transform getNodeTransform(int themeId, int num, int index)
    {
        // There is no bounds check, so the id, slot and index must name an existing entry. For
        // example, themeId 2, num 4 and index 0 give the first ResidentCenterSet prefab.
        Transform[] trList = getTransformList(themeId, num);
        return trList[index];
    }

    //Get the transform by id.
    private Transform[] getTransformList(int themeId, int num)
    {
        NodeTheme theme;
        // Ids 1 to 3 map to MilitaryBase, Resident and Industry; any other id falls back to
        // MilitaryBase.
        switch (themeId)
        {
            case 1:
                theme = NodeTheme.MilitaryBase;
                break;
            case 2:
                theme = NodeTheme.Resident;
                break;
            case 3:
                theme = NodeTheme.Industry;
                break;
            default:
                theme = NodeTheme.MilitaryBase;
                break;
        }
        return getTransformList(theme, num);
    }

    //Get the transform by id.
    private Transform[] getTransformList(NodeTheme theme, int num)
    {

        //Determine the type.
        if (theme == NodeTheme.MilitaryBase)
        {
            // Slots 1 to 4 are large corner, open corner, small corner and center; slot 5 is the
            // shared smallSet.
            switch (num)
            {
                case 1:
                    return MilitaryBaseLargeCornerSet;
                case 2:
                    return MilitaryBaseOpenCornerSet;
                case 3:
                    return MilitaryBaseSmallCornerSet;
                case 4:
                    return MilitaryBaseCenterSet;
                case 5:
                    return smallSet;
            }
        }
        else if (theme == NodeTheme.Resident)
        {
            switch (num)
            {
                case 1:
                    return ResidentLargeCornerSet;
                case 2:
                    return ResidentOpenCornerSet;
                case 3:
                    return ResidentSmallCornerSet;
                case 4:
                    return ResidentCenterSet;
                case 5:
                    return smallSet;
            }
        }
        else if (theme == NodeTheme.Industry)
        {
            switch (num)
            {
                case 1:
                    return IndustryLargeCornerSet;
                case 2:
                    return IndustryOpenCornerSet;
                case 3:
                    return IndustrySmallCornerSet;
                case 4:
                    return IndustryCenterSet;
                case 5:
                    return smallSet;
            }
        }
        else
        {
            switch (num)
            {
                case 1:
                    return MilitaryBaseLargeCornerSet;
                case 2:
                    return MilitaryBaseOpenCornerSet;
                case 3:
                    return MilitaryBaseSmallCornerSet;
                case 4:
                    return MilitaryBaseCenterSet;
                case 5:
                    return smallSet;
            }
        }
        // Reached for any slot outside 1 to 5.
        return null;
    }
}
