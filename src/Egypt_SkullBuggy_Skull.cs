/*
 * Lays a chain of joint pieces behind the skull once triggered: every frame it checks which 8-unit
 * row the JB_SpawnPos child occupies and, on each row change, spawns joinBit into this object's
 * parent. The newest piece is remembered so death can swap it to brokeBit.
 */
using UnityEngine;
using System.Collections;

public class Egypt_SkullBuggy_Skull : BasicEnemy {
	//attaches joints to main body of skullbuggy every x pixels
	public GameObject joinBit;
	private GameObject lastBitSpawned;
	public Sprite brokeBit;
	public override void TriggerEnemy () {
		base.TriggerEnemy ();
		StartCoroutine (DoDropJoins ());
	}
	
	private IEnumerator DoDropJoins(){
		GameObject JB_SpawnPos = transform.FindChild ("JB_SpawnPos").gameObject;
		int oldPosY = (int)(JB_SpawnPos.transform.position.y / 8);
		while (true) {
			int nuPosY = (int)(JB_SpawnPos.transform.position.y / 8);
			if (nuPosY != oldPosY) {

				Vector3 spPos = JB_SpawnPos.transform.position;
				// Centres the piece in its row: row 5 gives y = 36.
				spPos.y = (nuPosY * 8) - 4;
				lastBitSpawned = Instantiate (joinBit, spPos, joinBit.transform.localRotation) as GameObject;
				lastBitSpawned.transform.SetParent(transform.parent);
				oldPosY = nuPosY;
			}
			yield return null;
		}
	}

	public override void DeathSequence () {
		// Stays null until the marker first changes row.
		if (lastBitSpawned != null) {
			lastBitSpawned.GetComponent<SpriteRenderer> ().sprite = brokeBit;
		}
		base.DeathSequence ();
	}
}
