/*
 * Each frame copies the two monsters from GameManager and sets the HUD from them: three health
 * pips and two charge pips per side, each full or empty, a ready arrow for a human side still
 * choosing, and the choose-action banner. Outside a match it only hides the prompts. The per-side
 * action panels slide out on Hide and back in on Show, which also picks attack and guard icons
 * from the cached monster; GameManager calls the Hide methods by SendMessage.
 */
using UnityEngine;

public class InterfaceGUI : MonoBehaviour 
{
    public GameObject monster1EmptyHealth1;
    public GameObject monster1EmptyHealth2;
    public GameObject monster1EmptyHealth3;
    public GameObject monster1FullHealth1;
    public GameObject monster1FullHealth2;
    public GameObject monster1FullHealth3;

    public GameObject monster2EmptyHealth1;
    public GameObject monster2EmptyHealth2;
    public GameObject monster2EmptyHealth3;
    public GameObject monster2FullHealth1;
    public GameObject monster2FullHealth2;
    public GameObject monster2FullHealth3;

    public GameObject monster1EmptyCharge1;
    public GameObject monster1EmptyCharge2;
    public GameObject monster1FullCharge1;
    public GameObject monster1FullCharge2;

    public GameObject monster2EmptyCharge1;
    public GameObject monster2EmptyCharge2;
    public GameObject monster2FullCharge1;
    public GameObject monster2FullCharge2;

    public GameObject readyLeft;
    public GameObject readyRight;

    public GameObject monster1AttackReady;
    public GameObject monster1AttackNotReady;
    public GameObject monster1Guard;
    public GameObject monster1GuardNot;
    public GameObject monster1Heal;
    public GameObject monster1Load;

    public GameObject monster2AttackReady;
    public GameObject monster2AttackNotReady;
    public GameObject monster2Guard;
    public GameObject monster2GuardNot;
    public GameObject monster2Heal;
    public GameObject monster2Load;

    public GameObject chooseAction;


    public GameObject groupMonster1;
    public GameObject groupMonster2;

    public GameObject groupHealth1;
    public GameObject groupHealth2;

    /// <summary>
    /// Refreshed at the top of every Update; ShowInterface reads them, so they hold the current
    /// match only after an Update has run during it.
    /// </summary>
    private Monster monster1;
    private Monster monster2;

    public static InterfaceGUI Instance;

    void Awake()
    {
        // Set in Awake so GameManager can reach it by SendMessage.
        Instance = this;
    }

    // Use this for initialization
    void Start () 
    {
        // Everything starts hidden, and both action panels slide away until shown.
        readyLeft.SetActiveRecursively(false);
        readyRight.SetActiveRecursively(false);
        chooseAction.SetActiveRecursively(false);

        HideInterface1();
        HideInterface2();
	}

