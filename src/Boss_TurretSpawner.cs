/*
 * Travels in a straight line toward target while scattering sparkle clouds around itself. Near the
 * target it stops the sparkles, spawns an appear cloud, triggers turretToTrigger if that has a
 * BasicEnemy, and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Boss_TurretSpawner : MonoBehaviour {
	
	public GameObject sparkleCloud;
	public GameObject appearCloud;
	
	public Vector3 target;
	
	public Vector3 realPos;
	public Vector3 direction;
	
	public GameObject turretToTrigger;
	public float movementDelay = 0.05f;
	public float speedMultiplier = 1f;

	// Use this for initialization
	void Start () {
		Vector3 dist = target - transform.position;
		float forceVector = dist.magnitude;
		// Unit vector, so each step moves speedMultiplier units regardless of distance.
		direction = dist/forceVector;
		realPos = transform.position;
		
		StartCoroutine(Movement());
		StartCoroutine("DoSpawnSparkles");
	}
	
	public IEnumerator Movement()
	{
		while(true)
		{
			// realPos keeps the fractional position while the shown position is truncated to whole
			// units with z at 0: a realPos.x of 3.7 is drawn at 3.
			realPos += direction*speedMultiplier;
			Vector3 tPos;
			tPos.x=(int)realPos.x;
			tPos.y=(int)realPos.y;
			tPos.z = 0f;
			transform.position = tPos;
			// Arrival counts within 8 units, so steps of speedMultiplier per movementDelay need
			// not land on target exactly.
			if(Vector3.Distance(target,transform.position) < 8f)
			{
				//spawn turret
				StopCoroutine("DoSpawnSparkles");
				Instantiate(appearCloud,target,appearCloud.transform.rotation);
				if(turretToTrigger.GetComponent<BasicEnemy>()) {turretToTrigger.GetComponent<BasicEnemy>().TriggerEnemy();}
				Destroy(this.gameObject);
			}
			yield return new WaitForSeconds(movementDelay);
		}
	}
	
	public IEnumerator DoSpawnSparkles()
	{
		while(true)
		{
			Vector3 spawnPos = transform.position;
			spawnPos.x += Random.Range(-8f,8f);
			spawnPos.y += Random.Range(-8f,8f);
			Instantiate(sparkleCloud,spawnPos,sparkleCloud.transform.rotation);
			yield return new WaitForSeconds(0.2f);
		}
	}
}
