/*
 * Dies on any reported hit; with the Plus upgrade, a hit on anything other than landscape also
 * leaves a charge object at the impact point.
 */
using UnityEngine;

public class P_Missile_Cyan : P_Missile_Base 
{
	public GameObject lec_Charge;

	public override void EnemyHit(GameObject bullet)
	{
		if( bullet.layer == LayerMask.NameToLayer("Landscape") )
		{
			DeathSequence();
		}
		else
		{
			if( GameObject.Find("Ship").GetComponent<PlayerShip>().gotMissile_Plus )
			{
				Instantiate(lec_Charge, this.transform.position, lec_Charge.transform.rotation);
			}
			DeathSequence();
		}
	}

}
