/*
 * Shatters a glass pane when a projectile enters its trigger. It plays the sound, turns the object
 * to a fixed rotation, lifts it 1.5 units and starts its particles. It then hides the mesh and
 * disables the collider, so the pane cannot be hit again.
 */
using UnityEngine;

public class Glass : MonoBehaviour 
{
    // Use this for initialization
    void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("projectile"))
        {
            audio.Play();
            Vector3 euler = new Vector3(-90, 360, 0);
            Quaternion fromQuat = Quaternion.identity;
            fromQuat.eulerAngles = euler;
            transform.rotation = fromQuat;
            transform.position = new Vector3(transform.position.x,
                transform.position.y + 1.5f,
                transform.position.z);
            particleSystem.Play();
            GetComponent<MeshRenderer>().enabled = false;
            GetComponent<BoxCollider>().enabled = false;

        }
    }
}
