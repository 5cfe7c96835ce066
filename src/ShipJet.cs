/*
 * Swaps the attached SpriteRenderer's sprite every 0.05 seconds, cycling frameCounter through
 * indices 0 and 1 of jetFrames.
 */
using UnityEngine;
using System.Collections;

public class ShipJet : MonoBehaviour {
	public Sprite[] jetFrames;
	public int frameCounter;
	//---------------------
	void Start () {
		StartCoroutine(DoJetFlicker());
	}

	IEnumerator DoJetFlicker (){
		while (true){
			GetComponent<SpriteRenderer>().sprite = jetFrames[frameCounter];
			frameCounter+=1;
			if (frameCounter==2){
				frameCounter=0;
			}
			yield return new WaitForSeconds(0.05f);
		}
	}
}
