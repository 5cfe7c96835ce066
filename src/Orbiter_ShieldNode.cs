/*
 * A shield node stays hidden until triggered, then follows an anchor object (realPos), shows the
 * directional sprite nearest to the anchor's rotation plus angleGap, fires on a timer if enabled,
 * and loses health to player bullets. Start sets health and firing gaps from the difficulty value
 * on the PROGRESS_PERMANENT object; OrbitingObject assigns realPos, simpleID, angleGap and
 * orbiterParent right after spawning the node, and later calls TriggerEnemy to start the movement
 * and firing coroutines. On death the node tells the parent's OrbitingObject before exploding.
 * storedFrame is shared between DoMovement and FlashFrame so that the sprite shown after a hit
 * flash is the current direction.
 */
using UnityEngine;
using System.Collections;


public class Orbiter_ShieldNode : MonoBehaviour
{
    public GameObject realPos;
    public Sprite flashFrame;
    public GameObject explosion;
    public GameObject orbiterParent;
    /// <summary>
    /// The directional sprite to restore when the hit flash ends; DoMovement keeps it current even
    /// while flashFrame is on screen.
    /// </summary>
    private Sprite storedFrame;
    public int simpleID;
    public Sprite[] directionalSprites;
    /// <summary>
    /// Degrees added to the anchor's z rotation before a sprite is picked; OrbitingObject sets it
    /// to 45 times the node's slot index.
    /// </summary>
    public int angleGap;
    public GameObject[] gunPos;
    public GameObject[] bulletType;
    /// <summary>
    /// Seconds between volleys, or the upper bound of a random gap; 0 means TriggerEnemy never
    /// starts EnemyFiring.
    /// </summary>
    private float fireFrequency;
    /// <summary>
    /// Lower bound of the random gap between volleys; 0 turns randomisation off and fireFrequency
    /// is used as a fixed gap.
    /// </summary>
    private float randomFireFrequencyMin;
    private bool triggered = false;
    private int health = 10;


    void Start()
    {
        // The node starts invisible; TriggerEnemy turns the renderer and collider on.
        GetComponent<SpriteRenderer>().enabled = false;
        storedFrame = GetComponent<SpriteRenderer>().sprite;
        // The difficulty value selects health and firing; for example, 4 gives 16 health and a
        // random 1 to 4 second gap between volleys.
        int difficultyModifier = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
        switch(difficultyModifier)
        {
            case 1: //LEVEL 1
                print("LEV 1 SHIELD NODE");
            health = 4;
            randomFireFrequencyMin = 0f;
            // At level 1 the node never fires because fireFrequency stays 0.
            fireFrequency = 0f;
                    break;

            case 2: //LEVEL 2
                print("LEV 2 SHIELD NODE");
            health = 8;
            randomFireFrequencyMin = 0f;
            fireFrequency = 5f;
            break;

            case 3: //LEVEL 3
                print("LEV 3 SHIELD NODE");
            health = 12;
            randomFireFrequencyMin = 0f;
            fireFrequency = 3f;
            break;

            case 4: //LEVEL 4
                print("LEV 4 SHIELD NODE");
                health = 16;
            // From level 4 upward the volley gap is random, between 1 second and fireFrequency.
            randomFireFrequencyMin = 1f;
            fireFrequency = 4f;
            break;

            case 5: //LEVEL 5
                print("LEV 5 SHIELD NODE");
                health = 20;
            randomFireFrequencyMin = 1f;
            fireFrequency = 3f;
            break;

            case 6: //LEVEL 6
                print("LEV 6 SHIELD NODE");
                health = 24;
            randomFireFrequencyMin = 1f;
            fireFrequency = 2f;
            break;

            case 7: //LEVEL 7
                print("LEV 7 SHIELD NODE");
                health = 30;
            randomFireFrequencyMin = 1f;
            fireFrequency = 2f;
            break;

            case 8: //LEVEL 8
                print("LEV 8 SHIELD NODE");
                health = 30;
            randomFireFrequencyMin = 1f;
            fireFrequency = 2f;
            break;

            case 9: //LEVEL 9
                print("LEV 9 SHIELD NODE");
                health = 30;
            randomFireFrequencyMin = 1f;
            fireFrequency = 2f;
            break;
            // Any other difficulty value, including 0, removes the node at once.
            default:
                print("LEV 0 ORBITER");
                print("ZERO SHIELD!");
                Destroy(gameObject);
                break;
        }
    }

    public void TriggerEnemy()
    {
        GetComponent<SpriteRenderer>().enabled = true;
        GetComponent<BoxCollider2D>().enabled = true;
        triggered = true;
        StartCoroutine("DoMovement");
        // Firing only starts when a gap is set, so a level 1 node just moves.
        if (fireFrequency != 0)
        {
            StartCoroutine(EnemyFiring());
        }
    }

