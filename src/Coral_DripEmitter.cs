/*
 * Spawns drips at random points within half the parent sprite's bounds, or within ±4 units if the
 * parent has no sprite, for deathTime seconds, then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Coral_DripEmitter : MonoBehaviour 
{
	public GameObject drip;
	
	public float deathTime = 3.0f;
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(DoDrips());	
	}
	
	IEnumerator DoDrips()
	{
		int dripChance = 1;
		
		float xRange = 4;
		float yRange = 4;
		
		
		// transform.parent must be set, because it is read even when it has no SpriteRenderer.
		if(transform.parent.GetComponent <SpriteRenderer>())
		{
			xRange = transform.parent.GetComponent <SpriteRenderer>().bounds.size.x/2;
			yRange = transform.parent.GetComponent <SpriteRenderer>().bounds.size.y/2;
		}
		
		while(deathTime > 0)
		{
			
			// The upper bound is excluded, so the first frame always spawns, the second has a 1 in
			// 2 chance and the tenth a 1 in 10 chance, as dripChance grows by one each frame.
			int rand = Random.Range(0,dripChance);
			if(rand == 0)
			{
				Vector3 pos = transform.position;
				pos.x += Random.Range(-xRange,xRange);
				pos.y += Random.Range(-yRange,yRange);
				Instantiate(drip,pos,drip.transform.rotation);
			}
			dripChance++;
			
			deathTime -=Time.deltaTime;
			
			
			yield return null;
		}
		
		Destroy(gameObject);
		
		yield break;
	}
}
