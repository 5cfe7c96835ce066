/*
 * Runs a companion drone through four states. TriggerSattelite places it at the off-screen marker
 * and starts Movement, which steps it toward a target object and draws it snapped to an 8-unit
 * grid. Touching the player docks it; after that, Update keeps realPos on the target and Movement
 * leaves the transform alone. Thrusting turns into Free once the drone is within 8 units of the
 * target.
 */
using UnityEngine;
using System.Collections;

public class TheForce : MonoBehaviour
{
    public enum StIndx { NotGot, Docked, Thrusting, Free };

    public bool triggered = true;
    /// <summary>
    /// realPos is the unsnapped position; keeping the fractions here lets small steps build up
    /// between grid-snapped draws.
    /// </summary>
    Vector3 realPos;
    Vector3 offset;
    public int movementMultiplier = 8;
    public float movementDelay = 0.05f, thrustingMovementDelay = 0.5f, standardMovementDelay = 0.5f;
    GameObject playerShip;
    public GameObject targetPosition;

    public GameObject standardBullet;
    public GameObject marker;

    public StIndx stateIndex;

    public bool wideProbe = true;
    float probeWidth, probeHeight;
    float widthCol;

    // Use this for initialization
    void Start()
    {
        playerShip = GameObject.Find("Ship");
        marker = GameObject.Find("ProbeMarker");
        targetPosition = GameObject.Find("TheForce_OffScreen");
        stateIndex = StIndx.NotGot;

        probeWidth = GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        probeHeight = GetComponent<SpriteRenderer>().sprite.bounds.size.y;
        offset = new Vector3(0, 0, 0);
        // Centres the probe on an 8-wide slot, so a 24-wide sprite gives 8. offset.y becomes -4
        // only when the height is a whole multiple of 16: yes for 32, no for 24.
        offset.x = (probeWidth - 8) / 2;
        if (probeHeight / 16 == (int)(probeHeight / 16))
        {
            offset.y = -4;
        }
        widthCol = (probeWidth / 2) + 8;
    }

    public void TriggerSattelite(GameObject flankPosition)
    {
        targetPosition = flankPosition;
        GameObject tForce_OffScreen = GameObject.Find("TheForce_OffScreen");
        Vector3 hPos = tForce_OffScreen.transform.localPosition;
        transform.localPosition = hPos;
        GetComponent<SpriteRenderer>().enabled = true;
        GetComponent<BoxCollider2D>().enabled = true;
        realPos = transform.localPosition;
        StartCoroutine(Movement());
    }

    // Update is called once per frame
    void Update()
    {
        float dist = Vector3.Distance(transform.position, targetPosition.transform.position);
        // This distance uses world positions, while GetTargetPosition works with local positions.
        if ((stateIndex == StIndx.Thrusting) && (dist < 8))
        {
            stateIndex = StIndx.Free;
        }

        if (stateIndex == StIndx.Docked)
        {
            // Tracking the target while docked means movement resumes from the docked spot when
            // the state changes.
            realPos = GetTargetPosition(targetPosition, 1);
        }

        if (stateIndex != StIndx.NotGot)
        {
            if (!gameObject.GetComponent<BoxCollider2D>().enabled)
            {
                gameObject.GetComponent<BoxCollider2D>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Adds the object's local position, its parent's local position and the scaled offset; obj
    /// must have a parent. Example: target (16,0), parent (100,50) and offset (8,-4) give (124,46).
    /// </summary>
    public Vector3 GetTargetPosition(GameObject obj, int Offset_Multiplier)
    {
        Vector3 targPos = obj.transform.localPosition;
        Vector3 parentPos = obj.transform.parent.transform.localPosition;
        targPos += parentPos;
        targPos += (offset * Offset_Multiplier);
        return targPos;
    }

    IEnumerator Movement()
    {
        while (triggered)
        {
            if (stateIndex != StIndx.Docked)
            {
                if (stateIndex == StIndx.Thrusting)
                {
                    // The delay is chosen again on each tick, so a state change takes effect on
                    // the next step.
                    movementDelay = thrustingMovementDelay;
                }
                else
                {
                    movementDelay = standardMovementDelay;
                }
                Vector3 targetPos = GetTargetPosition(targetPosition, 1);
                realPos = Vector3.MoveTowards(realPos, targetPos, movementMultiplier);
                Vector3 tPos;
                // Truncation is toward zero, so realPos (13,-5) is drawn at (8,0).
                tPos.x = (int)(realPos.x / 8) * 8;
                tPos.y = (int)(realPos.y / 8) * 8;
                tPos.z = 0;
                transform.localPosition = tPos;
            }
            // While docked the loop only waits; it ends once triggered is false.
            yield return new WaitForSeconds(movementDelay);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            // Contact while Thrusting leaves the state unchanged; in any other state the drone
            // docks and tells the player ship.
            if (stateIndex != StIndx.Thrusting)
            {
                playerShip.GetComponent<PlayerShip>().DockTheForce();
                stateIndex = StIndx.Docked;
            }
        }
    }

    public virtual void FireWeapon_Docked(int dockedDirection)
    {
        if (dockedDirection == 1)
        {
            Instantiate(standardBullet, transform.position, standardBullet.transform.rotation);
        }
        else
        {
            // Any direction other than 1 fires left: the movement is reversed and the x scale is
            // set to -1, which also forces its size to 1.
            GameObject bul = Instantiate(standardBullet, transform.position, standardBullet.transform.rotation) as GameObject;
            bul.GetComponent<BulletTest>().movementDirection = new Vector2(-1, 0);
            Vector3 newScale=bul.transform.localScale;
            newScale.x = -1;
            bul.transform.localScale = newScale;
        }
    }



    public virtual void FireWeapon_Detached()
    {
    }

    bool CollisionClear(Vector3 colDir)
    {
        Vector3 start = transform.position;
        Vector3 end = start + colDir;
        marker.transform.position = end;
        Debug.DrawLine(start, end, Color.green);
        if (Physics2D.Linecast(start, end, (1 << LayerMask.NameToLayer("Landscape"))) || Physics2D.Linecast(start, end, (1 << LayerMask.NameToLayer("Enemies"))))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    bool PushBackByScroll()
    {
        Vector3 start = transform.position;
        Vector3 end = start + new Vector3(widthCol, 0, 0);
        Debug.DrawLine(start, end, Color.green);
        if (Physics2D.Linecast(start, end, (1 << LayerMask.NameToLayer("Landscape"))) || Physics2D.Linecast(start, end, (1 << LayerMask.NameToLayer("Enemies"))))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
