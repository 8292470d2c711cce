/*
 * Holds the event prefabs. Each rollEvent call may spawn one and run its Initialize, and
 * removeEvent runs Finish and destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventManager : MonoBehaviour {

    public List<GameObject> eventList;
    public GameObject currentEvent;

    public static EventManager Instance;
    private float prob;

    void Awake()
    {
        Instance = this;
    }

    public GameObject rollEvent()
    {
        // prob starts at 0, grows by 0.1 per miss and resets after a hit, so after three misses
        // the chance is 0.3.
        if(Random.Range(0.0f,1.0f) < prob)
        {
            currentEvent = (GameObject)Instantiate(eventList[Random.Range(0,eventList.Count)]);
            currentEvent.SendMessage("Initialize");
            prob = 0;
        }
        else
        {
            prob += 0.1f;
        }

        return currentEvent;
    }

    public void removeEvent()
    {
        if(currentEvent != null)
        {
            currentEvent.SendMessage("Finish");
            Destroy(currentEvent);
            currentEvent = null;
        }
    }

}
