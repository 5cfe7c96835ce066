using UnityEngine;

public class Enemy_Base : MonoBehaviour {
	public bool isElectricArcTarget; //finds all of these in scene and sets them as a target for the 'electric' vector bullet
	public virtual void TriggerEnemy() {}
	public virtual void OnTriggerEnter2D(Collider2D col) {EnemyHit(col.gameObject);}
	/// <summary>
	/// Stay and Exit also call EnemyHit, so a hit is processed on every overlapping physics step as
	/// well as on exit.
	/// </summary>
	public virtual void OnTriggerStay2D(Collider2D col) {EnemyHit(col.gameObject);}
	public virtual void OnTriggerExit2D(Collider2D col) {EnemyHit(col.gameObject);}
	public virtual void EnemyHit(GameObject bullet) {}
	/// <summary>
	/// Every death increments the kill counter on the PROGRESS_PERMANENT object, which must exist.
	/// </summary>
	public virtual void DeathSequence() {GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().med13_killXFoes++;}
}
