using UnityEngine;

// Marks a landing ship: like UnitCarrier and Carrier it carries units and has no weapons to list
public class LandingShip : MonoBehaviour {
}
