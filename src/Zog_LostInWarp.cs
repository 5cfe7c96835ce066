/*
 * Drifts the object in one random direction for 24 steps 0.05 seconds apart, about 1.2 seconds,
 * then destroys it.
 */
using UnityEngine;
using System.Collections;

public class Zog_LostInWarp : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        StartCoroutine(DoMovement());
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    private IEnumerator DoMovement()
    {
        float xm = UnityEngine.Random.Range(-1.0f, 1.0f);
        float ym = UnityEngine.Random.Range(-1.0f, 1.0f);
        // Each axis step is between -8 and 8 units and stays fixed for the whole drift, so travel
        // per axis is at most 24*8 = 192 units.
        xm *= 8.0f;
        ym *= 8.0f;

        int count = 24;
        while (count > 0)
        {
            Vector3 pos = transform.position;
            pos.x += xm;
            pos.y += ym;
            transform.position = pos;
            count--;
            yield return new WaitForSeconds(0.05f);
        }

        Destroy(gameObject);
    }


}
