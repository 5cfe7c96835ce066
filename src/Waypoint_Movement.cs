/*
 * Keeps this sprite snapped to a grid while following realPos. It re-positions every 0.05 s,
 * adding a 4-unit offset on any axis whose sprite size is not a multiple of 16.
 */
using UnityEngine;
using System.Collections;

public class Waypoint_Movement : MonoBehaviour {

	public GameObject realPos;
	public int movementMultiplier;

	Vector3 offSet;

	void Awake(){

		offSet = new Vector3(0,0,0);

		float width = GetComponent<SpriteRenderer>().bounds.max.x - GetComponent<SpriteRenderer>().bounds.min.x;
		float height = GetComponent<SpriteRenderer>().bounds.max.y - GetComponent<SpriteRenderer>().bounds.min.y;
		
		// A width of 24 gives 1.5, which is not whole, so x is offset by 4. A width of 32 gives 2,
		// so x is not offset.
		if((int)(width/8/2) == width/8/2){
		}else{
			offSet.x +=4;
		}
		
		if((int)(height/8/2) == height/8/2){
		}else{
			offSet.y +=4;
		}
	}

	// Use this for initialization
	void Start () {
	StartCoroutine(DoMovement());
	}


	// Update is called once per frame
	void Update () {
	

	}

	public virtual IEnumerator DoMovement(){

		while(true){

		Vector3 rp = realPos.transform.position;

		// Integer division rounds toward zero, so with multiplier 8 an x of 21.7 snaps to 16. The
		// multiplier must be nonzero.
		rp.x = (int)rp.x / movementMultiplier * movementMultiplier;
		rp.y = (int)rp.y / movementMultiplier * movementMultiplier;

		rp += offSet;

		transform.position = rp;

		yield return new WaitForSeconds(0.05f);
		}
	}
}
