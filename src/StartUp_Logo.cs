/*
 * Plays the startup intro as one coroutine. It flashes between three cameras on a fixed schedule
 * and shows the program name. It then fades out the border frame, the white screen and the main
 * camera's volume together, fades out the logo and deactivates it, and cycles the presents sprite
 * through seven colours before loading the FrontEnd scene. Every wait except the 0.5 second pause
 * is scaled by timeMultiplier, and every object is found by name, so the scene must contain them
 * all.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class StartUp_Logo : MonoBehaviour {

    /// <summary>
    /// Scales each timed wait except the fixed 0.5 second pause; at 0.6, a 1.0 step waits 0.6
    /// seconds.
    /// </summary>
    public float timeMultiplier = 0.6f;

	// Use this for initialization
    void Start()
    {
        StartCoroutine(DoIntro());
    }

    private IEnumerator DoIntro()
    {
        Camera cam_YellBlue = GameObject.Find("Cam_YellBlue").GetComponent<Camera>();
        Camera cam_RedCyan_Lines = GameObject.Find("Cam_RedCyanLines").GetComponent<Camera>();
        Camera cam_RedCyan_Full = GameObject.Find("Cam_RedCyanFull").GetComponent<Camera>();
        Text text_ProgramName = GameObject.Find("Text_ProgramName").GetComponent<Text>();

        SpriteRenderer whiteScreen = GameObject.Find("WhiteScreen").GetComponent<SpriteRenderer>();

        // Camera order from here: lines view, then yellow-blue, then full red-cyan with the
        // program name, lines again, and yellow-blue last.
        yield return new WaitForSeconds(timeMultiplier * 1.0f); //0.6
        cam_RedCyan_Lines.enabled = true;
        cam_RedCyan_Full.enabled = false;
        yield return new WaitForSeconds(timeMultiplier * 1.0f);
        cam_RedCyan_Lines.enabled = false;
        cam_YellBlue.enabled = true;
        yield return new WaitForSeconds(timeMultiplier * 0.1f);
        text_ProgramName.enabled = true;
        cam_RedCyan_Full.enabled = true;
        cam_RedCyan_Lines.enabled = false;
        cam_YellBlue.enabled = false;
        yield return new WaitForSeconds(timeMultiplier * 1.5f);
        cam_RedCyan_Full.enabled = false;
        cam_RedCyan_Lines.enabled = true;
        cam_YellBlue.enabled = false;
        yield return new WaitForSeconds(timeMultiplier * 0.8f);
        cam_RedCyan_Full.enabled = false;
        cam_RedCyan_Lines.enabled = false;
        cam_YellBlue.enabled = true;


        yield return new WaitForSeconds(timeMultiplier * 1.0f);


        // Alpha and volume drop by 0.02 per step, about 50 steps, and each wait lasts at least one
        // frame even when 0.006 seconds is shorter.
        float fadeVal = 1.0f;
        while (fadeVal > 0.0f)
        {
            SpriteRenderer[] spren = GameObject.Find("BorderFrame_YellowBlue").GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in spren)
            {
                Color col = sr.color;
                col.a = fadeVal;
                sr.color = col;
            }

            Color col2 = whiteScreen.GetComponent<SpriteRenderer>().color;
            col2.a = fadeVal;
            whiteScreen.GetComponent<SpriteRenderer>().color = col2;

            // Volume is set straight to fadeVal, so the audio fades in step with the visuals.
            float vol = GameObject.Find("Main Camera").GetComponent<AudioSource>().volume;
            vol = fadeVal;
            GameObject.Find("Main Camera").GetComponent<AudioSource>().volume = vol;

            fadeVal -= 0.02f;
            yield return new WaitForSeconds(timeMultiplier * 0.01f);
        }


        yield return new WaitForSeconds(timeMultiplier * 1.0f);
        fadeVal = 1.0f;
        while (fadeVal > 0.0f)
        {

            // The logo fades by 0.03 per step, 34 steps from 1 to below 0, before it is
            // deactivated.
            SpriteRenderer spr = GameObject.Find("MitevikLogo").GetComponent<SpriteRenderer>();
            Color col = spr.color;
            col.a = fadeVal;
            spr.color = col;

            fadeVal -= 0.03f;
            yield return new WaitForSeconds(timeMultiplier * 0.01f);
        }

        GameObject.Find("MitevikLogo").SetActive(false);

        yield return new WaitForSeconds(0.5f);

        // One colour per short wait, in order; the sprite keeps the last one, white.
        Color[] cyc = new Color[7];

        cyc[0] = Color.blue;
        cyc[1] = Color.red;
        cyc[2] = Color.magenta;
        cyc[3] = Color.green;
        cyc[4] = Color.cyan;
        cyc[5] = Color.yellow;
        cyc[6] = Color.white;

        int cnt = 0;
        while (cnt < 7)
        {

            SpriteRenderer spr = GameObject.Find("Intro_Presents").GetComponent<SpriteRenderer>();
            Color col = spr.color;
            col = cyc[cnt];
            spr.color = col;

            cnt++;
            yield return new WaitForSeconds(timeMultiplier * 0.01f);
        }

        // Loading FrontEnd replaces this scene, so nothing after this point in the intro matters.
        UnityEngine.SceneManagement.SceneManager.LoadScene("FrontEnd");

        yield break;
    }
}
