using UnityEngine;

public class TextureOffset : MonoBehaviour 
{
    public float amount;
	
	// Update is called once per frame
	void Update () 
    {
        // Scrolls horizontally at amount UV units per second, independent of frame rate.
        renderer.material.SetTextureOffset("_MainTex", renderer.material.GetTextureOffset("_MainTex")+new Vector2(amount*Time.deltaTime,0));
	}
}
