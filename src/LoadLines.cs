/*
 * Sets every child's sprite to lines[sequence[n]] and steps n every changeRate seconds, wrapping
 * to the start of sequence.
 */
using UnityEngine;
using System.Collections;

public class LoadLines : MonoBehaviour {

	public Sprite[] lines;
	public float changeRate;
	public int[] sequence;
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(DoLines());
	}
	
	private IEnumerator DoLines()
	{
		int seqCounter = 0;
		while (true)
		{
			foreach (Transform child in this.transform)
			{
				// Every child needs a SpriteRenderer, and every value in sequence must be a valid
				// index into lines.
				child.GetComponent<SpriteRenderer>().sprite = lines[sequence[seqCounter]];
			}
			seqCounter++;
			if (seqCounter == sequence.Length)
			{seqCounter = 0;}
			yield return new WaitForSeconds(changeRate);
		}
	}
}
