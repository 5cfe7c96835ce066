/*
 * On death, splits by size and difficulty before running the base death: size 1 at difficulty 2 or
 * more releases two mid fragments, size 2 at 5 or more releases three small ones. Fragments
 * inherit gen_Dir and head one direction either side of it, plus straight along it for the small
 * ones.
 */
using UnityEngine;

public class Enemy_Asteroid : BasicEnemy {
	public int size;
	public GameObject frag_Mid;
	public GameObject frag_Small;
	public int gen_Dir;
	public override void DeathSequence () {
		//diff 0(low)/1(high)/2+(v.high/extreme)
		int diff = GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress> ().difficultyModifier;
		// Directions run 1..8 and wrap: gen_Dir 1 gives 8 here, and gen_Dir 8 gives 1 through
		// gen_Dir%8+1.
		int dirLess1 = gen_Dir-1;
		if (dirLess1 == 0) {
			dirLess1 = 8;
		}
		if (size == 1 && diff >= 2) {
			GameObject dolly;
			dolly = Instantiate(frag_Mid,gameObject.transform.position,frag_Mid.transform.rotation) as GameObject;
			// Written right after Instantiate, before the clone's Start runs.
			dolly.GetComponent<Enemy_Asteroid>().movePatternTable[0] = (MoveOpts)dirLess1;
			dolly.GetComponent<Enemy_Asteroid>().gen_Dir = gen_Dir;
			dolly = Instantiate(frag_Mid,gameObject.transform.position,frag_Mid.transform.rotation) as GameObject;
			dolly.GetComponent<Enemy_Asteroid>().gen_Dir = gen_Dir;
			dolly.GetComponent<Enemy_Asteroid>().movePatternTable[0] = (MoveOpts)(gen_Dir%8+1);
		} else if (size == 2 && diff >= 5) {
			GameObject dolly;
			dolly = Instantiate(frag_Small,gameObject.transform.position,frag_Small.transform.rotation) as GameObject;
			dolly.GetComponent<Enemy_Asteroid>().movePatternTable[0] = (MoveOpts)dirLess1;
			dolly.GetComponent<Enemy_Asteroid>().gen_Dir = gen_Dir;
			dolly = Instantiate(frag_Small,gameObject.transform.position,frag_Small.transform.rotation) as GameObject;
			dolly.GetComponent<Enemy_Asteroid>().movePatternTable[0] = (MoveOpts)(gen_Dir);
			dolly.GetComponent<Enemy_Asteroid>().gen_Dir = gen_Dir;
			dolly = Instantiate(frag_Small,gameObject.transform.position,frag_Small.transform.rotation) as GameObject;
			dolly.GetComponent<Enemy_Asteroid>().gen_Dir = gen_Dir;
			dolly.GetComponent<Enemy_Asteroid>().movePatternTable[0] = (MoveOpts)(gen_Dir%8+1);
		}
		base.DeathSequence ();
	}
}
