/*
 * Drives a four-panel wipe that survives scene loads. Close starts the panels outside the view and
 * slides each one 8 units inward per step for 16 steps, then shows the destination planet's name.
 * Open does the reverse, starting from the closed layout. DemoClose closes without sound and then
 * fades two logo sprites in and out. Each call sets transitioning and its coroutine clears it at
 * the end, so callers can poll it to learn when the wipe is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Transition:MonoBehaviour{
	public GameObject topSlide, botSlide, rightSlide, leftSlide; //Z-Ex Specific Vvvv
    public GameObject titleLogo, comingSoon;
    public bool transitioning;
    public AudioClip audio_Slide;
    public AudioClip audio_Slam;
    public Color[] colorCycle;
    /// <summary>
    /// When introPlanet is set, Close also shows the transition canvas; Open clears it, so it
    /// applies to one close only.
    /// </summary>
    public bool introPlanet;
	
	void Start(){
        DontDestroyOnLoad(gameObject);
        }
	
	void Update(){
	    }
	
	public void CloseTransition(){
	    transitioning=true;
	    StartCoroutine(Close());
	    }
	    
    public void OpenTransition()
    {
        transitioning = true;
        StartCoroutine(Open());
    }

    public void DemoCloseTransition()
    {
        transitioning = true;
        StartCoroutine(DemoClose());
    }
	    
	IEnumerator Close(){
        GetComponent<AudioSource>().PlayOneShot(audio_Slide);
        int steps = 16;
	    // These are the start points before moving: 16 steps of 8 bring top and bottom to y 48 and
	    // -48 and the sides to x -64 and 64.
	    topSlide.transform.localPosition=new Vector3(0,176,0);
	    botSlide.transform.localPosition=new Vector3(0,-176,0);
        leftSlide.transform.localPosition = new Vector3(-192, 0, 0);
        rightSlide.transform.localPosition = new Vector3(192, 0, 0);
        while (steps > 0){
			// The steps change world position, while the start points above are set as local
			// positions.
			Vector3 pos=topSlide.transform.position;
			pos.y-=8;
			topSlide.transform.position=pos;
			pos=botSlide.transform.position;
			pos.y+=8;
			botSlide.transform.position=pos;
            pos = leftSlide.transform.position;
            pos.x += 8;
            leftSlide.transform.position = pos;
            pos = rightSlide.transform.position;
            pos.x -= 8;
            rightSlide.transform.position = pos;
            steps--;
            // The wait is one tenth of the last unscaled frame time, but it is counted in scaled
            // time.
            yield return new WaitForSeconds(0.1f * Time.unscaledDeltaTime);
		    }
        GetComponent<AudioSource>().PlayOneShot(audio_Slam);
        // The planet name and text colour are read from the persistent progress object only after
        // the panels meet.
        GameObject.Find("Trans_Destination").GetComponent<Text>().text=GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().planetName;
        GameObject.Find("Trans_Destination").GetComponent<Text>().color = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().textColor;
        if (introPlanet)
        {
            GameObject.Find("Canvas_Transition").GetComponent<Canvas>().enabled = true;
        }
        transitioning=false;
		}
		
	IEnumerator Open(){
        // Hides the planet card before the panels part and clears introPlanet, so a later Close
        // won't show the card unless the flag is set again.
        GameObject.Find("Canvas_Transition").GetComponent<Canvas>().enabled = false;
        introPlanet = false;
        GetComponent<AudioSource>().PlayOneShot(audio_Slide);
        int steps = 16;
	    // From the closed layout, 16 steps of 8 carry top and bottom to y 168 and -168 and the
	    // sides to x -192 and 192.
	    topSlide.transform.localPosition=new Vector3(0,40,0);
        botSlide.transform.localPosition = new Vector3(0,-40,0);
        leftSlide.transform.localPosition = new Vector3(-64, 0, 0);
        rightSlide.transform.localPosition = new Vector3(64, 0, 0);
        while (steps > 0){
			Vector3 pos=topSlide.transform.position;
			pos.y+=8;
			topSlide.transform.position=pos;
			pos=botSlide.transform.position;
			pos.y-=8;
			botSlide.transform.position=pos;
            pos = leftSlide.transform.position;
            pos.x -= 8;
            leftSlide.transform.position = pos;
            pos = rightSlide.transform.position;
            pos.x += 8;
            rightSlide.transform.position = pos;
            steps--;
            yield return new WaitForSeconds(0.1f * Time.unscaledDeltaTime);
		    }
        transitioning = false;
		}

    IEnumerator DemoClose()
    {
        // Both objects are found by name each time, replacing any values assigned in the
        // inspector.
        titleLogo = GameObject.Find("Z-Ex_ShinyLogo");
        comingSoon = GameObject.Find("Z-Ex_ComingSoon");
        int steps = 16;
        topSlide.transform.localPosition = new Vector3(0, 176, 0);
        botSlide.transform.localPosition = new Vector3(0, -176, 0);
        leftSlide.transform.localPosition = new Vector3(-192, 0, 0);
        rightSlide.transform.localPosition = new Vector3(192, 0, 0);
        while (steps > 0)
        {
            Vector3 pos = topSlide.transform.position;
            pos.y -= 8;
            topSlide.transform.position = pos;
            pos = botSlide.transform.position;
            pos.y += 8;
            botSlide.transform.position = pos;
            pos = leftSlide.transform.position;
            pos.x += 8;
            leftSlide.transform.position = pos;
            pos = rightSlide.transform.position;
            pos.x -= 8;
            rightSlide.transform.position = pos;
            steps--;
            // Fixed waits of 0.025 seconds make the demo close take about 0.4 seconds in all.
            yield return new WaitForSeconds(0.025f);
        }
        float index = 0;
        // Alpha rises by 0.01 per frame, so each fade-in lasts about 100 frames.
        while (index < 1)
        {
            index += 0.01f;
            Color col = titleLogo.GetComponent<SpriteRenderer>().color;
            col.a = index;
            titleLogo.GetComponent<SpriteRenderer>().color = col;
            yield return null;
        }
        yield return new WaitForSeconds(1);
        index = 0;
        while (index < 1)
        {
            index += 0.01f;
            Color col = comingSoon.GetComponent<SpriteRenderer>().color;
            col.a = index;
            comingSoon.GetComponent<SpriteRenderer>().color = col;
            yield return null;
        }
        yield return new WaitForSeconds(2);
        index = 1;
        // The closing fade lowers both alphas by 0.05 per frame, taking about 20 frames.
        while (index > 0)
        {
            index -= 0.05f;
            Color col = titleLogo.GetComponent<SpriteRenderer>().color;
            col.a = index;
            titleLogo.GetComponent<SpriteRenderer>().color = col;
            col = comingSoon.GetComponent<SpriteRenderer>().color;
            col.a = index;
            comingSoon.GetComponent<SpriteRenderer>().color = col;
            yield return null;
        }
        transitioning = false;
    }

    IEnumerator DoTextColorCycle()
    {
        int index = 0;
        Text text = GameObject.Find("Trans_Text").GetComponent<Text>();
        while (true)
        {
            text.color = colorCycle[index];
            index++;
            if (index == colorCycle.Length)
            {
                index = 0;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
}
