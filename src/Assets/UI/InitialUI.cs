/*
 * Records the empty panel's starting position on Start and moves the panel back to that spot
 * whenever activeEmptyPanel is called.
 */
using UnityEngine;

public class InitialUI : MonoBehaviour {

    public GameObject emptyPanel;
    Vector3 position;
    Vector3 hidePlace = new Vector3(-10000, -10000, -10000);
	
	void Start () {
        position = emptyPanel.transform.position;
        activeEmptyPanel();
    }

	void Update () {
		
	}

    public void activeEmptyPanel()
    {
        emptyPanel.transform.position = position;
    }

    public GameObject getCurrentPanel()
    {
        return emptyPanel;
    }
}