    IEnumerator DoMovement()
    {
        while (triggered == true)
        {
            //First calculate which Sprite to use (this is the closest to the real angle)
            float angle = realPos.transform.rotation.eulerAngles.z;
            // Each node's slot offset is added so that nodes at different slots face different
            // ways under the same rotation.
            angle += angleGap;
            // Half of a 45 step, so the index rounds to the nearest sector. Example: 350 + 0 +
            // 22.5 = 372.5, which wraps to 12.5 and gives index 0.
            angle += 22.5f;
            // A single subtraction is enough here: rotation z is below 360 and angleGap is at most
            // 315, so the sum stays below 697.5. For example, z 100 plus gap 90 plus 22.5 gives
            // 212.5, and 212.5 / 45 gives index 4.
            if (angle > 360f)
            {
                angle -= 360f;
            }
            int spriteIndex = (int)(angle / 45f);
            // While the flash frame is showing, only storedFrame is updated. This keeps the flash
            // visible, and FlashFrame still restores the newest direction when it ends.
            if(GetComponent<SpriteRenderer>().sprite != flashFrame)
            {
            GetComponent<SpriteRenderer>().sprite = directionalSprites[spriteIndex];
            storedFrame = GetComponent<SpriteRenderer>().sprite;
            }
            else
            {
                storedFrame = directionalSprites[spriteIndex];
            }
            //Now lock the orbiting position to the grid
            if (!ConquestProgress.smoothMode)
            {
            Vector3 gridPos;
            // The int cast truncates toward zero before the division, snapping to an 8-unit grid.
            // For example, x 19.7 becomes 19, then 19 / 8 is 2, giving 16, and -19.7 becomes -16.
            gridPos.x = ((int)realPos.transform.position.x / 8) * 8;
            gridPos.y = ((int)realPos.transform.position.y / 8) * 8;
            gridPos.z = 0f;
            transform.position = gridPos;
            }
            else
            {
            transform.position = realPos.transform.position;
            }
            // The tick speeds up with Global_Vars.objectMoveModifier; a modifier of 2 gives a 0.05
            // second step.
            yield return new WaitForSeconds(0.1f / Global_Vars.objectMoveModifier);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        EnemyHit(col.gameObject);
    }

    public void EnemyHit(GameObject bullet)
    {
        // Only objects with both the PlayerBullet tag and the PlayerBullets layer do damage; the
        // bullet is destroyed before health drops.
        if (bullet.CompareTag("PlayerBullet") && bullet.layer == LayerMask.NameToLayer("PlayerBullets"))
        {
            int damageAmount = bullet.GetComponent<PlayerBulletDamage>().damageValue;
            Destroy(bullet);
            ReduceHealth(damageAmount);
        }
    }

    public void ReduceHealth(int damageAmount)
    {
        // Once health is at or below zero, further hits are ignored, so DeathSequence runs only
        // once.
        if (health <= 0)
        {
            return;
        }
        health = health - damageAmount;
        if (health <= 0)
        {
            DeathSequence();
        }
        else
        {
            // The flash is stopped and restarted by name, so a quick second hit restarts the 0.1
            // second flash instead of running two flashes at once.
            StopCoroutine("FlashFrame");
            StartCoroutine("FlashFrame");
        }
    }

    IEnumerator FlashFrame()
    {
        GetComponent<SpriteRenderer>().sprite = flashFrame;
        yield return new WaitForSeconds(0.1f);
        GetComponent<SpriteRenderer>().sprite = storedFrame;
    }

    public virtual void DeathSequence()
    {
        // The parent is told first, which lowers the boss shield, then the explosion spawns at the
        // node's position.
        orbiterParent.GetComponent<OrbitingObject>().NodeDestroyed();
        Instantiate(explosion, gameObject.transform.position, explosion.transform.rotation);
        Destroy(gameObject);
    }

    /// <summary>
    /// This removes the node without telling the parent and without an explosion, so the shield
    /// strength is unchanged.
    /// </summary>
    public virtual void DiscreteDestroy()
    {
        Destroy(gameObject);
    }


        /// <summary>
        /// Each pass fires one bullet from every gun position, using bulletType at the same index
        /// and only while the node is on screen, then waits one gap. bulletType needs at least as
        /// many entries as gunPos.
        /// </summary>
        IEnumerator EnemyFiring()
        {
        while (triggered == true)
        {
            if (gunPos.Length != 0) //only do bullets if there are gunspots there 
            {
                for (int i = 0; i < gunPos.Length; i++)
                {
                    if (!GameObject.Find("CameraMoveGroup").GetComponent<CameraMover>().IsOffScreen(gameObject, 0f, 0f, 0f, 0f))
                    {
                        Instantiate(bulletType[i], gunPos[i].transform.position, bulletType[i].transform.rotation);
                    }
                }
            }
            float gap;
            if (randomFireFrequencyMin != 0) //random frequency is enabled
            {
                // With the float overload both bounds can occur; at level 5 the gap falls between
                // 1 and 3 seconds.
                gap = Random.Range(randomFireFrequencyMin, fireFrequency);
            }
            else
            {
                gap = fireFrequency;
            }
            yield return new WaitForSeconds(gap);
        }
        }

}
