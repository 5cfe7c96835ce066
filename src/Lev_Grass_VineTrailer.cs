/*
 * When triggered, this enemy spawns an ObjectTrail that follows it. The trail length grows with
 * the difficulty modifier.
 */
using UnityEngine;

public class Lev_Grass_VineTrailer : Spline_Enemy {

	public GameObject objectTrail;
	
	public 
	Lev_Grass_VineTrailer() {
	}
	
	public override void AdditionalTriggerEnemy() {
		base.AdditionalTriggerEnemy();
		
		int difMod = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
		// Twice the difficulty, kept between 2 and 18. For example, 4 gives 8, 0 gives 2, and 10
		// gives 18 instead of 20.
		int objectCount = (int) Mathf.Clamp(difMod* 2, 2f, 18f);
		
		GameObject ot = Instantiate(objectTrail, transform.position, objectTrail.transform.localRotation) as GameObject;
		ot.GetComponent<ObjectTrail>().leadObject = this.gameObject;
		ot.GetComponent<ObjectTrail>().SpawnTrail(objectCount);
		
	}
	
	
	
}
