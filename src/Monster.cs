/*
 * A duel fighter that chooses one of four actions each turn and then carries it out against its
 * enemy fighter. GetInput starts a coroutine that reads keys or pad buttons, or rolls at random
 * when bot is set, and raises isReady once action is chosen. Action then stops that coroutine and
 * plays the chosen move. Health and charges are shared turn state: Load and Heal change charges,
 * and Attack spends them as damage, reads enemy.action to detect a guard, and calls enemy.Damage.
 * AnimationEnded uses the same values to pick the death animation, the fall sound or an idle pose.
 */
using UnityEngine;
using System.Collections;

public class Monster : MonoBehaviour
{
    public string monsterName;
    /// <summary>
    /// 0 selects the Q W E R keys, the Player1 buttons and right-facing effects; any other value
    /// selects P O I U, Player2 and left-facing effects. id + 1 gives the interface message suffix,
    /// so 0 uses ShowInterface1.
    /// </summary>
    public int id;
    public Monster enemy;

    // Action: 0 Guard 1 Heal 2 Load 3 Attack
    public int action;
    /// <summary>
    /// Stays within 0 to 2: Load stops raising it at 2, and Heal and Attack reset it to 0. It sets
    /// attack damage and the idle pose.
    /// </summary>
    public int charges;
    /// <summary>
    /// Kept within 0 to 3 by Heal's Mathf.Min and Damage's clamp; at 0 the next AnimationEnded
    /// starts the death animation.
    /// </summary>
    public int health;
    /// <summary>
    /// False while a choice is pending; set true when InputCoroutine finishes or when
    /// ActionCoroutine cuts it short.
    /// </summary>
    public bool isReady;

    public GameObject explosion;
    public GameObject shield;
    public GameObject fireball;

    /// <summary>
    /// Start sets both flags true; when false they only block choosing attack or guard, not
    /// carrying them out.
    /// </summary>
    public bool canAttack;
    public bool canGuard;

    public string soundName;
    public string deathSound;

    /// <summary>
    /// Set once the death animation starts, so any later AnimationEnded plays the fall sound
    /// instead of starting death again.
    /// </summary>
    private bool death;
    public bool bot;
	// Use this for initialization
	void Start ()
    {
        death = false;
        action = 0;
        charges = 1;
        health = 3;
        canGuard = true;
        canAttack = true;
	}

    void GetInput()
    {
        StartCoroutine("InputCoroutine");
    }

