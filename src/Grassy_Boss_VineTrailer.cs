/*
 * When triggered, spawns one objectTrail copy at this enemy, makes this enemy its leadObject and
 * asks it to spawn a number of trail pieces that grows with difficulty.
 */
using UnityEngine;

public class Grassy_Boss_VineTrailer : BasicEnemy {
	public GameObject objectTrail;
	
	public override void AdditionalTriggerEnemy () {
		base.AdditionalTriggerEnemy();
		int difficulty = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
		// Twice the difficulty, held between 2 and 18: difficulty 0 or 1 gives 2, 4 gives 8, and 9
		// or more gives 18.
		int numberObjects = (int)Mathf.Clamp(difficulty * 2, 2, 18);
		GameObject trail = Instantiate(objectTrail, transform.position, objectTrail.transform.localRotation) as GameObject;
		trail.GetComponent<ObjectTrail>().leadObject = gameObject;
		trail.GetComponent<ObjectTrail>().SpawnTrail (numberObjects);
	}
	
}
