/*
 * Moves the parent object along a chain of waypoint transforms. iTween drives the realPos object
 * from waypoint to waypoint, and DoMovement copies its position to the parent, snapped to a grid
 * plus a half-tile offset. Each arrival either continues or first pauses at a tagged waypoint.
 * After the last waypoint, the index returns to loopBackTo.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class WP_System_Base : MonoBehaviour {
    public enum StIndx {MovingToNextWaypoint, PausedAtWaypoint, Stopped}

    public Transform[] waypoints;
    public GameObject realPos;
    GameObject moveObject;
    public int loopBackTo;
    int waypointIndex = 0;
    float scrollSpeed;
    float variableSpeed;
    public int directionFrame = 0;
    public int movementMultiplier; //For tiles that use ints.
    public float baseSpeed = 1.0f;

    private float movementDelay = 0.05f;
    public bool moveWithScroll = true;


    Vector3 offSet;
    public StIndx stateIndex;

	// Use this for initialization
	void Awake () {
        moveObject = transform.parent.gameObject;
        if (ConquestProgress.smoothMode) {
            // smoothMode samples the position eight times as often: 0.05 becomes 0.00625 seconds.
            movementDelay /= 8;
        }

        offSet = new Vector3(0, 0, 0);
        float boundsX = GetComponentInParent<SpriteRenderer>().bounds.max.x - GetComponentInParent<SpriteRenderer>().bounds.min.x;
        float boundsY = GetComponentInParent<SpriteRenderer>().bounds.max.y - GetComponentInParent<SpriteRenderer>().bounds.min.y;
        // An odd number of 8-unit tiles adds a half-tile offset: a width of 24 gives 1.5, so x
        // gets 4, while a width of 32 gives 2, so there is no offset.
        if ((int) ((boundsX / 8) / 2) == ((boundsX / 8) / 2)) {
            //EVEN!
        } else {
            //ODD!
            offSet.x += 4.0f;
        }
        if ((int) ((boundsY / 8) / 2) == ((boundsY / 8) / 2)) {
            //EVEN!
        } else {
            //ODD!
            offSet.y += 4.0f;
        }
    }

    void Start () {
		scrollSpeed = GameObject.Find("CameraMoveGroup").GetComponent<CameraMover>().scrollSpeed;
        TriggerPath();
    }

    public void TriggerPath () {
        if (moveWithScroll) {
            transform.parent = null;
            moveObject.transform.parent = null;
        } else {
            transform.parent = GameObject.Find("CameraMoveGroup").transform;
            moveObject.transform.parent = GameObject.Find("CameraMoveGroup").transform;
        }

        // On this first call, variableSpeed is still its default of zero.
        MoveToNextWaypoint();
        StartCoroutine(DoMovement());
    }

	void WaypointReached () {
        Transform waypoint = waypoints[waypointIndex];
        if (waypoint.CompareTag("WayPoint_Pause")) {
            // Started by name so that StopPause can stop it; the waypoint's x scale holds the
            // pause length in seconds.
            StartCoroutine("PauseAtCurrentWaypoint", waypoint.transform.localScale.x);
        } else {
            HeadToNextWaypoint();
        }
	}

    IEnumerator PauseAtCurrentWaypoint (float time) {
        stateIndex = StIndx.PausedAtWaypoint;
        yield return new WaitForSeconds(time/Global_Vars.objectMoveModifier);
        HeadToNextWaypoint();
    } 
    //Can be called by game objects (such as stars) to stop themselves at waypoints.
    public void StopPause () {
        stateIndex = StIndx.Stopped;
        StopCoroutine("PauseAtCurrentWaypoint");
    }

	void HeadToNextWaypoint () {
        Vector3 startPos = waypoints[waypointIndex].transform.position;
		waypointIndex++;
		if (waypointIndex == waypoints.Length) {
			waypointIndex = loopBackTo;
		}

        Vector3 endPos = waypoints[waypointIndex].transform.position;
		float distanceBetweenWP = Vector3.Distance(startPos, endPos);
        float ang = Mathf.Atan2(endPos.y - startPos.y, endPos.x - startPos.x) * (-180) / Mathf.PI;
        // The negated angle is shifted by 112.5 and wrapped into 0 to 360. Moving up gives 22.5
        // and frame 0, right gives 112.5 and frame 2, down gives 202.5 and frame 4, and left gives
        // 292.5 and frame 6.
        ang = (ang + 112.5f) % 360.0f;
        if (ang < 0) ang += 360;
        directionFrame = (int)ang / 45;
		// Tween time in seconds: for example, 96 units at a scrollSpeed of 8 with baseSpeed 1
		// gives 12 / 3 = 4, and a higher baseSpeed shortens it.
		variableSpeed = distanceBetweenWP / scrollSpeed;
        variableSpeed /= ((baseSpeed + 1) * 1.5f);
        MoveToNextWaypoint();
		
	}

	void MoveToNextWaypoint () {
        iTween.MoveTo(realPos, iTween.Hash("position", waypoints[waypointIndex], "easeType", "linear", "time", variableSpeed, "oncomplete", "WaypointReached", "onCompleteTarget", gameObject));
        stateIndex = StIndx.MovingToNextWaypoint;
	}

    public virtual IEnumerator DoMovement () {
        while (true) {
            Vector3 rp = realPos.transform.position;
            // The cast comes before the integer division, so 37.6 with a multiplier of 8 gives 32,
            // or 36 after a 4 offset; movementMultiplier must not be zero.
            rp.x = ((int) rp.x / movementMultiplier) * movementMultiplier;
            rp.y = ((int) rp.y / movementMultiplier) * movementMultiplier;
            rp += offSet;
            moveObject.transform.position = rp;
            
            yield return new WaitForSeconds(movementDelay);
        }
    }
}