    IEnumerator InputCoroutine()
    {
        // Resetting to guard first means a fighter that gets no choice in before Action runs will
        // guard.
        action = 0;
        isReady = false;
        if (!bot)
        {
            InterfaceGUI.Instance.SendMessage("ShowInterface" + (id + 1));
        }
        while (true)
        {
            // Waiting one frame per pass lets Input update; GetKeyDown is true only in the frame
            // the key went down, and without the yield this loop would never give control back.
            yield return 1;
            if (bot)
            {
                // Bot rolls once: above 0.75 attack, above 0.5 heal, above 0.25 load, else guard; one
                // that may not guard loads instead.
                // A roll that fails its condition never falls through to a lower branch's numbers;
                // it drops to the next test in turn.
                yield return new WaitForSeconds(Random.Range(0.5f, 1));
                float rand = Random.Range(0.0f, 1.0f);
                if (rand > 0.75f && charges > 0 && canAttack)
                {
                    action = 3;
                    break;
                }
                else if (rand > 0.50f && health < 3)
                {
                    action = 1;
                    break;
                }
                else if (rand > 0.25f || !canGuard)
                {
                    action = 2;
                    break;
                }
                else
                {
                    action = 0;
                    break;
                }
            }
            else
            {
                if (id == 0)
                {
                    // A guard press while canGuard is false is ignored, and the later checks still
                    // run in the same frame.
                    if (Input.GetKeyDown(KeyCode.Q) || GameManager.Instance.IsButtonDown("Player1_0"))
                    {
                        if (canGuard)
                        {
                            action = 0;
                            break;
                        }
                    }
                    if (Input.GetKeyDown(KeyCode.W) || GameManager.Instance.IsButtonDown("Player1_1"))
                    {
                        action = 1;
                        break;
                    }
                    if (Input.GetKeyDown(KeyCode.E) || GameManager.Instance.IsButtonDown("Player1_2"))
                    {
                        action = 2;
                        break;
                    }
                    if (Input.GetKeyDown(KeyCode.R) || GameManager.Instance.IsButtonDown("Player1_3"))
                    {
                        // Refusing an attack with no charges means an attack chosen here starts
                        // with at least one charge.
                        if (charges > 0 && canAttack)
                        {
                            action = 3;
                            break;
                        }
                    }
                }
                else
                {
                    if (Input.GetKeyDown(KeyCode.P) || GameManager.Instance.IsButtonDown("Player2_0"))
                    {
                        if (canGuard)
                        {
                            action = 0;
                            break;
                        }
                    }
                    if (Input.GetKeyDown(KeyCode.O) || GameManager.Instance.IsButtonDown("Player2_1"))
                    {
                        action = 1;
                        break;
                    }
                    if (Input.GetKeyDown(KeyCode.I) || GameManager.Instance.IsButtonDown("Player2_2"))
                    {
                        action = 2;
                        break;
                    }
                    if (Input.GetKeyDown(KeyCode.U) || GameManager.Instance.IsButtonDown("Player2_3"))
                    {
                        if (charges > 0 && canAttack)
                        {
                            action = 3;
                            break;
                        }
                    }
                }
            }
        }
        if (!bot)
        {
            InterfaceGUI.Instance.SendMessage("HideInterface" + (id + 1));
        }
        Sound.Instance.PlaySound("select");
        isReady = true;
    }

    void Action()
    {
        StartCoroutine("ActionCoroutine");
    }

