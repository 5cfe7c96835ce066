/*
 * A player bullet fragments when it times out instead of simply vanishing. It freezes, snaps to an
 * 8-unit grid, shows a flash frame on the Explosions sorting layer, and spawns three fragment
 * bullets at its position. If the bullet faces left (x scale -1), each fragment's x movement is
 * reversed and its sprite is mirrored. The bullet then removes itself after 0.2 seconds.
 */
using UnityEngine;
using System.Collections;


public class PBullet_Blue_L2 : BulletTest
{

    public Sprite flashFrame;
    public GameObject frag1, frag2, frag3;

    public override void BulletTimedOut()
    {
        StartCoroutine(DoFrag());

    }


    IEnumerator DoFrag()
    {
        freezeBullet = true;
        Vector3 pos = transform.localPosition;
        // Truncation toward zero in local space; for example, 19.7 / 8 = 2.46, which becomes 2,
        // giving 16.
        pos.x = ((int)(pos.x / 8f)) * 8;
        pos.y = ((int)(pos.y / 8f)) * 8;
        transform.localPosition = pos;
        gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "Explosions";
        gameObject.GetComponent<SpriteRenderer>().sprite = flashFrame;
        GameObject bullet1 = Instantiate(frag1, transform.position, frag1.transform.rotation) as GameObject;
        GameObject bullet2 = Instantiate(frag2, transform.position, frag2.transform.rotation) as GameObject;
        GameObject bullet3 = Instantiate(frag3, transform.position, frag3.transform.rotation) as GameObject;
        Vector3 sc = transform.localScale;
        // Only an exact -1 x scale counts as facing left.
        if (sc.x == -1f)
        {
            BulletTest bScript1 = bullet1.GetComponent<BulletTest>();
            // Scaling by (-1, 1) reverses the x direction, and because the Vector2 becomes a
            // Vector3 with z 0, the z part of the direction is zeroed too.
            bScript1.movementDirection = Vector3.Scale(bScript1.movementDirection, new Vector2(-1, 1));
            Vector3 scl = bullet1.transform.localScale;
            scl.x = -1f;
            bullet1.transform.localScale = scl;
            BulletTest bScript2 = bullet2.GetComponent<BulletTest>();
            bScript2.movementDirection = Vector3.Scale(bScript2.movementDirection, new Vector2(-1, 1));
            scl = bullet2.transform.localScale;
            scl.x = -1f;
            bullet2.transform.localScale = scl;
            BulletTest bScript3 = bullet3.GetComponent<BulletTest>();
            bScript3.movementDirection = Vector3.Scale(bScript3.movementDirection, new Vector2(-1, 1));
            scl = bullet3.transform.localScale;
            scl.x = -1f;
            bullet3.transform.localScale = scl;
        }
        yield return new WaitForSeconds(0.2f);
        Destroy(gameObject);
        yield return null;
          }


 

}
