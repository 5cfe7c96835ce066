/*
 * Enemy that, when triggered, collects its child fists, hides both eye masks after half a second,
 * triggers the child spawner half a second later, then triggers every fist after one more second.
 */
using UnityEngine;
using System.Collections;

public class Egypt_StoneHead : BasicEnemy {

    public Component[] fists;

	public virtual IEnumerator M_Trigger_1()
	{

		fists = GetComponentsInChildren<Egypt_StoneFist>();

		yield return new WaitForSeconds(.5f);

		transform.FindChild("EyeMask_L").GetComponent<SpriteRenderer>().enabled=false;
		transform.FindChild("EyeMask_R").GetComponent<SpriteRenderer>().enabled=false;

		yield return new WaitForSeconds(.5f);

		transform.FindChild("FloatDown_Spawner").GetComponent<FloatDown_Spawner>().TriggerEnemy();

		yield return new WaitForSeconds(1);

		foreach(Egypt_StoneFist fst in fists)
		{
			fst.TriggerEnemy();
		}

		yield return null;
	}
}
