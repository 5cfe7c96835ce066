/*
 * Moves a bullet in a straight line, either toward the ship at Start or along a set direction. It
 * keeps a float position and snaps the transform to whole units each step. Awake may remove it at
 * once, if it spawns off screen or through a random cull that is stronger at lower difficulty.
 * Update culls it once it has entered the camera area and then left it, and trigger contacts
 * destroy it, with an optional landscape grace period.
 */
using UnityEngine;
using System.Collections;

public class VectorBullet : MonoBehaviour {
    public enum StIndx { OffScreenAtStart, EnteredPlayArea, OffScreen }

    public float movementDelay = 0.05f;
	public float speedMultiplier = 1f;
    public bool scaleSpeedForDifficulty = false;
    public bool freezeBullet = false; //Utility/Testing

    public bool targetShip = true;
	public Vector3 bulletDirection;
	Vector2 bulletVector;

	public Vector3 realPos;
    public float lim_L = 0;
    public float lim_R = 0;
    public float lim_T = 0;
    public float lim_B = 0;

    public StIndx stateIndex;
    GameObject camMover;

    public virtual void Awake () {
        camMover = GameObject.Find("CameraMoveGroup");
        if (!allowOffScreenStart && camMover.GetComponent<CameraMover>().IsOffScreen(gameObject, lim_L, lim_R, lim_T, lim_B) && !Global_Vars.testBullets) {
            Destroy(gameObject);
        }
        stateIndex = StIndx.OffScreenAtStart;

        int difficulty = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
        // Random.Range(0, 4) yields 0 to 3, so difficulty 0 removes 3 bullets in 4, difficulty 1
        // removes 2 in 4, difficulty 2 removes 1 in 4, and difficulty 3 removes none; above 3,
        // this block is skipped.
        if (difficulty <= 3) {
            int spawnPriChance = 0;
            if (difficulty == 0) {
                spawnPriChance = 3;
            } else if (difficulty == 1) {
                spawnPriChance = 2;
            } else if (difficulty == 2) {
                spawnPriChance = 1;
            }

            int chance = UnityEngine.Random.Range(0, 4);
            if (chance < spawnPriChance) {
                Destroy(gameObject);
            }
        }
        if (scaleSpeedForDifficulty) {
            // Example: a speedMultiplier of 1 at difficulty 2 becomes 1.2.
            speedMultiplier = speedMultiplier + (((float)difficulty) * 0.1f);
        }
    }


	// Use this for initialization
	public virtual void Start () {
        if (targetShip) {
		    GameObject ship = GameObject.Find("Ship");
            if (ship != null) {
                Vector3 distance = ship.transform.position-transform.position;
                float magnitude = distance.magnitude;
                // A unit vector toward where the ship is now; the bullet does not steer after
                // this.
                bulletDirection = distance/magnitude;
                realPos = transform.position;
                StartCoroutine(Movement());
            } else {
                Destroy(gameObject);
            }
            
        } else {
            // Without targeting, bulletDirection is used as set, so its length scales the speed.
            realPos = transform.position;
            StartCoroutine(Movement());
        }
        if (startInLandscape > 0) {
            ignoreLandscape = true;
            StartCoroutine(DoLandscapeImmunity());
        }
	}

    void Update () {
        float camX = camMover.transform.position.x;
        float camY = camMover.transform.position.y;
        // The play area is 256 by 192 units, centred on the camera group.
        float limX_L = camX - 128;
        float limX_R = camX + 128;
        float limY_T = camY + 96;
        float limY_B = camY - 96;

        Vector3 bulletPos = transform.position;
        if (stateIndex == StIndx.OffScreenAtStart && bulletPos.x < limX_R && bulletPos.x > limX_L && bulletPos.y < limY_T && bulletPos.y > limY_B) {
            stateIndex = StIndx.EnteredPlayArea;
        } 
        
        // Culling starts only after the bullet has entered, so bullets spawned outside can fly in
        // first.
        if (stateIndex == StIndx.EnteredPlayArea && camMover.GetComponent<CameraMover>().IsOffScreen(gameObject, -64, 64, 64, -64) && !Global_Vars.testBullets) {
            Destroy(gameObject);
        }
    }

	public virtual IEnumerator Movement(){
        // Setting freezeBullet ends this loop, and clearing it later does not restart movement.
        while (!freezeBullet) {
            // The step uses the current frame's deltaTime, not the length of the wait below.
            realPos += bulletDirection * speedMultiplier * (Time.deltaTime * ConquestProgress.timeDeltaTimeMultiplier);
		    Vector3 tPos;
		    // The int casts truncate toward zero while realPos keeps the fraction; for example,
		    // 12.7 shows at 12 but movement continues from 12.7.
		    tPos.x = (int)realPos.x;
		    tPos.y = (int)realPos.y;
		    tPos.z = 0;
		    transform.position = tPos;
    	
		    yield return new WaitForSeconds(movementDelay/Global_Vars.objectMoveModifier); 
        }
	}
	
    public bool allowOffScreenStart = false;

    public float startInLandscape = 0;
    public System.Collections.IEnumerator DoLandscapeImmunity () {
        yield return new WaitForSeconds(startInLandscape);
        ignoreLandscape = false; 
        yield return null;
    }
    
    public bool ignoreLandscape = false;
	public virtual void OnTriggerEnter2D(Collider2D col){
        // Any non-Landscape collider destroys the bullet; Landscape does so only after the
        // startInLandscape grace period ends.
        if (col.gameObject.layer != LayerMask.NameToLayer("Landscape")) {
            Destroy(gameObject);
        } else {
            if (col.gameObject.layer == LayerMask.NameToLayer("Landscape") && !ignoreLandscape) {
                Destroy(gameObject);
            }
        }
	}
}
