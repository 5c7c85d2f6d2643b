/*
 * Releasing Jump activates the player, sends StartGame up to ancestors, then deactivates this menu
 * object.
 */
using UnityEngine;

[System.Serializable]
public class Menu : MonoBehaviour
{
	public GameObject player;

	public virtual void  Start ()
	{

	}

	public virtual void  Update ()
	{
		if (Input.GetButtonUp("Jump"))
		{
			player.SetActive(true);
			SendMessageUpwards("StartGame");
			gameObject.SetActive(false);
		}
	}
}
