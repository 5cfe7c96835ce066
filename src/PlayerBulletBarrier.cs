using UnityEngine;

public class PlayerBulletBarrier : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{	
	}

	//if a bullet enters the trigger then call EnemyHit
	void OnTriggerEnter2D(Collider2D col)
	{
		EnemyHit (col.gameObject);
	}

	void EnemyHit(GameObject bullet)
	{
		//is this a player bullet? if yes, destroy it
		if(bullet.CompareTag ("PlayerBullet") && bullet.layer == LayerMask.NameToLayer("PlayerBullets")) 
		{
			Destroy (bullet);
		}
	}
}
