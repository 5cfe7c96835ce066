/*
 * Slides the object down by dir units every animRate seconds for 32 steps, then snaps it back to
 * where it started and repeats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial_BeamAnim:MonoBehaviour{
	public float animRate=0.2f;
	public float dir=1;

	void Start(){
		StartCoroutine(DoAnim());
		}

	IEnumerator DoAnim(){
		Vector3 op=transform.position;
		while(true){
			for(int i=0;i<32;i++)
			{
				Vector3 pos=transform.position;
				pos.y-=dir;
				transform.position=pos;
				yield return new WaitForSeconds (animRate);
				}
			transform.position=op;
			}
		}
	}
