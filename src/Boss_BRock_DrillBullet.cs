/*
 * Enemy bullet that, on start, joins its child Link's second end to its parent object; when
 * triggered, it notifies that Link and destroys itself.
 */
using System.Collections;
using UnityEngine;

public class Boss_BRock_DrillBullet : BasicEnemy
{
    public override void Start()
    {
        transform.FindChild("Link").GetComponent<Link>().end_2 = transform.parent.gameObject;
        base.Start();
    }

    public IEnumerator M_Trigger_1()
    {
        // The Link is told its end is gone before DiscreteDestroy runs on this bullet.
        transform.FindChild("Link").GetComponent<Link>().EndDestroyed();
        DiscreteDestroy();
        yield return null;
    }
}
