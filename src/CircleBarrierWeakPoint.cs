/*
 * Weak point of a circle barrier: each contact with a PlayerBullet-tagged object costs one health
 * and flashes the sprite, and at zero health it tells the CircleBarrier on parentScriptObject to
 * start its explosion chain. Bullets on the PlayerBullets layer are destroyed on contact; tagged
 * objects on other layers stay.
 */
using UnityEngine;
using System.Collections;

public class CircleBarrierWeakPoint : MonoBehaviour {
    public GameObject parentScriptObject;
    public int health = 1;
    public Sprite flashFrame;
    private Sprite oldSprite;

    private void Start() {
    }

    private void OnTriggerEnter2D(Collider2D col) {
        EnemyHit(col.gameObject);
    }

    /// <summary>
    /// Enter, stay and exit each count as a hit, so a bullet that lingers in the trigger also deals
    /// damage on each stay callback.
    /// </summary>
    private void OnTriggerStay2D(Collider2D col) {
        EnemyHit(col.gameObject);
    }

    private void OnTriggerExit2D(Collider2D col) {
        EnemyHit(col.gameObject);
    }

    private void EnemyHit(GameObject bullet) {
        //Did a PlayerBullet Hit?
        if (bullet.CompareTag("PlayerBullet")) {


            //Do some Damage
            health -= 1;
            if (health <= 0) {
                //The Center Point Dies and Causes a chain reaction
                parentScriptObject.GetComponent<CircleBarrier>().WeakPointDestroyed();

                //Is the Bullet a regular shot?
                if (bullet.layer == LayerMask.NameToLayer("PlayerBullets")) {
                    Destroy(bullet);
                }
            } else {
                //Have a quick reaction 
                StopCoroutine("FlashFrame");
                // Stopping by name before restarting keeps only one flash running.
                StartCoroutine("FlashFrame");

                if (bullet.layer == LayerMask.NameToLayer("PlayerBullets")) {
                    Destroy(bullet);
                }
            }
        }
    }

    private IEnumerator FlashFrame() {
        // The sprite is saved only when it is not the flash frame, so a flash restarted mid-flash
        // still restores the real sprite.
        if (gameObject.GetComponent<SpriteRenderer>().sprite != flashFrame) {
            oldSprite = gameObject.GetComponent<SpriteRenderer>().sprite;
        }
        gameObject.GetComponent<SpriteRenderer>().sprite = flashFrame;
        yield return new WaitForSeconds(0.05f);
        gameObject.GetComponent<SpriteRenderer>().sprite = oldSprite;
    }
}
