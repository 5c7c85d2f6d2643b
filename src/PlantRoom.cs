using UnityEngine;

public class PlantRoom : MonoBehaviour 
{
    // Use this for initialization
    void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Only the player triggers this, and the message repeats on every entry.
            SendMessageUpwards("SetAaiscMessage", "Have you tried to arrange furnitures? \nTry it. Might be fun... just saying. \n");
        }
    }
}
