/*
 * Swings the object's z rotation linearly out to amount over time seconds and back again,
 * repeating forever.
 */
using UnityEngine;

public class RotateLight : MonoBehaviour 
{
    public float amount = 20;
    public float time = 3;

	// Use this for initialization
	void Start () 
    {
        iTween.RotateTo(gameObject, iTween.Hash("z", amount, "time", time, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
	}
}
