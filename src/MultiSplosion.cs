/*
 * Spawns random explosion prefabs at random points within radius of this object, each with a
 * higher sorting order so later ones draw on top. A token can also be left at each point. Spawning
 * stops once the summed gaps reach duration.
 */
using UnityEngine;
using System.Collections;

public class MultiSplosion : MonoBehaviour {

	public GameObject[] splosionPrefabs;
	private float gap = 0.1f;
	public float radius = 80;
	public float duration = 5;
	public bool leaveTokens;
	public GameObject token;
	// Use this for initialization
	void Start () {
		StartCoroutine("DoExplosions");
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private IEnumerator DoExplosions()
	{
		float timerCount = 0;
		int sort = 0;
		
		while (true)
		{
			int rand = Random.Range(0, splosionPrefabs.Length);
			Vector3 pos =  (Vector3)(Random.insideUnitCircle * radius);
			
			pos += transform.position;
			
			// Points snap to 8-unit cells offset by 4, truncating toward zero: 13 becomes 12 and
			// -13 becomes -4.
			pos.x = ((int)(pos.x/8)*8)+4;
			pos.y = ((int)(pos.y/8)*8)+4;
			
			
			GameObject expl;
			expl = (GameObject)Instantiate (splosionPrefabs[rand],pos, new Quaternion(0,0,0,0));
			expl.GetComponent<SpriteRenderer>().sortingOrder = sort;
			if (token)
			{
				Instantiate (token,pos, new Quaternion(0,0,0,0));
			}
			// The first pass adds the initial 0.1 gap; each later pass adds the random gap just
			// waited, so total run time is about duration.
			timerCount += gap;
			sort += 1;
			
			gap = Random.Range(0.05f, 0.25f);
			 
			if (timerCount < duration)
			{
				yield return new WaitForSeconds(gap);
			}
			else
			{
				break;
			}
		}
	}
	
}
