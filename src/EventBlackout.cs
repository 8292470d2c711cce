/*
 * Blackout round event, driven by EventManager through SendMessage. Initialize posts a warning,
 * stops both monsters attacking and guarding, and tweens three background layers and both monsters
 * to black over one second. Finish tweens them back to white and re-enables both actions.
 */
using UnityEngine;

public class EventBlackout : MonoBehaviour 
{
    void Initialize()
    {
        GameManager.Instance.warning.text = "Blackout: Can't Attack/Defend.";
        GameManager.Instance.monster1.canAttack = false;
        GameManager.Instance.monster1.canGuard = false;
        GameManager.Instance.monster2.canAttack = false;
        GameManager.Instance.monster2.canGuard = false;
        iTween.ColorTo(GameManager.Instance.background4,Color.black,1.0f);
        iTween.ColorTo(GameManager.Instance.background3,Color.black,1.0f);
        iTween.ColorTo(GameManager.Instance.background2,Color.black,1.0f);
        iTween.ColorTo(GameManager.Instance.monster1.gameObject,Color.black,1.0f);
        iTween.ColorTo(GameManager.Instance.monster2.gameObject,Color.black,1.0f);
    }

    void Finish()
    {
        iTween.ColorTo(GameManager.Instance.background4,Color.white,1.0f);
        iTween.ColorTo(GameManager.Instance.background3,Color.white,1.0f);
        iTween.ColorTo(GameManager.Instance.background2,Color.white,1.0f);
        iTween.ColorTo(GameManager.Instance.monster1.gameObject,Color.white,1.0f);
        iTween.ColorTo(GameManager.Instance.monster2.gameObject,Color.white,1.0f);
        // Both flags become true whatever they were before Initialize, so this also undoes any
        // other effect that cleared them.
        GameManager.Instance.monster1.canAttack = true;
        GameManager.Instance.monster1.canGuard = true;
        GameManager.Instance.monster2.canAttack = true;
        GameManager.Instance.monster2.canGuard = true;
    }
}
