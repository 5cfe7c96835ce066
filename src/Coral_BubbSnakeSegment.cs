/*
 * A snake body segment with its own health. Player bullets reduce that health, and each hit it
 * survives flashes the sprite white with the Flash material while its collider is off. Reaching
 * zero starts a one-time death sequence that hides the segment, stops its firing and flashing, and
 * spawns an explosion and two fish. The dying and inFlashFrame flags keep the death sequence and
 * the flash from starting twice.
 */
using UnityEngine;
using System.Collections;

public class Coral_BubbSnakeSegment : SnakeBodySegment 
{
	
	public int health = 3;
	
	bool dying;
	
	bool inFlashFrame;
	public Material flashMat;
	
	public GameObject fishyLeft;
	public GameObject fishyRight; 

	public override void Start ()
	{
		// Each segment gets its own firing interval between 2 and 8 before the base Start runs.
		fireFrequency = Random.Range(2.0f,8.0f);
		
		flashMat = Resources.Load("Flash",typeof(Material)) as Material;
		
		base.Start ();
		
		
	}
	
	public override void EnemyHit (GameObject bullet)
	{
		if(bullet.CompareTag("PlayerBullet"))
		{
			// Any object tagged PlayerBullet must carry PlayerBulletDamage, or this line throws.
			int damage = bullet.GetComponent<PlayerBulletDamage>().damageValue;
			
			ReduceHealth(damage);	
		}
	}
	
	public void ReduceHealth(int damageAmount)
	{
		health -= damageAmount;
		
		// dying is set before DoDeathSequence's first yield, so a second fatal hit in the same
		// frame cannot restart it.
		if(health <= 0 && !dying)
		{
			DeathSequence();	
		}
		
		else if(!inFlashFrame)
		{
			// Started by name so that DoDeathSequence can stop it with
			// StopCoroutine("FlashFrame").
			StartCoroutine("FlashFrame");
		}
	}
	
	IEnumerator FlashFrame()
	{
		inFlashFrame = true;
		
		
		Color storedCol = gameObject.GetComponent <SpriteRenderer>().color;
		Material storedMat = gameObject.GetComponent <SpriteRenderer>().material;
		
		gameObject.GetComponent<SpriteRenderer>().color = Color.white;
		
		gameObject.GetComponent<SpriteRenderer>().material = flashMat;
		
		
		// The collider stays off for both 0.05-second waits, so no collisions register during the
		// flash or the pause after it.
		gameObject.GetComponent<BoxCollider2D>().enabled = false;
		
		yield return new WaitForSeconds(0.05f);
		
		gameObject.GetComponent<SpriteRenderer>().color = storedCol;
		gameObject.GetComponent<SpriteRenderer>().material = storedMat;
		
		yield return new WaitForSeconds(0.05f);
		
		gameObject.GetComponent<BoxCollider2D>().enabled = true;
		
		inFlashFrame = false;
		yield return null;
	}
	
	public void DeathSequence()
	{
		
		StartCoroutine(DoDeathSequence());
	}
	
	
	IEnumerator DoDeathSequence()
	{
		dying = true;
		
		SendMessage("DeathTriggered",SendMessageOptions.DontRequireReceiver);
		
		Instantiate(explosion,gameObject.transform.position,explosion.transform.rotation);
		
		GetComponent <SpriteRenderer>().enabled = false;
		
		GetComponent <BoxCollider2D>().enabled = false;
		
		// Stopping by name only ends coroutines that were started by name.
		StopCoroutine("EnemyFiring");
		StopCoroutine("FlashFrame");

		Instantiate(fishyLeft,transform.position,fishyLeft.transform.rotation);
		Instantiate(fishyRight,transform.position,fishyRight.transform.rotation);
		
		yield return null;
	}
	
	
	

}
