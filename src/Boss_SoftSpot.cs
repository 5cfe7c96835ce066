/*
 * A boss weak point that, on death, leaves behind a plain sprite object showing the damage sprite
 * with this object's transform, flips, sorting layer and order. It then bumps BossBuilder's
 * softSpotsDestroyed count, spawns an explosion and destroys itself. MakeDestructible clears
 * indestructible only after half a second.
 */
using UnityEngine;
using System.Collections;

public class Boss_SoftSpot : BasicEnemy {
	
	public Sprite damage;
	
	public override void DeathSequence()
	{
		// The state is set first, before anything else in this method runs.
		stateIndex = StIndx.Dying;
		//Change look
		GameObject damageOb = new GameObject();
		
		damageOb.transform.position = transform.position;
		damageOb.transform.rotation = transform.rotation;
		damageOb.transform.localScale = transform.localScale;
		
		damageOb.AddComponent<SpriteRenderer>();
		damageOb.GetComponent<SpriteRenderer>().sprite = damage;
		damageOb.GetComponent<SpriteRenderer>().flipX = GetComponent<SpriteRenderer>().flipX;
		damageOb.GetComponent<SpriteRenderer>().flipY = GetComponent<SpriteRenderer>().flipY;
		damageOb.GetComponent<SpriteRenderer>().sortingLayerName = GetComponent<SpriteRenderer>().sortingLayerName;
		damageOb.GetComponent<SpriteRenderer>().sortingOrder = GetComponent<SpriteRenderer>().sortingOrder;
		damageOb.transform.parent = transform.parent;
		
		// Checked first because not every soft spot has a box collider.
		if(GetComponent<BoxCollider2D>())
		{
			GetComponent<BoxCollider2D>().enabled = false;
		}
		
		GameObject.Find("BossBuilder").GetComponent<BossBuilder>().softSpotsDestroyed++;
		Instantiate(explosion, gameObject.transform.position, explosion.transform.rotation);
		// rp is destroyed only when set.
		if(rp != null)
		{
			Destroy(rp);
		}
		Destroy(this.gameObject);
		
	}
	
	public void MakeDestructible()
	{
		StartCoroutine(DoMakeDestructible());
	}
	
	public IEnumerator DoMakeDestructible()
	{
		yield return new WaitForSeconds(0.5f);
		indestructible = false;
		yield return null;
	}
	
}
