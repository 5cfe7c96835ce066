/*
 * Plays a timed loading flash by setting the alpha of sprite groups in sequence while a load sound
 * plays. The loading flag is true from the call until the sequence ends, so other code can poll
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelLoadLines : MonoBehaviour {

	public AudioClip loadNoise;
	public GameObject searchingGroup;
	public GameObject headerGroup;
	public GameObject bodyGroup;
	public GameObject blackGroup;

	public bool loading;

	public void LoadLines_Level(){
		loading = true;
		StartCoroutine(DoLoader());
	}

	IEnumerator DoLoader(){
		// Header, then body, then searching, then header, then body, lasting 0.4+0.2+0.35+0.5+1.45
		// = 2.9 s in all.
		this.GetComponent<AudioSource>().PlayOneShot(loadNoise);
		// zero all
        SetAlpha(blackGroup, 0f);        
		SetAlpha(searchingGroup, 0f);
		// header flash
		SetAlpha(headerGroup, 1f);
		yield return new WaitForSeconds(0.4f);
        SetAlpha(bodyGroup, 1f);
        SetAlpha(headerGroup, 0f);
		yield return new WaitForSeconds(0.2f);		
		// searching
		SetAlpha(searchingGroup, 1f);
        SetAlpha(bodyGroup, 0f);
		yield return new WaitForSeconds(0.35f);
		SetAlpha(searchingGroup, 0f);
		SetAlpha(headerGroup, 1f);
		yield return new WaitForSeconds(0.5f);
		 
		SetAlpha(headerGroup, 0f);
        SetAlpha(bodyGroup, 1f);
        yield return new WaitForSeconds(1.45f);
		// zero all
		SetAlpha(headerGroup, 0f);
		SetAlpha(bodyGroup, 0f);
		SetAlpha(searchingGroup, 0f);
        // The sequence ends with only the black group visible.
        SetAlpha(blackGroup, 1f);
		loading = false;
		yield return null;
	}

	/// <summary>
	/// Overwrites the whole colour, alpha included, on every child sprite.
	/// </summary>
	void SetColour(GameObject borderBit, Color col){
		SpriteRenderer[] toSet = borderBit.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer rend in toSet){
            if(rend != null){
				rend.color = col;
            }
        }
	}

	/// <summary>
	/// Changes only alpha and keeps each sprite's RGB tint.
	/// </summary>
	void SetAlpha(GameObject borderBit, float alpha_Val){
		SpriteRenderer[] toSet = borderBit.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer rend in toSet){
            if(rend != null){
				Color log = rend.color;
                log.a = alpha_Val;
				rend.color = log;
            }
        }
	}
}
