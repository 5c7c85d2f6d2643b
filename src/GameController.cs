/*
 * Serves as message hub and HUD. Objects below it send EmuTriggered and SetAaiscMessage upwards to
 * it, and it draws the computer's chat panel and a timed subtitle. StartGame replaces the title
 * text with the first message and starts a subtitle timer that steps every subtitleSpeed seconds.
 * It also locks the cursor on Fire, unlocks it on Escape, and toggles fullscreen.
 */
using UnityEngine;

public class GameController : MonoBehaviour 
{
	public GUIStyle style;
    public GUIStyle c64style;
    public Font font;
    private int subtitle;
    private float subtitleSpeed = 10.0f;
    public string[] subtitles;
    private int subtitleIndex;
    private GameObject player;
    private bool wasLocked;
    /// <summary>
    /// aaiscTitle is static, so it is set before any instance field initializer runs and can be
    /// used here even though it is declared below.
    /// </summary>
    private string aaiscChat = aaiscTitle
        + "Press jump button to start \n\nMade for 7dfps 2013 by Alex Moor \nTwitter @alexmoordev \nalex.moor@mail.example";

    private string aaiscChatFirstMessage = aaiscTitle
        + "Hello Jim. You are the first to wake up from the cryosleep. \nUnfortunately during the arrival our ship got damaged by asteroids. \nFind your way to the engine room. I need your assistance here.";

    private static string aaiscTitle = "    **** Advanced Articifial Intelligence Spacecraft Computer ****\n\n";

    // Use this for initialization
    void Awake ()
    {
       
    }

    void Start()
    {

    }

    void StartGame () 
    {
        player = GameObject.FindGameObjectWithTag("Player");
        style = new GUIStyle();
        style.font = font;
        style.normal.textColor = Color.cyan;
        // Before StartGame runs, subtitle 0 is shown. Index 1 is set here, and the first timer
        // step moves it to 2 after subtitleSpeed seconds.
        Invoke("NextSubtitle", subtitleSpeed);
        aaiscChat = aaiscChatFirstMessage;
        subtitleIndex = 1;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (!Screen.lockCursor)
        {
            if (Input.GetButtonDown("Fire"))
            {
                Screen.lockCursor = true;
                Debug.Log("mouse down");
            }
        }
            

        if (Input.GetKeyDown("escape"))
        {
            Screen.lockCursor = false;
        }

        if (!Screen.lockCursor && wasLocked)
        {
            wasLocked = false;
        }
        else if (Screen.lockCursor && !wasLocked)
        {
            wasLocked = true;
        }

        if (Input.GetButtonUp("FullscreenToggle"))
        {
            Screen.fullScreen = !Screen.fullScreen;
            if (Screen.fullScreen)
            {
                Screen.SetResolution(1280, 720, false);
            }
            else
            {
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
            }
        }
    }

    void OnGUI()
    {
        if (subtitle == 0)
        {
            GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.8f, 500, 20), subtitles[subtitleIndex], style);
        }
        GUI.Label(new Rect(10, 10, 600, 80), aaiscChat, c64style);
    }

    /// <summary>
    /// Once the index passes the last subtitle it wraps to 0 and the timer stops. With 4 subtitles
    /// it shows 1, 2, 3 and then stays on 0.
    /// </summary>
    void NextSubtitle()
    {
        subtitleIndex++;
        if (subtitleIndex == subtitles.Length)
        {
            subtitleIndex = 0;
        }
        else
        {
            Invoke("NextSubtitle", subtitleSpeed);
        }
    }

    void EmuTriggered(int dockID)
    {
        Debug.Log("EmuTriggered");
        // The walking player is hidden on one call and shown again on the next. BroadcastMessage
        // reaches SwitchCam only on this object and its descendants.
        player.SetActive(!player.activeSelf);
        BroadcastMessage("SwitchCam", dockID);
    }

    void SetAaiscMessage(string message)
    {
        aaiscChat = aaiscTitle + message;
        audio.Play();
    }
}
