/*
 * With the Plus upgrade, the secondary action spawns a fire blast and two secondary missiles, then
 * removes the missile without an explosion.
 */
using UnityEngine;

public class P_Missile_Yellow : P_Missile_Base 
{

	public GameObject secMiss_A;
	public GameObject secMiss_B;

	public override void DoSecondaryAction ()
	{
		base.DoSecondaryAction ();

		if( GameObject.Find("Ship").GetComponent<PlayerShip>().gotMissile_Plus )
		{
			Instantiate( fireBlast,  transform.position, fireBlast.transform.rotation );
			Instantiate( secMiss_A,  transform.position, secMiss_A.transform.rotation );
			Instantiate( secMiss_B,  transform.position, secMiss_B.transform.rotation );
			DiscreteDestroy();
		}

	}



}
