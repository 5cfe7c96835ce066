/*
 * Destroys its object once deathTimer seconds of frame time have passed; a deathTimer of zero or
 * less destroys it inside Start.
 */
using UnityEngine;
using System.Collections;

public class DestroyWithTimer : MonoBehaviour 
{
	public float deathTimer;
	

	void Start () 
	{
		StartCoroutine(DoDeathTimer());
	}
	

	
	IEnumerator DoDeathTimer()
	{
		float tm = 0;
		
		while(tm < deathTimer)
		{
			tm +=Time.deltaTime;
			
			yield return null;
		}
		
		Destroy(gameObject);
		
		yield break;
	}
}
