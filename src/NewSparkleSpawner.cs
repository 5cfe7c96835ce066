/*
 * Repeatedly spawns sparkle at random points in a box centred on this object, whose size is
 * localScale times 8. Points can be snapped to the 8-unit grid. Each sparkle becomes a child of
 * this object and copies its sorting order, and spawns are separated by a fixed or random delay.
 */
using UnityEngine;
using System.Collections;

public class NewSparkleSpawner : MonoBehaviour {

	
	public GameObject sparkle;
	public float spawnRate = 0.5f;
	public float spawnRateRandMax;
	public bool gridLock;
	
	// Use this for initialization
	void Start () {
		StartCoroutine (DoSparkle());
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private IEnumerator DoSparkle()
	{
		// The bounds are taken once, so later moves or rescales do not shift the area. For
		// example, scale 4 at x 100 gives 84 to 116.
		float minX = transform.position.x - ((transform.localScale.x * 8)/2);
		float maxX = transform.position.x + ((transform.localScale.x * 8)/2);
		
		float minY = transform.position.y - ((transform.localScale.y * 8)/2);
		float maxY = transform.position.y + ((transform.localScale.y * 8)/2);
		
		while (true)
		{
			Vector3 spawnPos;
			
			spawnPos.x = Random.Range(minX, maxX);
			spawnPos.y = Random.Range(minY, maxY);
			spawnPos.z = 0;
			
			if (gridLock)
			{
				spawnPos.x = ((int)(spawnPos.x/8)*8);
				spawnPos.y = ((int)(spawnPos.y/8)*8);
			}
			
			GameObject sp;
			sp = Instantiate(sparkle, spawnPos, sparkle.transform.rotation) as GameObject;
			if (sp.GetComponent<SpriteRenderer>())
			{sp.GetComponent<SpriteRenderer>().sortingOrder = GetComponent<SpriteRenderer>().sortingOrder;}
			sp.transform.parent = transform;
			float gap = spawnRate;
			
			// A zero spawnRateRandMax keeps the fixed spawnRate. Otherwise each delay is random
			// between spawnRate and spawnRateRandMax.
			if (spawnRateRandMax != 0)
			{gap = Random.Range(spawnRate, spawnRateRandMax);}
			yield return new WaitForSeconds(gap);
		}
	}
}
