using UnityEngine;

public class Projectile : MonoBehaviour
{
    public float timeoutDestructor = 5.0f;

	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Counts down only while active. PlayerInput sets it to 5 on each reuse.
        timeoutDestructor -= Time.deltaTime;

        if (timeoutDestructor <= 0.0f)
        {
            gameObject.SetActive(false);
        }
	}
}
