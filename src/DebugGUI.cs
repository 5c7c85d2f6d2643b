using UnityEngine;

public class DebugGUI : MonoBehaviour 
{
    public Rect seedRect;
    Rect positionRect;

	// Use this for initialization
	void Start () 
    {
        // Rect is a struct, so shifting this copy 25 pixels down leaves seedRect unchanged.
        positionRect = seedRect;
        positionRect.y += 25;
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnGUI()
    {
        GUI.TextArea(seedRect, "Seed: " + SeedSingleton.Seed);
        GUI.TextArea(positionRect, "Position: " + transform.position);

    }
}
