/*
 * Spawns floaterProto copies at random x positions around this object once the camera group
 * reaches triggerX. It keeps spawning until the camera reaches offX, and then the object destroys
 * itself. When remotelyTriggered is set, only a TriggerEnemy call starts spawning.
 */
using UnityEngine;
using System.Collections;

public class FloatDown_Spawner : MonoBehaviour {

	public bool remotelyTriggered;

	bool triggered;
	public float triggerX;
	float offX;
	public float spawnRate = 1f;

	GameObject camMover;
	float lastCamX;
	public GameObject floaterProto;

	public bool canBeStrippedForDifficulty = true;

	void Awake () {
		if(canBeStrippedForDifficulty){
			int rnd =  GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().GetValidUnusedRandomNumber(0,10,null);
			// The object is kept only when the draw is at most difficultyModifier+2, so a modifier
			// of 1 keeps draws 0 to 3.
			if(rnd> GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier+2){
				Destroy(gameObject);
			}
		}
	}

	// Use this for initialization
	void Start () {
		camMover = GameObject.Find("CameraMoveGroup");
		lastCamX = camMover.transform.position.x;
		if(remotelyTriggered==false){
			float width =  transform.localScale.x;
			// For x=500 and a scale of 8, triggerX is 356 and offX is 644.
			triggerX = gameObject.transform.position.x-144f-(width/2f);
			offX = gameObject.transform.position.x+144+(width/2f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(triggered==false && remotelyTriggered==false) {
			// Fires on a truncated int match, or when the camera crossed the point since last frame.
			if(Reached(camMover.transform.position.x, triggerX)){
				TriggerEnemy();
			}
		}
		if(triggered==true){
			if(Reached(camMover.transform.position.x, offX)){
				Destroy(gameObject);
			}
		}
		// Stored after both checks, so the next frame's Reached compares against this frame's
		// position.
		lastCamX = camMover.transform.position.x;
	}

	private bool Reached (float camX, float target) {
		// The second test catches a crossing in either direction; for example, lastCamX 355.5 and
		// camX 356.7 cross a target of 356.2.
		return (int)camX == (int)target || (lastCamX < target) != (camX < target);
	}

	public void TriggerEnemy () {
		triggered = true;
		StartCoroutine(SpawnFloaters());
	}

	IEnumerator SpawnFloaters () {
		while(triggered==true){
			float width = transform.localScale.x;
			Vector3 spawnPos = transform.position;
			// A scale of 2 gives an offset in [-8, 8].
			float randRange = Random.Range(-(width*8f)/2f,(width*8f)/2f);
			spawnPos.x = transform.position.x + randRange;
			Instantiate(floaterProto,spawnPos,floaterProto.transform.rotation);
			// A spawnRate of 1 and a modifier of 2 give one spawn every 0.5 seconds.
			yield return new WaitForSeconds(spawnRate/Global_Vars.objectMoveModifier);
		}
	}
}
