/*
 * Steps the sprite through frames, one every rate seconds, and returns to the first frame after
 * the last, forever.
 */
using UnityEngine;
using System.Collections;

public class ConquestFlag : MonoBehaviour 
{
	
	public Sprite[] frames;
	public float rate;


	// Use this for initialization
	void Start () 
	{
		StartCoroutine(DoFlapAnim());
	}
	
	IEnumerator DoFlapAnim()
	{
		int index = 0;
		while(true)
		{
			// frames must hold at least one sprite, because index 0 is read on the first pass.
			GetComponent<SpriteRenderer>().sprite = frames[index];
			
			index++;
			
			if(index == frames.Length)
			{
				index = 0;
			}
			
			yield return new WaitForSeconds(rate);
		}
	}

}
