/*
 * Brightens the player camera's background toward white as the player comes near this object: at
 * 50 units it is grey 0.5, and at 100 it is black. Loads scene 2 when anything enters its trigger.
 */
using UnityEngine;

public class End : MonoBehaviour 
{
    public GameObject player;
	// Use this for initialization
	void Start () 
    {
        player.transform.parent.audio.Stop();
	}

    void FixedUpdate()
    {
        float colorValue = Vector3.Distance(transform.position, player.transform.position) * 0.01f;
        player.GetComponent<Camera>().backgroundColor = new Color(1 - colorValue, 1 - colorValue, 1 - colorValue);
    }

    private void OnTriggerEnter(Collider other)
    {
        Application.LoadLevel(2);
    }
}
