// Stand-in for the engine's standard first-person walking script: walks its object along its own
// facing by the Horizontal and Vertical axes.
using UnityEngine;

public class FPSInputController : MonoBehaviour
{
    public float speed = 5;

    void Update()
    {
        Vector3 walk = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        transform.position += transform.TransformDirection(walk) * (speed * Time.deltaTime);
    }
}
