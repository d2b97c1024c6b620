/*
 * Finds the objects tagged ResourcePoint once at start and sorts their ResourcePoint components
 * into harbor and land lists. After that, every frame it shows one list or neither, according to
 * the show flag and type.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceData : MonoBehaviour {

    public bool show;
    public int type = 1;

    List<ResourcePoint> landResourcePoints = new List<ResourcePoint>();
    List<ResourcePoint> harborResourcePoints = new List<ResourcePoint>();

    /// <summary>
    /// Runs only once, so resource points created after Start are never shown or hidden here;
    /// tagged objects without a ResourcePoint component are skipped.
    /// </summary>
    void Start() {
        GameObject[] gameObjectList = GameObject.FindGameObjectsWithTag("ResourcePoint");
        foreach (GameObject gameObject in gameObjectList) {
            Transform root = gameObject.transform;
            if (root) {
                ResourcePoint resourcePoint = root.GetComponent<ResourcePoint>();
                if (resourcePoint) {
                    if (resourcePoint.isHarbor) {
                        harborResourcePoints.Add(resourcePoint);
                    } else {
                        landResourcePoints.Add(resourcePoint);
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update() {
        // Type 2 shows harbor points and type 1 shows land points; with show off, or any other
        // type value, both lists are hidden on every frame.
        for (int i = 0; i < harborResourcePoints.Count; i++) {
            if (show && type == 2) {
                harborResourcePoints[i].show();
            } else {
                harborResourcePoints[i].hide();
            }
        }
        for (int i = 0; i < landResourcePoints.Count; i++) {
            if (show && type == 1) {
                landResourcePoints[i].show();
            } else {
                landResourcePoints[i].hide();
            }
        }
    }
}
