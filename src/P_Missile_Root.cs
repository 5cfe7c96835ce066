/*
 * Shared hit and removal logic for player missiles. Trigger contacts go to EnemyHit, except
 * WaterZone ones, which swap in the water material once while justSpawned is set. DeathSequence
 * leaves an explosion and DiscreteDestroy does not; both also remove the smooth-mode reference
 * object rp.
 */
using UnityEngine;

public class P_Missile_Root : MonoBehaviour 
{
	public bool justSpawned = true;

	public GameObject explosion;


	public GameObject rp;

	public virtual void OnTriggerEnter2D( Collider2D col )
	{
		if( col.gameObject.layer != LayerMask.NameToLayer("WaterZone") )
		{
			EnemyHit( col.gameObject );
		}
		else if( justSpawned && col.gameObject.layer == LayerMask.NameToLayer("WaterZone") )
		{
			justSpawned = false;

			SpriteRenderer [] SRs = GetComponentsInChildren<SpriteRenderer>();

			foreach( SpriteRenderer SR in SRs )
			{
				// Only fully opaque renderers (alpha exactly 1) get the water material, and each
				// copies its colour into the material's _Color.
				if( SR.color.a == 1 )
				{
					SR.material = col.gameObject.GetComponent<InWaterCheck>().waterMaterial;
					SR.material.SetColor("_Color", SR.color);
				}
			}

		}
	}

	public virtual void EnemyHit(GameObject bullet)
	{
		if( bullet.layer == LayerMask.NameToLayer("Landscape") )
		{
			DeathSequence();
		}
	}

	public virtual void DeathSequence()
	{
		if( explosion != null )
		{
			Instantiate(explosion, this.gameObject.transform.position, explosion.transform.rotation);
		}
		if( this.rp != null )
		{
			Destroy( this.rp );
		}
		Destroy(this.gameObject );
	}

	public virtual void DiscreteDestroy()
	{
		if( this.rp != null )
		{
			Destroy( this.rp );
		}
		Destroy(this.gameObject );
	}

}
