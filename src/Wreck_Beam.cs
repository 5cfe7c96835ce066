/*
 * Builds a beam of followers sections spaced 16 units apart along x in beamDirection, parented to
 * this enemy. An optional mask is placed 8 units the other way. Each section's trigger time grows
 * with its index, and the mask's lifetime covers one step past the last section.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Wreck_Beam : BasicEnemy 
{

	public Sprite midBeam;
	public Sprite endBeam;
	public GameObject beamSection;
	public GameObject beamMask;
	public int beamDirection;
	
	public override IEnumerator SpawnFollowers(Vector3 originPos)
	{
		Vector3 spawnPos = transform.position;
		spawnPos.x -= (beamDirection*8);
		if(beamMask != null)
		{
			GameObject bm = Instantiate(beamMask,spawnPos, transform.rotation) as GameObject;
			// With a step of 0.5 and 3 followers, the lifetime is 0.5*8*4 = 16, while the sections
			// trigger at 4, 8 and 12.
			bm.GetComponent<DestroyWithTimer>().deathTimer = (movementDelay/Global_Vars.objectMoveModifier)*8 * (followers+1);
		}
		spawnPos = transform.position;
		int f = 0;
		while(f < followers)
		{
			spawnPos.x += (beamDirection*16);
			GameObject fol = Instantiate(beamSection,spawnPos, transform.rotation) as GameObject;
			fol.name = fol.name + "_"+f;
			fol.transform.parent = transform;
			fol.GetComponent<BasicEnemy>().triggerTime = (movementDelay/Global_Vars.objectMoveModifier)*8 * (f+1);
	
			// Only the last section gets the end sprite; the others get the middle one.
			if(f < (followers-1))
			{
				fol.GetComponent<SpriteRenderer>().sprite = midBeam;
			}else{
				fol.GetComponent<SpriteRenderer>().sprite = endBeam;
			}
			f++;
		}
		yield break;
	}
}
