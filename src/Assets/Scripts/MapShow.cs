/*
 * Fills the attached UI image and two text fields with the icon, maximum player count and
 * description for the currently loaded level.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapShow : MonoBehaviour {

	public Text mapPlayerNum;
	public Text mapDescription;
	private Image mapImage;

	// Use this for initialization
	void Start () {
		mapImage = GetComponent<Image> ();
		// The sprite is looked up under Icons/Maps by the level's name; a missing sprite yields
		// null.
		Sprite sprite = Resources.Load ("Icons/Maps/" + Application.loadedLevelName, typeof(Sprite)) as Sprite;
		mapImage.overrideSprite = sprite;
		MapDataSet dataSet = MapData.getMapData (Application.loadedLevelName);
		// Without map data, both text fields keep whatever they already showed.
		if (dataSet != null) {
			mapPlayerNum.text = dataSet.maxPlayerNum.ToString();
			mapDescription.text = dataSet.description;
		}
	}
	
	// Update is called once per frame
	void Update () {

	}
}
