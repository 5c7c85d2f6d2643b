/*
 * Handles the player's actions each frame. It fires pooled projectiles, eases a carried item
 * toward the crosshair, and casts a short ray toward the crosshair to use whatever it hits. Tagged
 * targets drive play: vehicle triggers, doors gated by a key count, a gun pickup, keycards, a
 * keyboard and carryable items. Status text goes upwards through SetAaiscMessage. usable records
 * whether the current target can be used, and OnGUI shows the Use prompt while it is true.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour 
{

	/// <summary>
	/// Non-null while an item is carried. itemUsesGravity keeps that item's own gravity flag so it
	/// can be restored on drop.
	/// </summary>
	public Transform itemCurrentlyHeld;
	private float pickupRange = 10;
	bool itemUsesGravity;
	
	Camera theCamera;
	public Transform crossHair;
	FPSInputController player;
    bool usable;

	GUIStyle style;
	public Font font;
    public Projectile projectilePrefab;
    const int maxProjectiles = 50;
    Projectile[] projectiles;
    int projectileIndex;
    public GameObject gun;
    int keyID;
    bool keyboardUsed;
    public bool thisEmu;

    void Awake () 
	{
		style = new GUIStyle();
		style.font = font;
		style.normal.textColor = Color.cyan;

    	// Builds a fixed ring of 50 inactive projectiles up front, so firing reuses them instead
    	// of creating new ones.
    	projectiles = new Projectile[maxProjectiles];
        for (int i = 0; i < maxProjectiles; i++)
        {
            projectiles[i] = (Projectile)Instantiate(projectilePrefab, Vector3.zero, Quaternion.identity);
            projectiles[i].gameObject.SetActive(false);
        }
	}

    void Update () 
    {
        // After the inversion the mask covers every layer except 8, so the ray passes through
        // layer 8 objects.
        LayerMask mask = 1 << 8;
        mask = ~mask;

        if (itemCurrentlyHeld)
        {
            // Each frame the held item closes 4 × deltaTime of the remaining gap, for example 8%
            // at 50 fps. It takes this object's rotation plus a tiny fixed offset.
            itemCurrentlyHeld.rigidbody.MovePosition(Vector3.Lerp (itemCurrentlyHeld.rigidbody.position, crossHair.position, 4f * Time.deltaTime));
            Vector3 speed = new Vector3(1, 1, 1);
            Quaternion deltaRotation = Quaternion.Euler(speed * Time.deltaTime);
            itemCurrentlyHeld.rigidbody.MoveRotation(transform.rotation * deltaRotation);

        }

        if (Input.GetButtonDown("Fire") && gun.activeSelf)
        {
            // The slot at projectileIndex is reused even if still active, and its 5-second
            // lifetime restarts; Projectile.Update deactivates it when that runs out.
            projectiles[projectileIndex].gameObject.SetActive(true);
            projectiles[projectileIndex].timeoutDestructor = 5.0f;
            // The shot spawns 1.5 forward, 0.2 right and 0.34 down in local space and leaves at 50
            // units per second along the facing direction.
            Vector3 position = transform.position;
            position += transform.TransformDirection(Vector3.forward * 1.5f);
            position += transform.TransformDirection(Vector3.right * 0.2f);
            position += transform.TransformDirection(Vector3.down * 0.34f);
            projectiles[projectileIndex].rigidbody.velocity = transform.TransformDirection (Vector3.forward * 50);
            projectiles[projectileIndex].rigidbody.angularVelocity = Vector3.zero;
            projectiles[projectileIndex].transform.position = position;
            projectiles[projectileIndex].transform.rotation = transform.rotation;

            if (!thisEmu)
            {
                gun.audio.Play();
                projectiles[projectileIndex].rigidbody.useGravity = true;
            }
            else
            {
                projectiles[projectileIndex].rigidbody.useGravity = true;
            }
            
    		// Wraps after slot 49, so the 51st shot reuses the first projectile.
    		if (projectileIndex + 1 == maxProjectiles)
            {
        		projectileIndex = 0;
    		}
                else
            {
                projectileIndex++;
            }
        }
            
		
		RaycastHit hit;
	        Vector3 direction = crossHair.position - transform.position;
		
	
		if (Input.GetButtonDown ("Use") && itemCurrentlyHeld != null)
		{
			
			if(itemCurrentlyHeld.rigidbody != null)
			{
				itemCurrentlyHeld.rigidbody.velocity = Vector3.zero;
				itemCurrentlyHeld.rigidbody.angularVelocity = Vector3.zero;
			}
			// Drop restores the gravity flag saved at pickup and puts the item on layer 0. The
			// drop branch comes before the ray, so a Use that drops an item uses nothing else that
			// frame.
			itemCurrentlyHeld.rigidbody.useGravity = itemUsesGravity;
			itemCurrentlyHeld.gameObject.layer = 0;
			itemCurrentlyHeld = null;
		}
		else if (Physics.Raycast(transform.position, direction, out hit, 2.6f, mask))
		{
            if (hit.collider.CompareTag("emuTrigger1") || hit.collider.CompareTag("vehicle"))
            {
                usable = true;
                if (Input.GetButtonDown("Use"))
                {
                    Debug.Log("emuTrigger");
                    // Dock 1 selects the first dock pose in EMU and the first airlock in
                    // PlayerController; emuTrigger2 below sends 2 for the second pair.
                    gameObject.SendMessageUpwards("EmuTriggered", 1);
                    SendMessageUpwards("SetAaiscMessage", "First time in an Extravehicular Mobility Unit?. \nI'll play classical music for you. It's relaxing. \nEMU controls are following: \nLEFT/RIGHT: rotate. L-SHIFT/R-CTRL: descend. JUMP: elevate. \nDON'T ACCELERATE TOO MUCH, because then it will be hard to stop!");
                }
            }
			else if(hit.collider.CompareTag("emuTrigger2"))
			{
                usable = true;
				if(Input.GetButtonDown ("Use"))
				{
                    Debug.Log("emuTrigger");
				    gameObject.SendMessageUpwards("EmuTriggered", 2);
				}
			}
			else if(hit.collider.CompareTag("door"))
			{
                usable = true;
                if (Input.GetButtonDown("Use"))
				{
                    // keyID counts keycards plus the keyboard, so the door opens once that count
                    // reaches securityLevel.
                    if (hit.collider.transform.parent.GetComponent<Door>().securityLevel <= keyID)
                    {
                	    hit.collider.transform.animation.CrossFade("open");
                        if (hit.collider.transform.parent.audio != null && !hit.collider.transform.parent.audio.isPlaying)
                            hit.collider.transform.parent.audio.Play();
                    }
                    else
                    {
                        SendMessageUpwards("SetAaiscMessage", "Access denied. Insert a keycard. \nOnly officers have keycards to the bridge. You're an engineer Jim.");
                    }
                }
			}
            else if (hit.collider.CompareTag("airlockDoorOuter") && thisEmu)
            {
                // Outer airlock doors respond only when thisEmu is set, and do nothing, with no
                // message, when keyID is too low.
                usable = true;
                if (Input.GetButtonDown("Use") && hit.collider.transform.parent.GetComponent<Door>().securityLevel <= keyID)
                {
                    hit.collider.transform.animation.CrossFade("open");
                    if (hit.collider.transform.parent.audio != null && !hit.collider.transform.parent.audio.isPlaying)
                        hit.collider.transform.parent.audio.Play();
                }
            }
            else if(hit.collider.CompareTag("gun"))
            {
                usable = true;
				if(Input.GetButtonDown ("Use"))
				{
                    // Enabling gun is what lets Fire shoot. The pickup is destroyed, so it can be
                    // taken once.
                    gun.SetActive(true);
                    Destroy(hit.collider.gameObject);
                }
			}
            else if(hit.collider.CompareTag("key"))
            {
                usable = true;
				if(Input.GetButtonDown ("Use"))
				{
                    // With two keycards, keyID is 2 and a door with securityLevel 2 opens.
                    keyID++;
                    Destroy(hit.collider.gameObject);
                    SendMessageUpwards("SetAaiscMessage", "You found a keycard!");
                }
            }
            else if(hit.collider.CompareTag("keyboard"))
            {
                usable = true;
				if(Input.GetButtonDown ("Use"))
				{
                    // The keyboard is not consumed, but only its first Use raises keyID.
                    if (!keyboardUsed)
                        keyID++;
                    keyboardUsed = true;
                    SendMessageUpwards("SetAaiscMessage", "Airlock unlocked.");
                }
            }
            else if(hit.collider.CompareTag("carryable"))
			{
                usable = true;
				// One item at a time. Pickup saves its gravity flag, switches gravity off so only
				// MovePosition moves it, and puts it on layer 9.
				if(Input.GetButtonDown ("Use") && itemCurrentlyHeld == null)
				{
					itemCurrentlyHeld = hit.collider.transform;
					itemUsesGravity = itemCurrentlyHeld.rigidbody.useGravity;
					itemCurrentlyHeld.rigidbody.useGravity = false;
					itemCurrentlyHeld.gameObject.layer = 9;
				}
			}
            else if(hit.collider.CompareTag("aaisc"))
            {
                usable = true;
            }
            else if(usable)
            {
                // Any other tag hides the prompt, and so does a ray that hits nothing.
                usable = false;
            }

            // Runs after the tag checks, so one Use press can act on a tagged object and also send
            // its AaiscMessage, which replaces any text sent earlier that frame. The component is
            // looked up on the parent when there is one, otherwise on the hit object.
            if(Input.GetButtonDown ("Use"))
            {
				AaiscMessage aaiscMessage;
				if (hit.collider.transform.parent != null)
				{
					aaiscMessage = hit.collider.transform.parent.GetComponent<AaiscMessage>();
				}
				else
				{
					aaiscMessage = hit.collider.transform.GetComponent<AaiscMessage>();
				}
                if (aaiscMessage != null)
                {
                    Debug.Log("message: " + aaiscMessage.message);
                    SendMessageUpwards("SetAaiscMessage", aaiscMessage.message);
                }
            }

		}
        else if (usable)
        {
            usable = false;
        }
    }

    void OnGUI()
    {
        if (usable)
            GUI.Label(new Rect(Screen.width * 0.49f, Screen.height * 0.45f, 100, 20), "Use(e/mouse2)", style);
    }
}
