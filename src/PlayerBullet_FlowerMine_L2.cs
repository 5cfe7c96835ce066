/*
 * A bullet that flies until a random delay ends or it hits landscape, then sets freezeBullet,
 * reparents to the camera group and snaps to the 8-unit grid. It then takes a random colour and
 * plays three sprout frames before being destroyed. Touching anything other than landscape before
 * sprouting destroys it, and once sprouting has begun, collisions are ignored.
 */
using UnityEngine;
using System.Collections;

public class PlayerBullet_FlowerMine_L2 : BulletTest 
{
	public Sprite[] sproutFrames;
	public Color[] flowerColor;
	
	public float sproutTimerMin = 0.25f;
	public float sproutTimerMax = 0.75f;
	
	private bool sprouting;
	
	public override void Start()
	{
		base.Start();
		
		StartCoroutine(DoSprout());
	}
	
	public virtual IEnumerator DoSprout()
	{	
		float rand = Random.Range(sproutTimerMin, sproutTimerMax);
		
		yield return new WaitForSeconds (rand);
		
		StartCoroutine(Sprout ());
		
		yield return null;
	}
	
	public IEnumerator Sprout()
	{
		sprouting = true;
		
		float rand = Random.Range(sproutTimerMin, sproutTimerMax);
		freezeBullet = true;
		
		transform.parent = GameObject.Find ("CameraMoveGroup").transform;
		
		// Snapped in the camera group's local space because the bullet was reparented just above.
		// Truncation turns 13 into 8.
		Vector3 pos = transform.localPosition;
		
		pos.x = (int)(pos.x / 8)*8;
		pos.y = (int)(pos.y / 8)*8;
		
		transform.localPosition = pos;
		
		int rand2 = Random.Range(0, flowerColor.Length);

		GetComponent<SpriteRenderer>().color = flowerColor[rand2];
		GetComponent<SpriteRenderer>().sprite = sproutFrames [0];
		
		yield return new WaitForSeconds (rand/3);
		
		GetComponent<SpriteRenderer>().sprite = sproutFrames [1];
		
		yield return new WaitForSeconds (rand/3);
		
		GetComponent<SpriteRenderer>().sprite = sproutFrames [2];
		
		// The three frames show for rand/3, rand/3 and then 3 times rand, so a rand of 0.6 gives
		// 0.2, 0.2 and 1.8 seconds.
		yield return new WaitForSeconds (rand*3);
		
		Destroy(gameObject);

		yield return null;
	}

	public override void OnTriggerEnter2D(Collider2D col)
	{
		if (!sprouting)
		{
			if (col.gameObject.layer == LayerMask.NameToLayer("Landscape"))
			{
				Vector3 testPos = transform.position;
				
				// Moves the bullet back 8 units per unit of vertical travel direction, so a y of
				// -1 lifts it 8 units off the surface it hit.
				testPos.y -= (movementDirection.y * 8);
				
				transform.position = testPos;
				
				StartCoroutine (Sprout());
			}
			else
			{	
				Destroy(gameObject);
			}
		}
	}
}
