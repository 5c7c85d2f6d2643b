using UnityEngine;

[System.Serializable]
public class PulseLight : MonoBehaviour
{
	public float duration = 0.7f;

	public virtual void  Update ()
	{
		//sinus magic :-) mainly aligned with a nice conversion from units of time to radians : Time.time /  duration * 2 * PI
		//add a small random number to the argument to make the effect more natural

		float radians = Time.time / duration * 2 * Mathf.PI + Random.Range(0, 0.1f);
		// Scales cosine from -1..1 to 0..1; at duration 0.7, one full pulse lasts 0.7 s.
		float cosine = Mathf.Cos(radians) * 0.5f + 0.5f;

		//we're editing the appropiate attribute... =  <light>intensity = cosine
		light.intensity = cosine;
	}
}
