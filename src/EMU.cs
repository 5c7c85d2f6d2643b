/*
 * Flies the extravehicular vehicle with impulse thrusts while it is unlocked, and parks it at one
 * of two dock poses when it is locked again. Start records both dock poses. SwitchCam, broadcast
 * by GameController.EmuTriggered, toggles the lock, the player camera and the looping audio. Each
 * thrust plays the burst sound, and no new thrust fires while burst is still playing, which spaces
 * the impulses apart.
 */
using UnityEngine;

public class EMU : MonoBehaviour 
{
    private float speed = 1.0f;
    private float rotationSpeed = 0.1f;
    private bool locked = true;
    public GameObject playerCamera;
    private Vector3 dockPosition;
    private Quaternion dockRotation;
    private Vector3 dockPosition2;
    private Quaternion dockRotation2;
    public GameObject secondDock;
    public AudioSource burst;
    public bool ending;

	// Use this for initialization
	void Start () 
    {
        // Dock 1 is the pose the vehicle starts with in the scene, and dock 2 is secondDock's pose
        // at startup.
        dockPosition = transform.position;
        dockRotation = transform.rotation;
        dockPosition2 = secondDock.transform.position;
        dockRotation2 = secondDock.transform.rotation;
	}
	
	// Update is called once per frame
	void Update () 
    {

	}

    void FixedUpdate()
    {
        // ending takes priority over the lock, so no input is read while it is set.
        if (ending) 
        {
            audio.Stop();
            burst.Play();
        }
        else if(!locked)
        {
            if (Input.GetAxis("Horizontal") != 0 && !burst.isPlaying)
            {
                rigidbody.AddRelativeTorque(new Vector3(0, Input.GetAxis("Horizontal"), 0)
                    * rotationSpeed, ForceMode.Impulse);
                burst.Play();
            }
            if (Input.GetAxis("Vertical") != 0 && !burst.isPlaying)
            {
                rigidbody.AddRelativeForce(Vector3.forward * speed
                    * Input.GetAxis("Vertical"), ForceMode.Impulse);
                burst.Play();
            }
            if (Input.GetButton("Jump") && !burst.isPlaying)
            {
                rigidbody.AddRelativeForce(Vector3.up * speed, ForceMode.Impulse);
                burst.Play();
            }
            if (Input.GetButton("Crouch") && !burst.isPlaying)
            {
                rigidbody.AddRelativeForce(Vector3.down * speed, ForceMode.Impulse);
                burst.Play();
            }
        }
    }

    void SwitchCam(int dockID)
    {
        // The lock flips on every call, so calls must alternate between entering and leaving.
        // dockID matters only on the call that relocks; any ID other than 1 or 2 stops the vehicle
        // where it is.
        locked = !locked;
        playerCamera.SetActive(!playerCamera.activeSelf);
        audio.enabled = !audio.enabled;
        if (locked)
        {
            if (dockID == 1)
            {
                transform.position = dockPosition;
                transform.rotation = dockRotation;
            }
            else if (dockID == 2)
            {
                transform.position = dockPosition2;
                transform.rotation = dockRotation2;
            }
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
        }
    }
}
