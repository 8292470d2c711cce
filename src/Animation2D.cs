/*
 * Flips a renderer's main texture through animationList at fps frames per second in a coroutine.
 * Playback starts only when the requested name equals animationName and nothing is running. At the
 * end it destroys the object, restarts if looping, or sends AnimationEnded to the object's
 * scripts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Animation2D : MonoBehaviour {

    public string animationName;
    public float fps;
    public List<Texture2D> animationList;
    public bool loop;
    public bool playOnStart;
    public bool destroyOnEnd;

    private bool isPlaying;

	void Start ()
    {
        if (playOnStart)
            PlayAnimation(animationName);
	}

    void OnEnable()
    {
        if (loop && playOnStart)
            PlayAnimation(animationName);
    }

    void OnDisable()
    {
        isPlaying = false;
        StopCoroutine("Play");
    }

    void PlayAnimation(string name)
    {
        if (name != animationName)
        {
            isPlaying = false;
            StopCoroutine("Play");
        } 
        else 
        {
            // The isPlaying guard stops a double start on first enable, because OnEnable runs Play
            // up to its first yield before Start calls again.
            if(!isPlaying) StartCoroutine("Play");
        }
    }

    public IEnumerator Play()
    {
        isPlaying = true;

        foreach(Texture2D texture in animationList)
        {
            gameObject.renderer.material.mainTexture = texture;
            yield return new WaitForSeconds(1/fps);
        }

        isPlaying = false;

        if(destroyOnEnd)
            Destroy(gameObject);

        else if(loop)
            PlayAnimation(animationName);

        else
            gameObject.SendMessage("AnimationEnded",SendMessageOptions.DontRequireReceiver);
    }
}
