/*
 * Applies shader flags to this sprite based on the ConquestProgress component found on the
 * PROGRESS_PERMANENT object. When planetToPlay is 2, a coroutine adds a black child copy of the
 * sprite on the Coral_Water sorting layer and keeps that copy's sprite in step with this one's
 * every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaterMask : MonoBehaviour {
	// Use this for initialization
	void Awake () {
		if(GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().movementOption == 1){
			Renderer rend = GetComponent<SpriteRenderer>();
			// Reading material gives this renderer its own material instance, so the flag changes
			// only this sprite.
			rend.material.SetInt("_Chunky", 1);
		}
		if (GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().planetToPlay == 2){
			StartCoroutine(DoWaterMask());
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	IEnumerator DoWaterMask(){
		Renderer rend = GetComponent<SpriteRenderer>();
		rend.material.SetInt("_Mask", 1);
		
		GameObject enemyTargetPos = new GameObject();
		enemyTargetPos.name = this.name + "_Mask";
		enemyTargetPos.transform.position = this.transform.position;
		// The copy starts at this object's world position, and parenting makes it follow this
		// object.
		enemyTargetPos.transform.parent = this.transform;
		enemyTargetPos.AddComponent<SpriteRenderer>();
		enemyTargetPos.GetComponent<SpriteRenderer>().sprite = this.GetComponent<SpriteRenderer>().sprite;
		enemyTargetPos.GetComponent<SpriteRenderer>().color = Color.black;
		enemyTargetPos.GetComponent<SpriteRenderer>().sortingLayerName = "Coral_Water";
		enemyTargetPos.GetComponent<SpriteRenderer>().sortingOrder = this.GetComponent<SpriteRenderer>().sortingOrder;
		// This loop never exits; it keeps the copy's sprite matching any change to this sprite
		// until the coroutine is stopped.
		while(true){
			enemyTargetPos.GetComponent<SpriteRenderer>().sprite = this.GetComponent<SpriteRenderer>().sprite;
			yield return null;
		}
	}
}
