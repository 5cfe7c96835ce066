/*
 * Head of a creeper vine that drops a vineLeftBehind copy each time M_Trigger_1 runs, giving each
 * copy a deathDelay one deathDelayIncrement larger than the last. After extendLength drops, the
 * head either freezes on loopingSequence[endFrame] and stops spawning, or, with doRetract set,
 * turns movePatternTable[2] to Up and starts another count of 8.
 */
using UnityEngine;
using System.Collections;

public class Grassy_CreeperVine : BasicEnemy {
	public GameObject vineLeftBehind;
	float dthDelay = 0;
	public float deathDelayIncrement = 0.2F;
	bool allowSpawn = true;
	public int extendLength = 8;
	public int endFrame;
	public bool doRetract = false;
	
	public override IEnumerator DoLoopingAnimation () {
		// Ties the animation pace to the movement pace, so frames change as often as the head
		// moves, scaled the same way by objectMoveModifier.
		animAltFrameRate = movementDelay / Global_Vars.objectMoveModifier;
		return base.DoLoopingAnimation();
	}
	
	public virtual IEnumerator M_Trigger_1 () {
		if (allowSpawn) {
			GameObject vine = Instantiate(vineLeftBehind, transform.position, vineLeftBehind.transform.rotation) as GameObject;
			// Copies go under the head's parent rather than the head, so they stay where they were
			// dropped as the head moves on.
			vine.transform.parent = transform.parent;
			vine.GetComponent<BasicEnemy>().deathDelay = dthDelay;
			// With the default 0.2 increment, copies get delays of 0, 0.2, 0.4 and so on.
			dthDelay += deathDelayIncrement;
			
			extendLength--;
			if (extendLength == 0) {
				if (!doRetract) {
					allowSpawn = false;
					StopCoroutine("DoTargetPositionMovement");
					StopCoroutine("DoLoopingAnimation");
					GetComponent<SpriteRenderer>().sprite = loopingSequence[endFrame];
				} else {
					movePatternTable[2] = BasicEnemy.MoveOpts.Up;
					extendLength = 8;
				}
			}
		}
		yield return null;
	}
}
