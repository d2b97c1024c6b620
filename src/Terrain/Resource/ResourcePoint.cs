/*
 * Marks a buildable resource spot. On Awake it detaches to the scene root and caches the player
 * set. On Start it spawns a floating build arrow above itself, sets the arrow label to
 * Language.CN_ARROW_BUILD when Option.languageCN is set, and closes the arrow. show reveals the
 * totalPart preview only when the spot has no building and another player owns it; hide always
 * conceals it.
 */
using UnityEngine;
using UnityEngine.UI;
public class ResourcePoint : MonoBehaviour
{
    public Transform toolip;
    public Transform totalPart;
    public bool hasBuilding;
    public string playerId;
    public Transform building;
    /// <summary>
    /// The arrow is spawned 10 units straight above the point.
    /// </summary>
    private Vector3 arrowPos= new Vector3(0, 10, 0);
    private PlayerSet playerSet;
    private FloatingArrow arrow;
    private GameObject icon;
    public bool isHarbor;
    // Use this for initialization
    void Awake()
    {
        // Setting the parent to null keeps the world position, so the point stays where it was
        // placed.
        transform.parent = null;
        playerSet = GameTool.getPlayerSet();
    }

    void Start()
    {
        icon = (GameObject)Instantiate(Resources.Load(Config.BUILDARROW_ICON_PATH), transform.position + arrowPos, Quaternion.identity);
        arrow = icon.transform.GetComponent<FloatingArrow>();
        if(Option.languageCN)
        {
            Text tip = arrow.GetComponentInChildren<Text>();
            if(tip)
            {
                tip.text = Language.CN_ARROW_BUILD;
            }
        }
        arrow.close();
    }

    private void Update()
    {
    }

    public void hide()
    {
        showPreview(false);
    }

    public void show()
    {
        if(!hasBuilding)
        {
            if(playerId!= playerSet.getCurrentPlayerId())
            {
                showPreview(true);
            }
        }
    }

    public void showPreview(bool input)
    {
        if (input)
        {
            totalPart.gameObject.SetActive(true);
        }
        else
        {
            totalPart.gameObject.SetActive(false);
        }
    }
}
