/*
 * Passes player bullet damage from this hit zone to the parent BasicEnemy.
 */
using UnityEngine;

public class WeakPoint : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D col){
		
		// Enter, stay and exit all deal damage, so a bullet overlapping for several physics steps
		// hits repeatedly.
		EnemyHit(col.gameObject);

	}	
	
	void OnTriggerStay2D(Collider2D col){
		
		EnemyHit(col.gameObject);
		

	}	
	
	void OnTriggerExit2D(Collider2D col){
		
		EnemyHit(col.gameObject);


	}	

	void EnemyHit(GameObject bullet){


		// Only objects tagged PlayerBullet deal damage, and they must carry a PlayerBulletDamage
		// component.
		if(bullet.CompareTag("PlayerBullet")){

			int damageValue = bullet.GetComponent<PlayerBulletDamage>().damageValue;

			GameObject parent = transform.parent.gameObject;
			
			parent.GetComponent<BasicEnemy>().ReduceHealth(damageValue);
		
		}
	}

}
