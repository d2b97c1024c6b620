using UnityEngine;

public class OutPost : MonoBehaviour
{
    public Firebase[] firebaseList;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
