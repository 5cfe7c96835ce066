/*
 * A flame bullet steps through four flameFrames spread over deathTimer. For example, a deathTimer
 * of 1 changes frames every 0.25 seconds, and the last frame appears at 0.75 seconds and stays.
 */
using UnityEngine;
using System.Collections;


public class PBullet_Red_L3 : BulletTest
{
    public Sprite[] flameFrames;
    public override void Start()
    {
        base.Start();
        StartCoroutine(DoFlameFrames());
    }

    IEnumerator DoFlameFrames()
    {
        // flameFrames needs at least four entries.
        float gap = deathTimer / 4f;
        gameObject.GetComponent<SpriteRenderer>().sprite = flameFrames[0];
        yield return new WaitForSeconds(gap);
        gameObject.GetComponent<SpriteRenderer>().sprite = flameFrames[1];
        yield return new WaitForSeconds(gap);
        gameObject.GetComponent<SpriteRenderer>().sprite = flameFrames[2];
        yield return new WaitForSeconds(gap);
        gameObject.GetComponent<SpriteRenderer>().sprite = flameFrames[3];
        yield return null;

    }
}
