/*
 * Runs the scene as one shared instance. Start fades the camera in from black and plays the
 * splash, which chains into the menu, the match and back to the menu, each stage starting the next
 * coroutine. The match spawns two monsters and steps rounds by SendMessage to them and
 * EventManager, while InterfaceGUI and the events read monster1, monster2, chooseAction and
 * warning.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour 
{
    /// <summary>
    /// Assigned in Awake, so other scripts can reach it from their Start on.
    /// </summary>
    public static GameManager Instance;

    public List<GameObject> monsterPrefabs;
    /// <summary>
    /// Null outside a match; InterfaceGUI checks for null each frame to hide its prompts.
    /// </summary>
    public Monster monster1;
    public Monster monster2;
    public List<Transform> monsterPositions;

    public GameObject logo;
    public GameObject pressAnyKey1;
    public GameObject pressAnyKey2;

    public TextMesh timeRemaining1;
    public TextMesh timeRemaining2;

    public GameObject topHUD;
    public GameObject bottomHUD;

    /// <summary>
    /// True only while a round waits for both monsters' input; InterfaceGUI shows its banner from
    /// it.
    /// </summary>
    public bool chooseAction;

    public AudioClip gameMusic;
    public AudioClip menuMusic;

    /// <summary>
    /// Set by key or button in the menu and kept into the match, where a side that never joined
    /// gets a bot.
    /// </summary>
    private bool player1Ready;
    private bool player2Ready;

    public GameObject background1;
    public GameObject background2;
    public GameObject background3;
    public GameObject background4;

    /// <summary>
    /// Last warning text seen; Update compares it with warning.text, so any script that assigns new
    /// text starts the fade.
    /// </summary>
    public string warningText;
    public TextMesh warning;

    public GameObject p1win;
    public GameObject p2win;
    public GameObject draw;

    public GameObject bomb;
    public GameObject waterdrop;
    public GameObject behold;

    public List<GUIButton> buttons;

    /// <summary>
    /// Requires a button with exactly this btnName in buttons; returns true while the mouse is held
    /// on it.
    /// </summary>
    public bool IsButtonDown(string name)
    {
        return buttons.Find(obj => obj.btnName == name).down;
    }

    void Awake()
    {
        Instance = this;
        chooseAction = false;
    }

    void Start()
    {
        timeRemaining1.text = "";
        timeRemaining2.text = "";

        // A 1x1 black texture serves as the full-screen fade overlay; CameraFadeFrom starts it
        // opaque and clears it over one second.
        Texture2D blackTexture = new Texture2D(1,1);
        blackTexture.SetPixel(0,0,Color.black);	
        blackTexture.Apply();

        iTween.CameraFadeAdd(blackTexture, -1);
        iTween.CameraFadeFrom(1.0f,1.0f);

        StartCoroutine(SplashScreen());
    }

    void Update()
    {
        if(warningText != warning.text)
        {
            warningText = warning.text;
            StartCoroutine(ShowWarning());
        }
    }

    private IEnumerator SplashScreen()
    {
        iTween.FadeTo(pressAnyKey1,iTween.Hash("alpha",0,"time",0));
        iTween.FadeTo(pressAnyKey2,iTween.Hash("alpha",0,"time",0));

        // HUD bars wait off-screen here and spring to the origin when a match starts.
        topHUD.transform.position = new Vector3(0,2,0);
        bottomHUD.transform.position = new Vector3(0,-4,0);

        this.player1Ready = false;
        this.player2Ready = false;

        this.waterdrop.SetActiveRecursively(false);
        this.logo.SetActiveRecursively(false);

        // MoveFrom starts each layer at the given point and slides it to its placed position, with
        // farther layers taking longer.
        iTween.MoveFrom(background2,new Vector3(0,-0.5f,  45),1.0f);
        iTween.MoveFrom(background3,new Vector3(0, -1.0f, 40),3.0f);
        iTween.MoveFrom(background4,new Vector3(0,-2.0f, 30),5.0f);

        yield return new WaitForSeconds(1.0f);

        iTween.FadeTo(behold,iTween.Hash("amount",1,"time",2.0f,"easetype",iTween.EaseType.linear));

        yield return new WaitForSeconds(1.0f);

        behold.SendMessage("PlayAnimation","Behold");
        Sound.Instance.PlaySound("behold");

        yield return new WaitForSeconds(1.0f);

        behold.SendMessage("PlayAnimation","Behold");

        yield return new WaitForSeconds(1.0f);

        StartCoroutine(MenuCoroutine());
    }

    private IEnumerator ShowWarning()
    {
        // Fades in over 1 s and holds until the 3 s mark before fading out.
        iTween.FadeTo(warning.gameObject,1.0f,1.0f);
        yield return new WaitForSeconds(3.0f);
        iTween.FadeTo(warning.gameObject,0.0f,1.0f);
        // Cleared once faded out, so the same message set again counts as a change.
        yield return new WaitForSeconds(1.0f);
        warning.text = warningText = "";
    }

    private IEnumerator MenuCoroutine()
    {
        this.logo.SetActiveRecursively(true);
        this.waterdrop.SetActiveRecursively(true);

        iTween.FadeTo(p1win,0.0f,2.0f);
        iTween.FadeTo(p2win,0.0f,2.0f);
        iTween.FadeTo(draw,0.0f,2.0f);

        this.player1Ready = false;
        this.player2Ready = false;

        iTween.AudioTo(this.gameObject,0.0f,1.0f,1.0f);
        iTween.FadeTo(pressAnyKey1,iTween.Hash("alpha",0,"time",0));
        iTween.FadeTo(pressAnyKey2,iTween.Hash("alpha",0,"time",0));
        topHUD.transform.position = new Vector3(0,2,0);
        bottomHUD.transform.position = new Vector3(0,-4,0);
        // The logo is put at rest, then MoveFrom drops it from y 7 with a bounce after a 1 s
        // delay.
        logo.transform.position = new Vector3(0,1.13f,44);

        iTween.FadeTo(behold,iTween.Hash("alpha",0,"time",1.0f,"easetype",iTween.EaseType.linear));
        iTween.MoveFrom(logo,iTween.Hash("position",new Vector3(0, 7.0f, 44),"time",1.1f,"delay",1.0f,"easetype",iTween.EaseType.easeOutBounce));

        yield return new WaitForSeconds(1.0f);

        Sound.Instance.PlaySound("monsterjam");
        audio.clip = menuMusic;
        audio.Play();

        iTween.AudioTo(this.gameObject,1.0f,1.0f,3.0f);

        yield return new WaitForSeconds(2.0f);

        iTween.FadeTo(pressAnyKey1,iTween.Hash("alpha",1,"time",0.3f,"easetype",iTween.EaseType.easeInOutQuad,"looptype",iTween.LoopType.pingPong));
        iTween.FadeTo(pressAnyKey2,iTween.Hash("alpha",1,"time",0.3f,"easetype",iTween.EaseType.easeInOutQuad,"looptype",iTween.LoopType.pingPong));

        // One 5 s countdown is shared by both sides and runs only once a player is ready. Both
        // sides being ready ends the loop, so until then only one side counts it down per frame.
        float timer = 5.0f;
        while(true)
        {
            if(Input.GetKeyDown(KeyCode.Q) || IsButtonDown("Player1"))
            {
                iTween.FadeTo(pressAnyKey2,iTween.Hash("alpha",0,"time",0.3f,"easetype",iTween.EaseType.linear));
                player1Ready = true;
                Sound.Instance.PlaySound("select");
            }

            if(player1Ready)
            {
                timer -= Time.deltaTime;
                // Shown on the other player's text; format "0" rounds, so 3.6 reads as 4 and 3.4
                // as 3.
                timeRemaining2.text = timer.ToString("0")+" seconds remaining";
                
                if(timer <= 0.0f)
                {
                    // At zero the ready player's own prompt fades too, just before the loop exits.
                    iTween.FadeTo(pressAnyKey1,iTween.Hash("alpha",0,"time",0.3f,"easetype",iTween.EaseType.linear));
                    Sound.Instance.PlaySound("select");
                }
            }

            if(Input.GetKeyDown(KeyCode.P) || IsButtonDown("Player2"))
            {
                iTween.FadeTo(pressAnyKey1,iTween.Hash("alpha",0,"time",0.3f,"easetype",iTween.EaseType.linear));
                player2Ready = true;
                Sound.Instance.PlaySound("select");
            }

            if(player2Ready)
            {
                timer -= Time.deltaTime;
                timeRemaining1.text = timer.ToString("0")+" seconds remaining";
                
                if(timer <= 0.0f)
                {
                    iTween.FadeTo(pressAnyKey2,iTween.Hash("alpha",0,"time",0.3f,"easetype",iTween.EaseType.linear));
                    Sound.Instance.PlaySound("select");
                }
            }

            // Leaves when the countdown runs out or both players have joined; a side still not
            // ready becomes a bot.
            if(timer <= 0.0f || (player1Ready && player2Ready))
            {
                timeRemaining2.text = "";
                timeRemaining1.text = "";
                iTween.MoveTo(this.logo,iTween.Hash("position",new Vector3(0,7,44),"time",0.6f,"easetype",iTween.EaseType.easeInExpo));
                iTween.AudioTo(this.gameObject,0.0f,1.0f,1.0f);
                yield return new WaitForSeconds(1.0f);
                StartCoroutine(GameCoroutine());
                break;
            }

            yield return 1;
        } 
    }

    private IEnumerator GameCoroutine()
    {
        this.bomb.transform.position = new Vector3(0,4,40);

        // The bomb drops 6.5 units over 1.5 s; the splash animation and its sound follow at 1.1 s
        // and 1.4 s.
        iTween.MoveBy(this.bomb,iTween.Hash("y",-6.5,"time",1.5f,"easetype",iTween.EaseType.easeInQuad));

        Sound.Instance.PlaySound("bombfalling");

        yield return new WaitForSeconds(1.1f);

        waterdrop.SendMessage("PlayAnimation","default");

        yield return new WaitForSeconds(0.3f);

        Sound.Instance.PlaySound("bombonwater");

        yield return new WaitForSeconds(1.5f);

        int randMonster = Random.Range(0,monsterPrefabs.Count);

        monster1 = ((GameObject)Instantiate(monsterPrefabs[randMonster],monsterPositions[0].position,Quaternion.identity)).GetComponent<Monster>();
        monster1.id = 0;

        if(!player1Ready)
            monster1.bot = true;
        else
            monster1.bot = false;

        // The second pick avoids the first: on a match, Repeat wraps to the next index, so with 4
        // prefabs a repeat of 3 becomes 0. With only one prefab, both sides use it.
        int newRand = Random.Range(0,monsterPrefabs.Count);

        if(newRand != randMonster)
            randMonster = newRand;
        else
            randMonster = Mathf.RoundToInt(Mathf.Repeat(newRand+1,monsterPrefabs.Count));

        monster2 = ((GameObject)Instantiate(monsterPrefabs[randMonster],monsterPositions[1].position,Quaternion.identity)).GetComponent<Monster>();
        // Negating the x scale mirrors monster2 horizontally; the z scale is set to 1.
        monster2.transform.localScale =new Vector3(-monster2.transform.localScale.x,monster2.transform.localScale.y,1);
        monster2.id = 1;

        if(!player2Ready)
            monster2.bot = true;
        else
            monster2.bot = false;

        monster1.enemy = monster2;
        monster2.enemy = monster1;

        monster1.isReady = true;
        monster2.isReady = true;

        monster1.SendMessage("PlayAnimation","Birth");
        monster2.SendMessage("PlayAnimation","Birth");
        Sound.Instance.PlaySound("birth");

        yield return new WaitForSeconds(1.0f);

        warning.text = monster1.monsterName+" Vs. "+monster2.monsterName;

        Sound.Instance.PlaySound(monster1.soundName);
        monster1.SendMessage("PlayAnimation","Guard");

        yield return new WaitForSeconds(1.3f);

        Sound.Instance.PlaySound(monster2.soundName);
        monster2.SendMessage("PlayAnimation","Guard");

        yield return new WaitForSeconds(1.0f);

        audio.clip = gameMusic;
        audio.Play();
        iTween.AudioTo(this.gameObject,1.0f,1.0f,2.0f);

        iTween.MoveTo(topHUD,iTween.Hash("position",new Vector3(0,0,0),"time",1.0f,"easetype",iTween.EaseType.spring));
        iTween.MoveTo(bottomHUD,iTween.Hash("position",new Vector3(0,0,0),"time",1.0f,"easetype",iTween.EaseType.spring));

        if(monster1.bot)
            InterfaceGUI.Instance.SendMessage("HideInterface1");

        if(monster2.bot)
            InterfaceGUI.Instance.SendMessage("HideInterface2");
        
        // Each pass is one round; i serves only to play the voice line on the first.
        for(int i = 0; ; i++)
        {
            // At most one event is live per round: it may start here and is removed after actions
            // resolve.
            EventManager.Instance.rollEvent();

            chooseAction = true;

            monster1.SendMessage("GetInput");
            monster2.SendMessage("GetInput");

            if(i == 0) 
                Sound.Instance.PlaySound("chooseyouraction");

            while(true)
            {
                // Escape zeroes both health values and marks both sides ready, which skips Action
                // and ends the match as a draw.
                if(Input.GetKeyDown(KeyCode.Escape))
                { 
                    monster1.health = 0;
                    monster2.health = 0;
                    monster1.isReady = true;
                    monster2.isReady = true;
                    break;
                }
                else if(monster1.isReady && monster2.isReady)
                    break;

                yield return 1;
            }

            chooseAction = false;

            // Actions run only when both monsters are alive, then 2.5 s pass for them to play out.
            if(monster1.health != 0 && monster2.health != 0)
            {
                monster1.SendMessage("Action");
                monster2.SendMessage("Action");
                yield return new WaitForSeconds(2.5f);
            }

            EventManager.Instance.removeEvent();

            bool endGame = false;

            // Both at zero or below is checked first, so a double knockout counts as a draw rather
            // than a win.
            if(monster1.health <= 0 && monster2.health <= 0)
            {
                endGame = true;
                // A zero-time fade shows the label at once, and PunchScale then shakes its scale
                // for 1 s.
                iTween.FadeTo(draw,1.0f,0.0f);
                iTween.PunchScale(draw,new Vector3(200,50,0),1.0f);
            }
            else if(monster1.health <= 0)
            {
                endGame = true;
                iTween.FadeTo(p2win,1.0f,0.0f);
                iTween.PunchScale(p2win,new Vector3(200,50,0),1.0f);
            }
            else if(monster2.health <= 0)
            {
                endGame = true;
                iTween.FadeTo(p1win,1.0f,0.0f);
                iTween.PunchScale(p1win,new Vector3(200,50,0),1.0f);
            }

            if(endGame)
            {
                // The result stays 3 s before both monsters are destroyed.
                yield return new WaitForSeconds(3.0f);
                Destroy(monster1.gameObject);
                Destroy(monster2.gameObject);
                break;
            }
            
        }

        // Cleared so InterfaceGUI sees no match; the menu then fades out the result labels.
        monster1 = null;
        monster2 = null;

        StartCoroutine(MenuCoroutine());
    }
}
