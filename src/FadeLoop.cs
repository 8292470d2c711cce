/*
 * Ping-pongs alpha to 0.2 and back forever at a random 1–3 s pace.
 */
using UnityEngine;

public class FadeLoop : MonoBehaviour {

	// Use this for initialization
	void Start () {
        iTween.FadeTo(gameObject,iTween.Hash("time",Random.Range(1.0f,3.0f),"alpha",0.2f,"looptype",iTween.LoopType.pingPong));
	}

}
