/*
 * Builds a random map at Start. It fills a list of three themes, then draws a theme for each of
 * ten MapNodeSet regions and applies it, and applying it spawns every node in that set. Each call
 * to makeTheme spawns a new set of pieces.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomMap : MonoBehaviour
{
    public MapNodeSet up;
    public MapNodeSet leftUp;
    public MapNodeSet rightUp;
    public MapNodeSet left;
    public MapNodeSet right;
    public MapNodeSet center;
    public MapNodeSet leftDown;
    public MapNodeSet rightDown;
    public MapNodeSet down;
    public MapNodeSet small;

    List<NodeTheme> themeList = new List<NodeTheme>();
    // Use this for initialization
    void Start()
    {
        themeList.Add(NodeTheme.MilitaryBase);
        themeList.Add(NodeTheme.Resident);
        themeList.Add(NodeTheme.Industry);

        makeTheme();
    }

    // Update is called once per frame
    void Update()
    {

    }

    //Create the node theme.
    public void makeTheme()
    {
        // A theme is drawn before each null check, so a missing region still uses up one draw.
        // Regions draw independently, so neighbouring regions can share a theme.
        NodeTheme nt = chooseTheme();
        if (up != null) up.setNodeTheme(nt);
        nt = chooseTheme();
        if (leftUp != null) leftUp.setNodeTheme(nt);
        nt = chooseTheme();
        if (rightDown != null) rightDown.setNodeTheme(nt);
        nt = chooseTheme();
        if (rightUp != null) rightUp.setNodeTheme(nt);
        nt = chooseTheme();
        if (leftDown != null) leftDown.setNodeTheme(nt);
        nt = chooseTheme();
        if (left != null) left.setNodeTheme(nt);
        nt = chooseTheme();
        if (right != null) right.setNodeTheme(nt);
        nt = chooseTheme();
        if (center != null) center.setNodeTheme(nt);
        nt = chooseTheme();
        if (down != null) down.setNodeTheme(nt);
        nt = chooseTheme();
        if (small != null) small.setNodeTheme(nt);
    }

    //Random select the theme.
    NodeTheme chooseTheme()
    {
        // Needs Start to have filled themeList first; with an empty list, Range returns 0 and the
        // index then throws.
        int num = 0;
        num = Random.Range(0, themeList.Count);
        return themeList[num];
    }

}