    IEnumerator ActionCoroutine()
    {
        // Ends polling for a fighter that has not chosen yet.
        StopCoroutine("InputCoroutine");
        // Hides the panel the coroutine opened and marks the fighter ready; action is then still
        // 0, so the fighter guards.
        if (!isReady)
        {
            InterfaceGUI.Instance.SendMessage("HideInterface" + (id + 1));
            isReady = true;
        }
        if (action == 0) // Guard
        {
            GameObject shieldGO = (GameObject)Instantiate(shield, transform.position + Vector3.back, Quaternion.identity);
            if (id == 0)
            {
                // For id 0 the shield shifts one unit right and the negative x scale mirrors it.
                shieldGO.transform.Translate(1, 0, 0);
                shieldGO.transform.localScale = new Vector3(-128, 128, 1);
            }
            else
            {
                shieldGO.transform.Translate(-1, 0, 0);
            }
            Sound.Instance.PlaySound("shield");
        }
        else if (action == 1) // Heal
        {
            gameObject.SendMessage("PlayAnimation", "Heal");
            if (health < 3)
            {
                // Heals by the charges held, at least 1, capped at 3: health 1 with 2 charges
                // gives min(1 + 2, 3) = 3.
                health = Mathf.Min(health + Mathf.Max(charges, 1), 3);
            }
            // Charges are spent even when health was already full.
            charges = 0;
            Sound.Instance.PlaySound("load_n_heal");
            yield return new WaitForSeconds(0.5f);
            Sound.Instance.PlaySound("heal");
        }
        else if (action == 2) // Load
        {
            gameObject.SendMessage("PlayAnimation", "Load");
            // At 2 charges a Load still plays its animation and sounds but adds nothing.
            if (charges < 2)
            {
                charges++;
            }
            Sound.Instance.PlaySound("load_n_heal");
            yield return new WaitForSeconds(0.5f);
            Sound.Instance.PlaySound("eating_car");
        }
        else if (action == 3) // Attack
        {
            gameObject.SendMessage("PlayAnimation", "Attack");
            // Damage equals the charges held; they are spent before the wait.
            int dmg = charges;
            charges = 0;
            yield return new WaitForSeconds(0.9f);
            GameObject missile = null;
            if (id == 1)
            {
                missile = (GameObject)Instantiate(fireball, transform.position + new Vector3(-1.5f, 0.3f, 1), Quaternion.identity);
                missile.transform.localScale = new Vector3(-64, 64, 1);
                // The fireball travels 4 units toward the enemy in 0.25 s and is destroyed at that
                // same 0.25 s mark.
                iTween.MoveBy(missile, iTween.Hash("x", -4, "easetype", iTween.EaseType.linear, "time", 0.25f));
            }
            else
            {
                missile = (GameObject)Instantiate(fireball, transform.position + new Vector3(1.5f, 0.3f, 1), Quaternion.identity);
                iTween.MoveBy(missile, iTween.Hash("x", 4, "easetype", iTween.EaseType.linear, "time", 0.25f));
            }
            Destroy(missile, 0.25f);
            
            Sound.Instance.PlaySound("fireball_release");
            yield return new WaitForSeconds(0.25f);
            if (id == 1)
            {
                GameObject explosionGO = (GameObject)Instantiate(explosion, enemy.transform.position + new Vector3(1.6f, 0, -1), Quaternion.identity);
                explosionGO.transform.localScale = new Vector3(-128, 128, 1);
            }
            else
            {
                Instantiate(explosion, enemy.transform.position + new Vector3(-1.6f, 0, -1), Quaternion.identity);
            }
            Sound.Instance.PlaySound("fireball_hit");
            // A guarding enemy blocks one point: 2 charges deal 1 and 1 charge deals 0. This reads
            // the enemy's action at this moment.
            if (enemy.action == 0)
            {
                dmg = Mathf.Max(dmg - 1, 0);
                GameObject shieldGO = (GameObject)Instantiate(shield, enemy.transform.position + Vector3.back, Quaternion.identity);
                if (id == 1)
                {
                    shieldGO.transform.Translate(1, 0, 0);
                    shieldGO.transform.localScale = new Vector3(-128, 128, 1);
                }
                else
                {
                    shieldGO.transform.Translate(-1, 0, 0);
                }
                Sound.Instance.PlaySound("shield");
                enemy.gameObject.SendMessage("PlayAnimation", "Guard");
            }
            // Damage returns early on 0, so a fully blocked hit plays no Damage animation; the
            // camera punch below grows by 0.3 units per point of damage.
            enemy.Damage(dmg);
            if (dmg > 0)
            {
                iTween.PunchPosition(Camera.mainCamera.gameObject, new Vector3(0.0f, 0.3f * dmg, 0.0f), 0.5f);
            }
        }
    }

    void AnimationEnded()
    {
        if (death)
        {
            Sound.Instance.PlaySound("fall");
            return;
        }

        // Otherwise the idle pose matches the charges held: Idle0, Idle1, or Idle2 for any count
        // above 1.
        if (health == 0)
        {
            gameObject.SendMessage("PlayAnimation", "Death");
            Sound.Instance.PlaySound(deathSound);
            death = true;
        }
        else if (charges == 0)
            gameObject.SendMessage("PlayAnimation", "Idle0");
        else if (charges == 1)
            gameObject.SendMessage("PlayAnimation", "Idle1");
        else
            gameObject.SendMessage("PlayAnimation", "Idle2");
    }

    public void Damage(int amount)
    {
        if (amount == 0)
        {
            return;
        }

        health -= amount;
        // Extra damage stops at 0: health 1 hit for 2 gives -1, which is clamped to 0.
        health = Mathf.Clamp(health, 0, 3);

        gameObject.SendMessage("PlayAnimation", "Damage");
    }
}
