/*
 * down stays true while the mouse is held on this object's collider.
 */
using UnityEngine;

public class GUIButton : MonoBehaviour 
{
    public bool down;

    public string btnName;

    void OnMouseDown()
    {
        down = true; 
    }

    void OnMouseUp()
    {
        down = false;
    }
}
