/*
 * Swaps in a replacement part. A carryable object other than the broken unit that enters this
 * trigger is flagged, then in LateUpdate released from the player's hold, snapped to the broken
 * unit's saved pose and stopped. Four seconds later the player's parent is blasted away, and ten
 * seconds after that level 1 loads.
 */
using UnityEngine;

public class UnitHolder : MonoBehaviour {
	
	public GameObject brokenUnit;
	private Vector3 unitPosition;
	
	private Quaternion unitRotation;

	public GameObject playerInput;
	
	private bool changed = false;
	
	private Collider newUnit;
	
	// Use this for initialization
	void Awake () {
		// The pose is saved at startup, so the replacement goes where the broken unit first stood
		// even if that unit has since been moved.
		unitPosition = brokenUnit.transform.position;
		unitRotation = brokenUnit.transform.rotation;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if(changed==true){
			Debug.Log("unit changed!");
			playerInput.GetComponent<PlayerInput>().itemCurrentlyHeld = null;
			newUnit.tag = "Untagged";
			newUnit.transform.position = unitPosition;
			newUnit.transform.rotation = unitRotation;
			newUnit.rigidbody.velocity=Vector3.zero;
			newUnit.rigidbody.angularVelocity=Vector3.zero;
			SendMessageUpwards("SetAaiscMessage","Unit changed!");
			changed=false;
			Invoke("Explosion",4);
		}
	}
	
	void Explosion () {
		SendMessageUpwards("SetAaiscMessage","Thank you :)");
		playerInput.transform.parent.rigidbody.constraints=RigidbodyConstraints.None; //emu no constrants to allow it to fly up in explotion
		// Constraints are cleared just before this, so the blast can move and spin the player's
		// parent freely.
		playerInput.transform.parent.rigidbody.AddExplosionForce(10000, transform.position, 100, 3);
		playerInput.transform.parent.particleSystem.Play();
		playerInput.transform.parent.GetComponent<EMU>().ending=true;
		Invoke("EndingScene",10);
	}
	
		
	void EndingScene () {
		Application.LoadLevel(1);
	}
	
	
	void OnTriggerEnter(Collider other){
			Debug.Log("enter");

			if(other.CompareTag("carryable") && other.gameObject!=brokenUnit){
				newUnit = other;
				changed = true;

			}
	}
}
