using UnityEngine;

public class PlayerController : MonoBehaviour 
{
    public GameObject firstAirLock;
    public GameObject secondAirLock;

    // Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    /// <summary>
    /// Moves the walking player to the airlock of the dock just used. Other IDs leave it where it
    /// is.
    /// </summary>
    void SwitchCam(int dockID)
    {
        if (dockID == 1)
        {
            transform.position = firstAirLock.transform.position;
        }
        else if (dockID == 2)
        {
            transform.position = secondAirLock.transform.position;
        }
    }
}
