/*
 * Each frame sets the orthographic size from the aspect ratio: 5:4 gives 5.2 and 16:9 gives 3.7,
 * clamped between them; 4:3 gives about 4.96.
 */
using UnityEngine;

public class HUDByRatio : MonoBehaviour {
	// Update is called once per frame
	void Update ()
    {
        float defaultRatio = 16.0f/9.0f;
        float minRatio = 5.0f/4.0f;

        float currentRatio = Screen.width/(float)Screen.height;

        float zoomFactor = (currentRatio - minRatio)/(defaultRatio - minRatio);

        camera.orthographicSize = Mathf.Lerp(5.2f,3.7f,zoomFactor);

	}
}
