/*
 * A flame bullet shifts itself by positionOffset after the base setup, then attaches to the object
 * named Probe so that it moves with it. It swaps to a random flame frame every 0.01 seconds until
 * it is destroyed.
 */
using UnityEngine;
using System.Collections;


public class PBullet_Red_L3_S : BulletTest
{
    public Vector3 positionOffset;
    public Sprite[] flameFrames;
    public override void Start()
    {
        base.Start();
        Vector3 pos = transform.position;
        pos += positionOffset;
        transform.position = pos;
        transform.parent = GameObject.Find("Probe").transform;
        StartCoroutine(DoFlameAnim());
    }

    IEnumerator DoFlameAnim()
    {
        while (true)
        {
            // The integer overload excludes Length, so every frame index can be picked and none is
            // out of range.
            int rand = UnityEngine.Random.Range(0, flameFrames.Length);
            transform.GetComponent<SpriteRenderer>().sprite = flameFrames[rand];
            yield return new WaitForSeconds(0.01f);
        }
    }
}
