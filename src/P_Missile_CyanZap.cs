/*
 * Draws an arc from itself to the given enemy, clears it after a random 0.05–0.1 seconds, and
 * destroys itself; with no enemy it only clears the arc and is destroyed.
 */
using UnityEngine;
using System.Collections;

public class P_Missile_CyanZap : PlayerBullet_ElectricArc 
{


	public override IEnumerator DoElectricArc(GameObject enemyPos)
	{
		if(enemyPos != null)
		{
			DrawElectricConnection( this.transform.position, enemyPos.transform.position );
			yield return new WaitForSeconds( Random.Range( 0.05f, 0.1f ) );
			ClearElectricConnection();		
		}
		else
		{
			ClearElectricConnection();
			Destroy( this.gameObject );
		}
		Destroy( this.gameObject );

	}


}
