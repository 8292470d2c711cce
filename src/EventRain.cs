/*
 * Acid rain event that takes one health from each monster above 1, so it never kills.
 */
using UnityEngine;

public class EventRain : MonoBehaviour {

    public GameObject rain;

    void Initialize()
    { 
        GameManager.Instance.warning.text = "Acid Rain: -1 Health!";

        if(GameManager.Instance.monster1.health > 1)
            GameManager.Instance.monster1.Damage(1);

        if(GameManager.Instance.monster2.health > 1)
            GameManager.Instance.monster2.Damage(1);
    }

    void Finish()
    {
        // Detached because EventManager destroys the event right after Finish; emission stops and
        // the rain lingers 2 s.
        rain.transform.parent = null;

        ParticleSystem[] ps = rain.GetComponentsInChildren<ParticleSystem>();

        foreach(ParticleSystem p in ps)
            p.emissionRate = 0;

        Destroy(rain,2.0f);
    }
}
