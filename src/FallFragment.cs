/*
 * Debris piece that takes a random sprite and colour and launches with a random velocity. It falls
 * under per-tick gravity and is destroyed either when it drops below killLevel or after a random
 * one to three seconds, whichever comes first.
 */
using UnityEngine;
using System.Collections;

public class FallFragment : MonoBehaviour {

	public float xForceMin = -1;
	public float xForceMax = 1;
	public float yForceMin = 1;
	public float yForceMax = 2;
	public float gravity = -1;
	public float killLevel = 900;
	public Color[] colorRange;
	float xForce;
	float yForce;
	Vector3 realPos;
	public float movementDelay = 0.1f;
	public Sprite[] fragSprite;
	public float randFrameAnimationRate;
	bool doMove = true;

	void Start () 
	{
		// If the array is empty, the prefab's own sprite is kept. The colour check below works the
		// same way.
		if(fragSprite.Length>0)
		{
			int rand = Random.Range(0, fragSprite.Length);
			GetComponent<SpriteRenderer>().sprite = fragSprite[rand];
		}
		if(colorRange.Length>0)
		{
			int rand = Random.Range(0, colorRange.Length);
			GetComponent<SpriteRenderer>().color = colorRange[rand];
		}

		xForce = Random.Range(xForceMin, xForceMax);
		yForce = Random.Range(yForceMin, yForceMax);
		realPos = transform.position;

		StartCoroutine(DoMovement());
		// A rate of zero turns off the random frame flicker.
		if(randFrameAnimationRate!=0)
		{
			StartCoroutine(DoAnimation());
		}
		
		StartCoroutine(DoTimerDeath());
	}

	IEnumerator DoMovement()
	{
		while(doMove)
		{
			// Forces are applied per tick, not per second. With yForce 1.5 and gravity −1, the
			// piece moves up 1.5, then 0.5, then down 0.5.
			realPos.x += xForce;
			realPos.y += yForce;
			transform.position = realPos;
			yForce += gravity;

			if(realPos.y < killLevel)
			{
				Destroy(gameObject);
			}

			// The tick length shrinks as Global_Vars.objectMoveModifier grows.
			yield return new WaitForSeconds(movementDelay / Global_Vars.objectMoveModifier);
		}
	}
	
	IEnumerator DoAnimation()
	{
		while(true)
		{
			int rand = Random.Range(0,fragSprite.Length);
			GetComponent<SpriteRenderer>().sprite = fragSprite[rand];
			// Each frame holds for a random time between 0 and randFrameAnimationRate.
			float gap = Random.Range(0,randFrameAnimationRate);
			yield return new WaitForSeconds(gap);
		}
	}
	
	IEnumerator DoTimerDeath()
	{
		// The lifetime counts Time.deltaTime, so unlike movement it ignores objectMoveModifier.
		float deathTime = Random.Range(1f,3f);
		float counter = 0;
		while(counter < deathTime)
		{
			counter += Time.deltaTime;
			yield return null;
		}
		Destroy(gameObject);
	}
}
