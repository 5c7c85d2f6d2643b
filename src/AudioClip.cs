using UnityEngine;

public class AudioClip : MonoBehaviour 
{
    // Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    private void PlaySoundClip()
    {
        // Plays the AudioSource attached to this same GameObject.
        audio.Play();
    }
}
