/*
 * Widens a spread bullet in three equal stages over rangeTimer seconds. After each of the first
 * two thirds it swaps to the next sprite and raises the collider height, first to 16 and then to
 * 24. After the last third it is destroyed.
 */
using UnityEngine;
using System.Collections;

public class PlayerBullet_SonicSpread : BulletTest 
{
	public float rangeTimer = 1;
	
	public Sprite[] spreadSprite;
	
	public override void Start()
	{
		base.Start ();
		
		StartCoroutine (DoSpread());
	}
	
	private IEnumerator DoSpread()
	{
		yield return new WaitForSeconds (rangeTimer/3);
		
		GetComponent<SpriteRenderer>().sprite = spreadSprite[1];
		
		Vector2 col = GetComponent<BoxCollider2D>().size;
		col.y = 16;
		
		GetComponent<BoxCollider2D>().size = col;
		
		yield return new WaitForSeconds (rangeTimer/3);
		
		GetComponent<SpriteRenderer>().sprite = spreadSprite[2];
		
		col = GetComponent<BoxCollider2D>().size;
		col.y = 24;
		
		GetComponent<BoxCollider2D>().size = col;
		
		yield return new WaitForSeconds (rangeTimer/3);
		
		Destroy(gameObject);
		
		yield return null;
	}
}
