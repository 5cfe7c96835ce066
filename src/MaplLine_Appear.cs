/*
 * After startDelay, turns off the maskBits sprites one at a time in array order, revealRate
 * seconds apart, so the masked area shows piece by piece.
 */
using UnityEngine;
using System.Collections;

public class MaplLine_Appear : MonoBehaviour {

	public GameObject[] maskBits;
	public float revealRate;
	public float startDelay;

	// Use this for initialization
	void Start () {
		StartCoroutine(DoReveal());
	}
	
	private IEnumerator DoReveal()
	{
		yield return new WaitForSeconds(startDelay);
		int count = 0;
		while (count < maskBits.Length)
		{
			maskBits[count].GetComponent<SpriteRenderer>().enabled = false;
			count++;
			yield return new WaitForSeconds(revealRate);
		}
		
		yield return null;
	}
}
