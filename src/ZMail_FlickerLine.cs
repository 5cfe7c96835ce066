/*
 * Animates a UI line: its Image toggles every 0.02 seconds while the object steps down 8 units
 * each second.
 */
using UnityEngine;
using System.Collections;

public class ZMail_FlickerLine : MonoBehaviour {



	// Use this for initialization
	void Start () 
    {
        StartCoroutine(DoFlicker());
        StartCoroutine(DoMovement());
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}


    private IEnumerator DoFlicker()
    {
        while (true)
        {
            GetComponent<UnityEngine.UI.Image>().enabled = true;
            yield return new WaitForSeconds(0.02f);
            GetComponent<UnityEngine.UI.Image>().enabled = false;
            yield return new WaitForSeconds(0.02f);
        }

    }

    private IEnumerator DoMovement()
    {
        while (true)
        {
            Vector3 pos = transform.position;
            pos.y -= 8.0f;
            // Exact float comparison: the wrap happens only when y lands exactly on -4, as it does
            // from 140 after 18 steps, and -4 itself is never shown.
            if(pos.y == -4.0f)
            {
                pos.y = 140;
            }
            transform.position = pos;
            yield return new WaitForSeconds(1.0f);
             }

    }



}