    void Update()
    {

        monster1 = GameManager.Instance.monster1;
        monster2 = GameManager.Instance.monster2;

        // Between matches GameManager nulls its monsters; then only the prompts are hidden and the
        // pips keep their last state.
        if(monster1 == null || monster2 == null)
        {
            readyLeft.SetActiveRecursively(false);
            readyRight.SetActiveRecursively(false);
            chooseAction.SetActiveRecursively(false);
            return;
        }

        // Pip n is full when health exceeds n-1: health 2 fills pips 1 and 2 and leaves pip 3
        // empty, and above 3 all stay full.
        bool fullHealth11 = monster1.health > 0;
        bool fullHealth12 = monster1.health > 1;
        bool fullHealth13 = monster1.health > 2;

        bool fullHealth21 = monster2.health > 0;
        bool fullHealth22 = monster2.health > 1;
        bool fullHealth23 = monster2.health > 2;

        // The full and empty objects of each pip always get opposite states, so exactly one of
        // each pair is active.
        monster1FullHealth1.SetActiveRecursively(fullHealth11);
        monster1FullHealth2.SetActiveRecursively(fullHealth12);
        monster1FullHealth3.SetActiveRecursively(fullHealth13);

        monster1EmptyHealth1.SetActiveRecursively(!fullHealth11);
        monster1EmptyHealth2.SetActiveRecursively(!fullHealth12);
        monster1EmptyHealth3.SetActiveRecursively(!fullHealth13);

        // Monster2's pips are indexed in reverse: health 1 fills only FullHealth3, and FullHealth1
        // needs health above 2.
        monster2FullHealth3.SetActiveRecursively(fullHealth21);
        monster2FullHealth2.SetActiveRecursively(fullHealth22);
        monster2FullHealth1.SetActiveRecursively(fullHealth23);

        monster2EmptyHealth3.SetActiveRecursively(!fullHealth21);
        monster2EmptyHealth2.SetActiveRecursively(!fullHealth22);
        monster2EmptyHealth1.SetActiveRecursively(!fullHealth23);

        // Charges outside 0 to 2 match no case, so the pips stay as they were last frame.
        switch(monster1.charges)
        {
            case 0:
                monster1FullCharge1.SetActiveRecursively(false);
                monster1FullCharge2.SetActiveRecursively(false);
                monster1EmptyCharge1.SetActiveRecursively(true);
                monster1EmptyCharge2.SetActiveRecursively(true);
                break;
            case 1:
                monster1FullCharge1.SetActiveRecursively(true);
                monster1FullCharge2.SetActiveRecursively(false);
                monster1EmptyCharge1.SetActiveRecursively(false);
                monster1EmptyCharge2.SetActiveRecursively(true);
                break;
            case 2:
                monster1FullCharge1.SetActiveRecursively(true);
                monster1FullCharge2.SetActiveRecursively(true);
                monster1EmptyCharge1.SetActiveRecursively(false);
                monster1EmptyCharge2.SetActiveRecursively(false);
                break;
        }

        switch(monster2.charges)
        {
            case 0:
                monster2FullCharge1.SetActiveRecursively(false);
                monster2FullCharge2.SetActiveRecursively(false);
                monster2EmptyCharge1.SetActiveRecursively(true);
                monster2EmptyCharge2.SetActiveRecursively(true);
                break;
            case 1:
                // As with health, monster2 counts from the other end: one charge lights
                // FullCharge2 and empties slot 1.
                monster2FullCharge1.SetActiveRecursively(false);
                monster2FullCharge2.SetActiveRecursively(true);
                monster2EmptyCharge1.SetActiveRecursively(true);
                monster2EmptyCharge2.SetActiveRecursively(false);
                break;
            case 2:
                monster2FullCharge1.SetActiveRecursively(true);
                monster2FullCharge2.SetActiveRecursively(true);
                monster2EmptyCharge1.SetActiveRecursively(false);
                monster2EmptyCharge2.SetActiveRecursively(false);
                break;
        }

        // The arrow shows for a human side not yet ready; PlayAnimation is resent every frame
        // while it shows.
        if(!monster1.isReady && !monster1.bot)
        {
            readyLeft.SetActiveRecursively(true);
            readyLeft.SendMessage("PlayAnimation","arrow");
        } 
        else 
            readyLeft.SetActiveRecursively(false);

        if(!monster2.isReady && !monster2.bot)
        {
            readyRight.SetActiveRecursively(true);
            readyRight.SendMessage("PlayAnimation","arrow");
        } 
        else 
            readyRight.SetActiveRecursively(false);

        // The banner follows GameManager's flag directly.
        chooseAction.SetActiveRecursively(GameManager.Instance.chooseAction);
    }

    void HideInterface1()
    {
        // Slides the left panel to x -6 over 1 s; HideInterface2 does the same to x 6.
        iTween.MoveTo(groupMonster1,new Vector3(-6,0,0),1);

    }

    void HideInterface2()
    {
        iTween.MoveTo(groupMonster2,new Vector3(6,0,0),1);

    }

    void ShowInterface1()
    {
        // Attack is ready only with at least one charge and canAttack set, so a blackout or zero
        // charges shows the not-ready icon.
        monster1AttackReady.SetActiveRecursively((monster1.charges > 0) && monster1.canAttack);
        monster1AttackNotReady.SetActiveRecursively((monster1.charges == 0) || !monster1.canAttack);

        monster1Guard.SetActiveRecursively(monster1.canGuard);
        monster1GuardNot.SetActiveRecursively(!monster1.canGuard);

        // Slides back to the origin, undoing HideInterface1.
        iTween.MoveTo(groupMonster1,new Vector3(0,0,0),1);

    }

    void ShowInterface2()
    {
        monster2AttackReady.SetActiveRecursively((monster2.charges > 0) && monster2.canAttack);
        monster2AttackNotReady.SetActiveRecursively((monster2.charges == 0) || !monster2.canAttack);

        monster2Guard.SetActiveRecursively(monster2.canGuard);
        monster2GuardNot.SetActiveRecursively(!monster2.canGuard);

        iTween.MoveTo(groupMonster2,new Vector3(0,0,0),1);
    }
}
