using UnityEngine;

/// <summary>
/// Removes its own GameObject as soon as the scene starts, so the object only exists in the editor.
/// </summary>
public class DeactivatePlatform : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Destroy(this.gameObject);
	}
}
