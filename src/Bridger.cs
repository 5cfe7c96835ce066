/*
 * When this object's x reaches or passes within 1 unit of BridgeSpawns, it spawns up to three
 * enemies, one per top, middle and bottom channel whose rear-to-fore line is free of Landscape. A
 * precomputed random table chooses the rear or fore end for each, then the object destroys itself
 * after three seconds.
 */
using UnityEngine;
using System.Collections;

public class Bridger : MonoBehaviour {
	
	bool triggered;
	public GameObject enemy_Fore;
	public GameObject enemy_Rear;
	int rCount;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		float dist = transform.position.x - GameObject.Find("BridgeSpawns").transform.position.x;
		// A negative distance also counts, and triggered limits this to one spawn wave.
		if(dist < 1f && !triggered)
		{
			triggered = true;
			TriggerSpawn();
		}
	}
	
	public void TriggerSpawn()
	{
		//Spawn enemies on channel pair 3 rear,top 
		int[] randNums = GameObject.Find("LevelBuilder").GetComponent<Level_Builder>().randNumTable;
		// The table is read from the seed onward, one entry per clear channel, wrapping after
		// index 999, so it needs 1000 entries and the seed must fall inside it.
		rCount = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().randSeed;
		
		Vector3 rearTop = GameObject.Find("Rear_Top").transform.position;
		Vector3 foreTop = GameObject.Find("Fore_Top").transform.position;
		
		Vector3 rearMid = GameObject.Find("Rear_Mid").transform.position;
		Vector3 foreMid = GameObject.Find("Fore_Mid").transform.position;
		
		Vector3 rearBot = GameObject.Find("Rear_Bot").transform.position;
		Vector3 foreBot = GameObject.Find("Fore_Bot").transform.position;
		
		bool r = IsChannelClear(rearTop, foreTop);
		if(r == true)
		{
			int gen = randNums[rCount];
			// Values up to 4 spawn the rear prefab at the rear point; a value of 7 spawns the fore
			// prefab at the fore point.
			if(gen <= 4)
			{
				SpawnEnemy(rearTop, true);
			}
			else
			{
				SpawnEnemy(foreTop, false);
			}
			rCount++;
			if(rCount > 999) {rCount = 0;}
		}
		
		r = IsChannelClear(rearMid, foreMid);
		if(r == true)
		{
			int gen = randNums[rCount];
			if(gen <= 4)
			{
				SpawnEnemy(rearMid, true);
			}
			else
			{
				SpawnEnemy(foreMid, false);
			}
			rCount++;
			if(rCount > 999) {rCount = 0;}
		}

		r = IsChannelClear(rearBot, foreBot);
		if(r == true)
		{
			int gen = randNums[rCount];
			if(gen <= 4)
			{
				SpawnEnemy(rearBot, true);
			}
			else
			{
				SpawnEnemy(foreBot, false);
			}
			rCount++;
			if(rCount > 999) {rCount = 0;}
		}
		StartCoroutine(DoDestroy());
	}
	
	public void SpawnEnemy(Vector3 pos, bool fromRear)
	{
		// With fromRear set but no rear prefab, it falls through to the fore prefab at the rear
		// position; it spawns nothing only when the chosen fallback is also missing.
		if(fromRear && enemy_Rear != null) {Instantiate(enemy_Rear,pos,enemy_Rear.transform.rotation);}
		else if(enemy_Fore != null) {Instantiate(enemy_Fore,pos,enemy_Fore.transform.rotation);}
	}
	
	public bool IsChannelClear(Vector3 lineStart, Vector3 lineEnd)
	{
		Debug.DrawLine(lineStart, lineEnd, Color.green);
		// Any Landscape collider on the line marks the channel blocked.
		if(Physics2D.Linecast (lineStart, lineEnd, 1 << LayerMask.NameToLayer("Landscape")).collider != null)
		{
			return false;
		}
		return true;
	}
	
	
	IEnumerator DoDestroy()
	{
		yield return new WaitForSeconds(3f);
		Destroy(this.gameObject);
	}
}
