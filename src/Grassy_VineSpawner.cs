/*
 * Spawns an upward and/or downward creeper vine as children of this spawner, shows the matching
 * optional shadow sprite and passes its own extendLength to each vine. Its DeathSequence first
 * detaches every child that carries Enemy_Base and runs that child's DeathSequence, then runs the
 * spawner's own.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Grassy_VineSpawner : BasicEnemy {
	public GameObject vine_Up;
	public GameObject vine_Down;
	public GameObject topShadow;
	public GameObject botShadow;
	
	public bool spawnVineUp = true;
	public bool spawnVineDown = true;
	public int extendLength = 8;
	
	private List<GameObject> vineSections;
	
	public virtual IEnumerator M_Trigger_1 () {
		if (spawnVineUp) {
			if (topShadow != null) {
				topShadow.GetComponent<SpriteRenderer>().enabled = true;
			}
			GameObject vine = Instantiate(vine_Up, transform.position, vine_Up.transform.rotation) as GameObject;
			vine.transform.parent = transform;
			// Overrides the vine's own extendLength, so the vine drops this many pieces before
			// stopping or retracting.
			vine.GetComponent<Grassy_CreeperVine>().extendLength = extendLength;
		}
		if (spawnVineDown) {
			if (botShadow != null) {
				botShadow.GetComponent<SpriteRenderer>().enabled = true;
			}
			GameObject vine = Instantiate(vine_Down, transform.position, vine_Down.transform.rotation) as GameObject;
			vine.transform.parent = transform;
			vine.GetComponent<Grassy_CreeperVine>().extendLength = extendLength;
		}
		
		yield return null;
	}
	
	public override void DeathSequence () {
		// Children are gathered into a list first, because reparenting them while enumerating the
		// transform would change the collection being walked.
		List<GameObject> objs = new List<GameObject>();
		
		foreach (Transform child in transform) {
			objs.Add(child.gameObject);
		}
		
		foreach (GameObject obj in objs) {
			if (obj.GetComponent<Enemy_Base>()) {
				// Detached before its DeathSequence, so the child is no longer under this spawner
				// when the spawner's own death runs afterwards.
				obj.transform.SetParent(null);
				obj.GetComponent<Enemy_Base>().DeathSequence();
			}
		}
		
		base.DeathSequence();
	}
}
