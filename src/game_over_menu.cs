/*
 * Game-over screen: Awake shows the cursor and blacks out screen_fader, then each Update advances
 * timer and the current fade and grows the title. The fader clears over 2 seconds from the first
 * frame, starts darkening after 4 seconds, and the menu loads after 5. startScreenFading only
 * stores a target, duration, colour and clock choice; screenFading applies them one frame at a
 * time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class game_over_menu : MonoBehaviour
{
    public UnityEngine.Color color_black = new UnityEngine.Color(0f, 0f, 0f);
    public Transform title;
    private Image screen_fader;
    public float timer;

    [HideInInspector]
    public float click_timer;
    public bool init = true;


    public bool fadingScreen;
    public bool fadingScreen_unscaled;
    public float fadingScreen_time;
    public float fadingScreen_target;
    public UnityEngine.Color fadingScreen_color;


    void Awake()
    {
        screen_fader = GameObject.Find("screen_fader").GetComponent<Image>();
        Cursor.visible = true;
        screen_fader.color = new Color(0f, 0f, 0f, 1f);
    }


    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        screenFading();



        if (init)
        {
            init = false;
            startScreenFading(0f, 2f, color_black, false);
        }
        // From 4 s the same fade is restarted every frame; at 1 alpha per second the fader is
        // close to opaque by the 5 s scene load.
        if (timer>4f)
        {
            startScreenFading(1f, 1f, color_black, false);
            if (timer > 5f)
            {
                SceneManager.LoadScene("scene/menu");
            }
        }

        // Grows 0.1 per axis per second of scaled time, e.g. +0.5 by the 5 s load.
        title.localScale += new Vector3(0.1f, 0.1f, 0.1f) * Time.deltaTime;

    }
	void startScreenFading(float alphaTarget, float duration, Color col, bool unscaledTime)
	{
		fadingScreen_target = alphaTarget;
		fadingScreen_time = duration;
		fadingScreen_color = col;
		fadingScreen_unscaled = unscaledTime;
		fadingScreen = true;
	}

    /// <summary>
    /// Alpha moves by deltaTime / duration each frame while more than 0.01 from target, then snaps
    /// to target and the fade ends once inside that band, e.g. 0.008 heading to 0 snaps to 0 on the
    /// same frame. An alpha already equal to target matches no branch, so fadingScreen stays true.
    /// Each write also replaces the fader's colour with fadingScreen_color.
    /// </summary>
    void screenFading()
    {
        if (fadingScreen == true)
        {
            if (screen_fader.color.a > fadingScreen_target + 0.01f)
            {
                if (fadingScreen_unscaled == true)
                {
                    screen_fader.color = new Color(fadingScreen_color.r, fadingScreen_color.g, fadingScreen_color.b, screen_fader.color.a - Time.unscaledDeltaTime / fadingScreen_time);
                }
                if (fadingScreen_unscaled == false)
                {
                    screen_fader.color = new Color(fadingScreen_color.r, fadingScreen_color.g, fadingScreen_color.b, screen_fader.color.a - Time.deltaTime / fadingScreen_time);
                }
            }
            if (screen_fader.color.a > fadingScreen_target)
            {
                if (screen_fader.color.a < fadingScreen_target + 0.01f)
                {
                    screen_fader.color = new Color(fadingScreen_color.r, fadingScreen_color.g, fadingScreen_color.b, fadingScreen_target);
                    fadingScreen = false;
                }
            }
            if (screen_fader.color.a < fadingScreen_target - 0.01f)
            {
                if (fadingScreen_unscaled == true)
                {
                    screen_fader.color = new Color(fadingScreen_color.r, fadingScreen_color.g, fadingScreen_color.b, screen_fader.color.a + Time.unscaledDeltaTime / fadingScreen_time);
                }
                if (fadingScreen_unscaled == false)
                {
                    screen_fader.color = new Color(fadingScreen_color.r, fadingScreen_color.g, fadingScreen_color.b, screen_fader.color.a + Time.deltaTime / fadingScreen_time);
                }
            }
            if (screen_fader.color.a > fadingScreen_target - 0.01f)
            {
                if (screen_fader.color.a < fadingScreen_target)
                {
                    screen_fader.color = new Color(fadingScreen_color.r, fadingScreen_color.g, fadingScreen_color.b, fadingScreen_target);
                    fadingScreen = false;
                }
            }
        }
    }





}
