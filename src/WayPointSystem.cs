/*
 * Moves an enemy along a loop of waypoint transforms using iTween, tweening realPos and telling
 * the parent Spline_Enemy which of eight direction frames to show. Each waypoint's scale carries
 * data: z above 0 fires the parent's weapon, and x above 1 pauses there for that many seconds. The
 * parent's attack state gates movement: MoveToNextWaypoint parks in Stopped, and Update resumes
 * once the attack ends. PauseImmediate and ResumeImmediate stop the tween and restart it from the
 * current position.
 */
using UnityEngine;
using System.Collections;

public class WayPointSystem : WayPointSystem_Base {
	
	public enum StIndx : int {MovingToNextWaypoint, PausedAtWaypoint, Stopped};

	public Transform[] waypoints;
	/// <summary>
	/// Index of the waypoint currently being moved to.
	/// </summary>
	int waypointIndex=0;

	public GameObject realPos;

	public int loopBackTo;
	public bool jumpBackToLoopStart;

	float variableSpeed;

	public int directionFrame = 0;

	public Vector3 offSet;
	public StIndx stateIndex;

	Vector3 currentTarget;

	/// <summary>
	/// Set when a move was refused during an attack, so Update retries the same target instead of
	/// advancing.
	/// </summary>
	bool haltedBeforeMove;


	void Update () {
		// Any Stopped state is picked up the frame the parent is no longer attacking.
		if(stateIndex == StIndx.Stopped && enemyParent.GetComponent<Spline_Enemy>().stateIndex != Spline_Enemy.StIndx.PerformingAttack){

			if(haltedBeforeMove){
				haltedBeforeMove = false;
				MoveToNextWaypoint();
			}else{
				HeadToNextWaypoint();
			}
		}
	}
	
	public override void TriggerPath(){		
		base.TriggerPath();

		// Unparenting keeps the parent enemy's movement from dragging the waypoints along.
		gameObject.transform.parent = null;

		MoveToNextWaypoint();
	}


	void WaypointReached(){

		Transform targetwp = waypoints[waypointIndex];

		if(targetwp.transform.localScale.z > 0 && enemyParent != null){
			enemyParent.GetComponent<Spline_Enemy>().SplineNodeFireWeapon(targetwp.transform.localScale.z);
		}

		// The pause length is divided by Global_Vars.objectMoveModifier when it runs.
		if(targetwp.transform.localScale.x > 1){
			StartCoroutine("PauseAtCurrentWaypoint", targetwp.transform.localScale.x);

		}else{			
			HeadToNextWaypoint();
		}

	}
	
	IEnumerator PauseAtCurrentWaypoint(float time){
				
		stateIndex = StIndx.PausedAtWaypoint;

		// Frame 8 sits outside the 0–7 movement frames and is used while paused.
		directionFrame = 8;
		enemyParent.GetComponent<Spline_Enemy>().directionFrame = directionFrame;

		yield return new WaitForSeconds(time / Global_Vars.objectMoveModifier);			
		
		// Skips advancing if StopPause or PauseImmediate changed the state during the wait.
		if(stateIndex == StIndx.PausedAtWaypoint){
			HeadToNextWaypoint();
		}
		
	}

	public void StopPause(){
		
		stateIndex = StIndx.Stopped;
		StopCoroutine("PauseAtCurrentWaypoint");
		
	}
	

	
	void HeadToNextWaypoint(){
		
		Vector3 wp1pos = waypoints[waypointIndex].transform.position;

		waypointIndex++;
		if(waypointIndex == waypoints.Length){
			// Past the last waypoint, the path wraps to loopBackTo rather than to 0.
			waypointIndex = loopBackTo;
		}

		Vector3 wp2pos = waypoints[waypointIndex].transform.position;


	currentTarget = wp2pos;

		float distance = Vector3.Distance(wp1pos, wp2pos);

		// Converts the heading to degrees, offset so each 45° sector maps to one frame. Moving up
		// gives -90 + 112.5 = 22.5, which is frame 0. Moving right gives 112.5, which is frame 2.
		float rotation = Mathf.Atan2(wp2pos.y - wp1pos.y, wp2pos.x - wp1pos.x) * -180.0f / 3.1415927f;
		rotation +=112.5f;

		rotation = rotation % 360.0f;
		if (rotation < 0)
		{
			rotation = rotation + 360.0f;
		}

		directionFrame = (int)rotation / 45;

		if(enemyParent != null){
			enemyParent.GetComponent<Spline_Enemy>().directionFrame = directionFrame;
			}

		// Tween time grows with distance. For example, 64 units at scrollSpeed 16 and enemySpeed 1
		// takes 64 / 16 / 2 = 2 s.
		variableSpeed = distance / scrollSpeed;
		variableSpeed /= enemySpeed + 1;

		MoveToNextWaypoint();
		
	}
	
	void MoveToNextWaypoint(){


		if(enemyParent != null){
			
			
			if(enemyParent.GetComponent<Spline_Enemy>().stateIndex != Spline_Enemy.StIndx.PerformingAttack){
				stateIndex = StIndx.MovingToNextWaypoint;
				
				// When the tween finishes, iTween calls WaypointReached on this object.
				iTween.MoveTo(realPos, iTween.Hash("position", waypoints[waypointIndex].transform.position + offSet, "easeType", "linear", "time", variableSpeed, "oncomplete", "WaypointReached", "onCompleteTarget", gameObject));
				}else{
				stateIndex = StIndx.Stopped;
				haltedBeforeMove = true;
				
				}
				}else{
					
					stateIndex = StIndx.MovingToNextWaypoint;
				}
				}

	public override void PauseImmediate(){
		
		stateIndex = StIndx.Stopped;
		iTween.Stop(realPos);
	}
	
	public override void ResumeImmediate(){
		
		// offSet is removed so distance and heading are measured in waypoint space, matching
		// currentTarget.
		Vector3 pos = realPos.transform.position - offSet;
		float dist = Vector3.Distance(pos, currentTarget);
		float rotation = Mathf.Atan2(currentTarget.y - pos.y, currentTarget.x - pos.x) * -180.0f / 3.1415927f;
		rotation +=112.5f;
		
		rotation = rotation % 360.0f;
		if (rotation < 0)
		{
			rotation = rotation + 360.0f;
		}
		
		directionFrame = (int)rotation / 45;
		
		
		enemyParent.GetComponent<Spline_Enemy>().directionFrame = directionFrame;
		
		
		variableSpeed = dist / scrollSpeed;
		variableSpeed /= enemySpeed + 1;

		MoveToNextWaypoint();
	}
	
}
