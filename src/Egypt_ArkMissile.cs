/*
 * When triggered, stores a random height in movement slot 1; its trigger step fires once and
 * removes itself.
 */
using UnityEngine;
using System.Collections;

public class Egypt_ArkMissile : BasicEnemy {
	public int minHeight;
	public int maxHeight;
	public override void TriggerEnemy() {
		int height = Random.Range(minHeight,maxHeight);
		// Integer Range excludes maxHeight, and the cast applies before adding 9, so height 3
		// becomes MoveOpts value 12.
		movePatternTable[1] = (MoveOpts)height+9;
		base.TriggerEnemy();
	}
	public virtual IEnumerator M_Trigger_1() {
		SingleFire();
		DiscreteDestroy();
		yield return null;
	}

}
