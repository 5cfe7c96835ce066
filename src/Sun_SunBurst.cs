/*
 * This enemy's trigger turns its own sprite white, then its "FireRock_Mid" and "FireRock_Back"
 * children one by one. After that it spawns every fragment prefab at its position and then runs
 * the inherited death sequence.
 */
using UnityEngine;
using System.Collections;

public class Sun_SunBurst : BasicEnemy {

	public GameObject[] frags;

	public virtual IEnumerator M_Trigger_1 () {
		yield return new WaitForSeconds(0.1f);
		GetComponent<SpriteRenderer>().color = Color.white;
		yield return new WaitForSeconds(0.2f);
		transform.FindChild("FireRock_Mid").GetComponent<SpriteRenderer>().color = Color.white;
		yield return new WaitForSeconds(0.2f);
		transform.FindChild("FireRock_Back").GetComponent<SpriteRenderer>().color = Color.white;
		yield return new WaitForSeconds(0.2f);
		// Each fragment keeps its prefab's own rotation and is spawned before DeathSequence runs.
		for(int i=0; i<frags.Length; i++){
			Instantiate(frags[i],transform.position,frags[i].transform.rotation);
		}

		DeathSequence();

		yield return null;
	}
}
