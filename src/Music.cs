/*
 * Plays the Texty track through AudioManager two seconds after Start; at Start, it calls Mute if
 * AudioManager reports being muted.
 */
using UnityEngine;

public class Music : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        Invoke("PlayNewSong", 2f);
        if(AudioManager.IsMuted)
        {
            AudioManager.Mute();
        }
            
		
	}
    void PlayNewSong()
    {
        AudioManager.Play("Texty", true, .1f);
    }
	
}
