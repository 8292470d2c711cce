/*
 * Radiation event that gives each monster one charge, up to 2, and pulses the toxic overlay.
 * Finish detaches the overlay, fades it and destroys it after 2 s.
 */
using UnityEngine;

public class EventToxic : MonoBehaviour 
{
    public GameObject toxic;

	void Initialize()
    {
        GameManager.Instance.warning.text = "Radiation: +1 Power!";

        if(GameManager.Instance.monster1.charges < 2)
            GameManager.Instance.monster1.charges++;

        if(GameManager.Instance.monster2.charges < 2)
            GameManager.Instance.monster2.charges++;

        // Sent without DontRequireReceiver, so each monster needs an AnimationEnded receiver.
        GameManager.Instance.monster1.SendMessage("AnimationEnded");
        GameManager.Instance.monster2.SendMessage("AnimationEnded");

        iTween.FadeTo(toxic,iTween.Hash("alpha",0.4f,"time",3.0f,"looptype",iTween.LoopType.pingPong));
    }

    void Finish()
    {
        toxic.transform.parent = null;
        iTween.FadeTo(toxic,0.0f,1.0f);
        Destroy(toxic,2.0f);
    }
}
