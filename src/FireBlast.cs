/*
 * Removes its object duration seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class FireBlast : MonoBehaviour {

	public float duration = 0.1f;

	void Start () 
	{
		StartCoroutine(Countdown());
	}
	
	IEnumerator Countdown()
	{
		yield return new WaitForSeconds(duration);

		Destroy(gameObject);
	}
}
