using UnityEngine;
using System.Collections;
using System;

//
// StarTwinkle (formerly StarColourWash)
//

// Attached to: StarProto
	
public class StarTwinkle : MonoBehaviour {

	//
	// TWINKLE METHOD
	
	// public for declaration in the inspector...
	public Color[] seq_1;
	/// <summary>
	/// One of the three sequences is chosen at random per star.
	/// </summary>
	public Color[] seq_2;
	/// <summary>
	/// An empty sequence destroys the star straight away.
	/// </summary>
	public Color[] seq_3;
	
	
	
	/// <summary>
	/// Unused.
	/// </summary>
	string seqString;
	
	// Use this for initialization
	void Start () {
		
		// master routine...
		StartCoroutine( DoTwinkle() );
	}
	
	/// <summary>
	/// Each colour in the chosen sequence is held for the same random 0.5 to 2 seconds.
	/// </summary>
	IEnumerator DoTwinkle () {
		// Set up random sequence driver...

		UnityEngine.Color[] seq = new UnityEngine.Color[0];
		// spin randval for seq - so the star twinkles/colours
		int randVal = UnityEngine.Random.Range(0, 3);
		switch (randVal) {
			case 0:
				seq = seq_1;
				break;
				
			case 1:
				seq = seq_2;
				break;
				
			case 2:
				seq = seq_3;
				break;
		}
		
		// Define rate of cycle randomly
		float time = UnityEngine.Random.Range (0.5F, 2F);
		
		// you can set more than one flash in these sequences...
		for (int i = 0; i < seq.Length; i++) {
			
			GetComponent<SpriteRenderer>().color = seq [i];
			yield return new WaitForSeconds (time);
		}
		
		// destroy this star once the sequence has played, counting it out of StarField as StarProto does
		GameObject.Find ("StarField").GetComponent<StarField>().activeStars--;
		Destroy ( gameObject );
	}
}
