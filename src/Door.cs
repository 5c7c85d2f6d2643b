using UnityEngine;

public class Door : MonoBehaviour 
{
    /// <summary>
    /// PlayerInput opens the door only when the player's keyID is at least this value.
    /// </summary>
    public int securityLevel;

    // Use this for initialization
    void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
}
