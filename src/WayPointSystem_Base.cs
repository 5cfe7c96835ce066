/*
 * Shared base for waypoint paths. It links to the parent enemy, hides child marker sprites and
 * picks up speeds when triggered. Its pause and resume hooks do nothing here and are overridden by
 * subclasses.
 */
using UnityEngine;

public class WayPointSystem_Base : MonoBehaviour {

	public float scrollSpeed;

	public float enemySpeed;
	
	public GameObject enemyParent;

	public bool matchSpeedToScrollSpeed = true;
	
	
	
	public void Awake(){
		
		// Requires this object to have a parent, which is taken as the enemy to drive.
		enemyParent = transform.parent.gameObject;
		
	}	
	
	public void Start(){

		foreach(Transform child in transform){
			if(child.GetComponent<SpriteRenderer>() != null){
				child.GetComponent<SpriteRenderer>().enabled = false;
			}
		}
	}
	
	
	public virtual void TriggerPath(){

		if(matchSpeedToScrollSpeed){
			scrollSpeed = GameObject.Find("CameraMoveGroup").GetComponent<CameraMover>().scrollSpeed;
		}
		// The enemy's speed is truncated to a whole number.
		enemySpeed = (int)enemyParent.GetComponent<Spline_Enemy>().speed;
	}	

	public virtual void PauseImmediate(){}
	
	public virtual void ResumeImmediate(){}	
	
	
}
