/*
 * Beam-shaped tutorial box that flickers its two strands between two colours from Awake onward,
 * triggers when anything enters it, and on destroy steps the strands through exit sprites before
 * removing itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial_TutBeam:Tutorial_TutBox{
	public Sprite[] beamExit;

	public override void Awake(){
		base.Awake();
		StartCoroutine(DoBeamGlow());
		}
	
	/// <summary>
	/// This empty override keeps the base Start from running for beams.
	/// </summary>
	public override void Start(){
		}
		
	public virtual void OnTriggerEnter2D(Collider2D col){
		TriggerTutBox();
		}
		
	public override void TriggerTutBox(){
		// Disabling the collider first stops later contacts from triggering the box again.
		GetComponent<BoxCollider2D>().enabled=false;
		base.TriggerTutBox();
		}

	IEnumerator DoBeamGlow(){
		Transform st_1=transform.FindChild("Strand_1");
		Transform st_2=transform.FindChild("Strand_2");
		while(true){
			// Iterating a Transform visits its direct children only; children without a
			// SpriteRenderer are skipped.
			foreach(Transform child in st_1){
				if(child.gameObject.GetComponent<SpriteRenderer>()){
					child.gameObject.GetComponent<SpriteRenderer>().color=beamCol[0];
					}
				}
			foreach(Transform child in st_2){
				if(child.gameObject.GetComponent<SpriteRenderer>()){
					child.gameObject.GetComponent<SpriteRenderer>().color=beamCol[0];
					}
				}
			// Colour 0 holds for 0.02 seconds and colour 1 for 0.01 seconds.
			yield return new WaitForSeconds(0.02f);	
			foreach(Transform child in st_1){
				if(child.gameObject.GetComponent<SpriteRenderer>()){
					child.gameObject.GetComponent<SpriteRenderer>().color=beamCol[1];
					}
				}
			foreach(Transform child in st_2){
				if(child.gameObject.GetComponent<SpriteRenderer>()){
					child.gameObject.GetComponent<SpriteRenderer>().color=beamCol[1];
					}
				}
			yield return new WaitForSeconds(0.01f);
			}
		}
		
	IEnumerator Test(){
	    int n=0;
		while(true){
		    n++;			
            yield return StartCoroutine(ConquestProgress.WaitForRealSeconds(1));
		    }
		}
		
	public override void DoDestroy(){
		StartCoroutine(DoExitAnim());
		}

	IEnumerator DoExitAnim(){
		// Each exit frame shows for 0.1 seconds on both strands, and the object is destroyed after
		// the last one.
		for(int i=0;i<beamExit.Length;i++){
			Transform st_1=transform.FindChild("Strand_1");
			Transform st_2=transform.FindChild("Strand_2");
			foreach(Transform child in st_1){
				if(child.gameObject.GetComponent<SpriteRenderer>()){
					child.gameObject.GetComponent<SpriteRenderer>().sprite=beamExit[i];
					}
				}
			foreach(Transform child in st_2){
				if(child.gameObject.GetComponent<SpriteRenderer>()){
					child.gameObject.GetComponent<SpriteRenderer>().sprite=beamExit[i];
					}
				}
			yield return new WaitForSeconds (0.1f);
			}
		Destroy(gameObject);
		}
	}
