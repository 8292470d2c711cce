using UnityEngine;
using System.Collections.Generic;

public class Sound : MonoBehaviour
{
    public List<AudioClip> listAudio;
    public static Sound Instance;

	// Use this for initialization
	void Awake () 
    {
        // Makes the most recently awakened Sound the global instance.
        Instance = this;
	}
	
    public void PlaySound(string name)
    {
        // Every clip whose name matches plays at once, and if no clip matches, nothing plays.
        foreach (AudioClip a in listAudio)
        {
            if (a.name.Equals(name))
            {
                audio.PlayOneShot(a);
            }
        }
    }
}
