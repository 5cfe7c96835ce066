/*
 * On start, writes planetToPlay into the persistent progress object and sets its idol location to
 * 1.
 */
using UnityEngine;

public class Trailer_SetUp : MonoBehaviour {

public int planetToPlay;

	// Use this for initialization
	void Start () 
    {
        GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().planetToPlay = planetToPlay;
		GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().idolLocation = 1;//Front

	}
	
}
