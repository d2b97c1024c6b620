/*
 * Stands for a ground slot on which a structure can be placed. Awake detaches it from its parent
 * and caches the renderers of its parts. Start snaps it to the ground and spawns a floating build
 * arrow, closed at first. hide and show, called each frame by BuildingPlatformSet, turn those
 * renderers and the arrow off or on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuildingPlatform : MonoBehaviour
{
    public int type = 1;

    public Transform body;
    public Transform[] part;
    public Material[] normal;

    public bool hasBuilding;
    public string playerId;
    public Transform building;

    PlayerSet playerSet;
    FloatingArrow arrow;

    GameObject icon;
    Vector3 arrowPos = new Vector3(0f, 10f, 0f);

    ToolManager tm;

    private List<Renderer> partRender = new List<Renderer>();

    void Awake()
    {
        transform.parent = null;
        playerSet = GameTool.getPlayerSet();
        // With no parts assigned, every transform under body, body itself included, counts as a
        // part.
        if (part == null || part.Length == 0)
        {
            part = body.GetComponentsInChildren<Transform>();
        }
        for (int i = 0; i < part.Length; i++)
        {
            Renderer r = part[i].GetComponent<Renderer>();
            if (r)
            {
                partRender.Add(r);
            }
        }
        tm = GameTool.getToolManager();
    }
    // Use this for initialization
    void Start ()
    {
        transform.position = tm.getGroundHitPoint(transform.position);
        
        icon = (GameObject)GameObject.Instantiate(Resources.Load(Config.BUILDARROW_ICON_PATH), transform.position + arrowPos, Quaternion.identity);
        arrow = icon.transform.GetComponent<FloatingArrow>();
        if (Option.languageCN)
        {
            Text text = arrow.GetComponentInChildren<Text>();
            if (text)
            {
                text.text = Language.CN_ARROW_BUILD;
            }
        }
        
        arrow.close();
    }
	
    public void hide()
    {
        changeMaterial(0);
    }

    public void show()
    {
        // Shown only while the slot is free or held by a player other than the current one.
        if (!hasBuilding || playerId != playerSet.getCurrentPlayerId())
        {
            changeMaterial(1);
        }
    }

    /// <summary>
    /// 0 hides the renderers and closes the arrow; 1 shows them with normal[0] and opens the arrow.
    /// The arrow is changed only inside the loop, so a platform with no renderers never changes it.
    /// </summary>
    public void changeMaterial(int num)
    {
        for (int i = 0; i < partRender.Count; i++)
        {
            if (num == 0)
            {
                partRender[i].enabled = false;
                if (arrow && arrow.isOpen())
                {
                    arrow.close();
                }
            }
            else if (num == 1)
            {
                partRender[i].enabled = true;
                partRender[i].material = normal[0];
                if (arrow && !arrow.isOpen())
                {
                    arrow.open();
                }
            }
        }
    }
}
