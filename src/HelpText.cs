using UnityEngine;

[System.Serializable]
public class HelpText : MonoBehaviour
{
	public HelpText () {}

	public virtual void  Start ()
	{

	}

	public virtual void  Update ()
	{
		bool ft = true;
		if (Input.GetKeyUp(KeyCode.H))
		{
			// Pressing H flips the help text's visibility on each key release.
			if (guiText.enabled == ft) guiText.enabled = false; else guiText.enabled = true;
		}
	}
}
