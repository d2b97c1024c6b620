using UnityEngine;

public class MapNodeSet : MonoBehaviour
{
    public NodeTheme nodeTheme ;
    public MapNode[] nodeList ;



    // Use this for initialization
    void Awake()
    {
        nodeList = this.transform.GetComponentsInChildren<MapNode>();
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    //Create all nodes by theme.
    public void setNodeTheme (NodeTheme theme) {
        nodeTheme = theme;
        for (int i = 0; i < nodeList.Length; i++) {
            nodeList [i].creatNode (theme);
        }
    }


}
