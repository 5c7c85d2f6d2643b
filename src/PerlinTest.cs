using UnityEngine;

/// <summary>
/// Empty behaviour, so attaching it changes nothing.
/// </summary>
public class PerlinTest : MonoBehaviour 
{
    // Use this for initialization
    void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
}
