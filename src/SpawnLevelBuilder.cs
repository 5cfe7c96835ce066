/*
 * Picks the level builder prefab for the current planet, from ConquestProgress on
 * PROGRESS_PERMANENT or from testPlanetToPlay when test is set, and instantiates it at the origin.
 */
using UnityEngine;

public class SpawnLevelBuilder : MonoBehaviour {
	public bool test;
	public int testPlanetToPlay;
	public GameObject scrollingLandscape;
	public GameObject enemyScroller;
	int planetToPlay;
	public GameObject[] levelBuilders;
	public GameObject PROGRESS_PERMANENT;
	//---------------------------

	void Awake () {
		if (test == false){
			PROGRESS_PERMANENT = GameObject.Find("PROGRESS_PERMANENT");
			planetToPlay = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().planetToPlay;
		}
		else{
			planetToPlay = testPlanetToPlay;
		}
	}

	void Start(){
		// planetToPlay must be a valid index into levelBuilders.
		Instantiate (levelBuilders[planetToPlay], new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
	}

	void Update () {
		
	}
}
