/*
 * With the Plus upgrade, the secondary action starts dropping a flower mine at the missile's
 * position every 0.4–0.8 seconds, the first after one such delay, until the missile is destroyed.
 */
using UnityEngine;
using System.Collections;

public class P_Missile_Green : P_Missile_Base 
{
	public GameObject flowerMine;

	public override void DoSecondaryAction ()
	{
		base.DoSecondaryAction ();

		if( GameObject.Find("Ship").GetComponent<PlayerShip>().gotMissile_Plus )
		{
			StartCoroutine( LayMines() );
		}
	}

	public IEnumerator LayMines()
	{
		yield return new WaitForSeconds( Random.Range(0.4f, 0.8f) );

		while( true )
		{
			Instantiate( flowerMine, this.transform.position, flowerMine.transform.rotation );


			yield return new WaitForSeconds( Random.Range(0.4f, 0.8f) );
		}
	}

}
