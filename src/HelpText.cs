/*
 * Flips the attached GUIText between shown and hidden each time the H key is released.
 */
using UnityEngine;

[System.Serializable]
public class HelpText : MonoBehaviour
{
	public virtual void  Start ()
	{

	}

	public virtual void  Update ()
	{
		if (Input.GetKeyUp(KeyCode.H))
		{
			if (guiText.enabled) guiText.enabled = false; else guiText.enabled = true;
		}
	}
}
