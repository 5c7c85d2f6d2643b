using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
[System.Serializable]
public class FootStep : MonoBehaviour
{
	public AudioSource leftStep;
	public AudioSource rightStep;
	private int currentStep;
	private float waitTime = 0.7f;

	/// <summary>
	/// Runs as a coroutine for the object's lifetime; while any axis exceeds 0.1 a step plays, then
	/// it waits waitTime (0.7 s) before the next.
	/// </summary>
	public virtual IEnumerator Start ()
	{
		while (true)
		{
			/*       IF Vertical or Horizontal were pressed!     */
			if (Mathf.Abs(Input.GetAxis("Vertical")) > 0.1f || Mathf.Abs(Input.GetAxis("Horizontal")) > 0.1f)
			{
				/*      CYCLING THROUGH THE 2 AUDIO SOURCES TO STEP WITH THE RIGHT FEET      */
				if (currentStep == 0)
				{
					leftStep.Play();
					currentStep = 1;
				}
				else
				{
					rightStep.Play();
					currentStep = 0;
				}
				yield return new WaitForSeconds(waitTime);
			}
			// Yields a frame when idle so the endless loop never stalls the game.
			yield return null;
		}
	}
}
