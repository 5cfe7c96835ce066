/*
 * Steps a separate target marker toward a flank object and makes this satellite follow it.
 * TriggerSattelite sets the flank, places the satellite at TheForce_OffScreen plus offSet and
 * starts DoTargetPositionMovement, which creates the marker and moves it with GetNewPosition every
 * movementDelay seconds. The satellite snaps to the marker each frame or lerps to it, depending on
 * ConquestProgress.smoothMode, and StopMovement and RestartMovement pause and resume the stepping.
 */
using UnityEngine;
using System.Collections;

public class Sattelite_movement_V2 : MonoBehaviour {
	public Vector3 offSet;
	public GameObject followObject;
	public float distanceToTarget;
	public int movementMultiplier = 8;
	public GameObject startPos;
	public float movementDelay = 0.05f;
	public GameObject satTargetPos;
	public bool allowMovement = true;
 	
//-------------------------------------------------------------
	
	public Vector3 GetTargetPosition(Vector3 obj, int offSet_Multiplier) {
	 	Vector3 target = obj;
	 	target = target + offSet*offSet_Multiplier;
	 	return target;
 	}

	//-------------------------------------------------------------

	public void TriggerSattelite(GameObject flankPosition){
		followObject = flankPosition;
		Vector3 startPos = GameObject.Find("TheForce_OffScreen").transform.position;
		startPos = startPos + offSet;
		transform.position = startPos;
		StartCoroutine(DoTargetPositionMovement());
	}

	virtual public IEnumerator DoTargetPositionMovement (){
		satTargetPos = new GameObject();
		satTargetPos.name = gameObject.name + "_TargetPosition";
		satTargetPos.transform.position = transform.position;
		satTargetPos.transform.parent = gameObject.transform.parent;;
		
		// Chunky mode starts one coroutine that snaps the satellite to the marker every frame,
		// even while movement is paused.
		if (ConquestProgress.smoothMode == false){
			StartCoroutine(EnemyFollowTarget_Chunky()); 
		}
		
		while(true){
			while (allowMovement==true){
				Vector3 oldTargPos = satTargetPos.transform.position;
				satTargetPos.transform.position = GetNewPosition(satTargetPos, 8f);
	
				// A glide starts only when the marker moved and lies more than 2 units away, so
				// smaller gaps wait for a later step.
				if (satTargetPos.transform.position != oldTargPos && ConquestProgress.smoothMode==true 
				                                                  && Vector3.Distance(transform.position, satTargetPos.transform.position)>2){
					StartCoroutine(EnemyFollowTarget_Smooth(transform.position, satTargetPos.transform.position, movementDelay));
				}
				yield return new WaitForSeconds(movementDelay);
			}
			while (allowMovement==false){
				yield return null;
			}		
		}
	}

	public IEnumerator EnemyFollowTarget_Chunky (){ 
		while(true){	
			transform.position = satTargetPos.transform.position;
			yield return null;
		}
	}
	
	public IEnumerator EnemyFollowTarget_Smooth(Vector3 source, Vector3 target, float overTime) {
		float startTime = Time.time;
		// Clearing allowMovement ends the glide early, yet the satellite still lands on the target
		// afterwards.
		while(allowMovement && Time.time < startTime + overTime) {
			transform.position = Vector3.Lerp(source, target, (Time.time - startTime)/overTime);
			yield return null;
		}
		transform.position = target;
	}
	
	//-------------------------------
	
	private Vector3 GetNewPosition(GameObject moveObj, float step){
		Vector3 scrTR = GameObject.Find("Screen_TR").transform.position;
		Vector3 scrBL = GameObject.Find("Screen_BL").transform.position;
		Vector3 targetPosition = followObject.transform.position;
		Vector3 startPosition = moveObj.transform.position;

		bool stopVer = false;
		bool stopHor = false;
		
		if (targetPosition.x > startPosition.x+movementMultiplier && CollisionClear(new Vector3(12,0,0))){
			startPosition.x = startPosition.x+movementMultiplier;
			stopVer=true;
		} 
		if (stopVer==false){
			if (targetPosition.x < startPosition.x-movementMultiplier && CollisionClear(new Vector3(-12,0,0))){
				startPosition.x = startPosition.x-movementMultiplier;
			}
		}				        
		if (targetPosition.y > startPosition.y+movementMultiplier && CollisionClear(new Vector3(0,12,0))){
			startPosition.y = startPosition.y+movementMultiplier;
			stopHor=true;
		}	
		if (stopHor==false){
			if (targetPosition.y < startPosition.y-movementMultiplier && CollisionClear(new Vector3(0,-12,0))){
				startPosition.y = startPosition.y-movementMultiplier;
			}
		}
		
		// When terrain or enemies block just ahead, the target is pushed one step left.
		if (PushBackByScroll()){
		   startPosition.x = startPosition.x-movementMultiplier;
		}
		
		//boundary checking
		if (startPosition.x>scrTR.x){
			startPosition.x = scrTR.x;
		}
		if (startPosition.x<scrBL.x){
			startPosition.x = scrBL.x;
		}

		if (startPosition.y>scrTR.y){
			startPosition.y = scrTR.y;
		}
		if (startPosition.y<scrBL.y){
			startPosition.y = scrBL.y;
		}
		
		// The marker moves at most step units toward the clamped target, while distanceToTarget
		// holds the marker's distance to the flank instead.
		Vector3 newPos = Vector3.MoveTowards(moveObj.transform.position, startPosition, step);	
		distanceToTarget = Vector3.Distance(moveObj.transform.position, targetPosition);
		return newPos;
	}
	
	bool CollisionClear(Vector3 colDir){
		Vector3 start = satTargetPos.transform.position;
		Vector3 to= start+colDir;
		
		Debug.DrawLine(start, to, Color.green);
		
		if (Physics2D.Linecast(start, to, 1 << LayerMask.NameToLayer("Landscape")) || 
			Physics2D.Linecast(start, to, 1 << LayerMask.NameToLayer("Enemies"))){
			return false;
		}
		else{
			return true;
		}
	}
	
	bool PushBackByScroll(){
		GameObject cameraMoveGroup = GameObject.Find("CameraMoveGroup");
		// Markers that CameraMover reports as off screen with these margins are never pushed back.
		if (cameraMoveGroup.GetComponent<CameraMover>().IsOffScreen(satTargetPos.gameObject, -64, 0, 0, 0)){
			return false;
		}
		Vector3 start = satTargetPos.transform.position;
		Vector3 to= start+new Vector3(8, 0, 0);
		
		Debug.DrawLine(start, to, Color.green);
		
		if (Physics2D.Linecast(start, to, 1 << LayerMask.NameToLayer("Landscape")) || 
			Physics2D.Linecast(start, to, 1 << LayerMask.NameToLayer("Enemies"))){
			return true;
		}
		else{
			return false;
		}
	}

	//-------------------------------

	public void StopMovement(){
		// Pinned to the satellite's position and parented to it, the marker stays put while
		// paused.
		allowMovement = false;
		satTargetPos.transform.position = transform.position;
		satTargetPos.transform.SetParent(this.transform);
	}
	
	public void RestartMovement(GameObject restartPosition){
		satTargetPos.transform.SetParent(GameObject.Find("CameraMoveGroup").transform);
		allowMovement = true;
	}
}
