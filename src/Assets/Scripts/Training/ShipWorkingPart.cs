/*
 * Holds inspector references to a ship's base, bridge, front and back parts and their attachment
 * points, plus one offset vector per part or point. Start, Update and setup all have empty bodies,
 * so the component only exposes these fields and does nothing at runtime.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShipWorkingPart : MonoBehaviour
{
    public Transform shipBase;
    public Transform bridge;
    public Transform frontPart1;
    public Transform frontPart2;
    public Transform backPart1;
    public Transform backPart2;
    public Transform shipBasePoint1;
    public Transform shipBasePoint2;
    public Transform bridgePoint1;
    public Transform bridgePoint2;

    public Vector3 shipBaseOffset1;
    public Vector3 shipBaseOffset2;
    public Vector3 bridgeOffset1;
    public Vector3 bridgeOffset2;
    public Vector3 frontPart1Offset;
    public Vector3 frontPart2Offset;
    public Vector3 backPart1Offset;
    public Vector3 backPart2Offset;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void setup()
    {

    }
}
