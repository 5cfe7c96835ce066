/*
 * Bobs the arrow every half second: it rises 8 units on three ticks, then returns to its starting
 * local height on the fourth, and the cycle repeats.
 */
using UnityEngine;
using System.Collections;

public class TouchTip_Arrow : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        StartCoroutine(DoArrowMovement());
	}

    private IEnumerator DoArrowMovement()
    {
        // Captured once; only y is restored from it, so x and z changes made elsewhere persist.
        Vector3 origPos = transform.localPosition;
        
        int count = 0;
        while (true)
        {
            count++;
            if (count < 4)
            {
                Vector3 pos = transform.localPosition;
                pos.y += 8.0f;
                transform.localPosition = pos;
            }
            else
            {
                Vector3 pos = transform.localPosition;
                pos.y = origPos.y;
                transform.localPosition = pos;
                count = 0;
            }

            yield return new WaitForSeconds(0.5f);
        }

    }
}
