/*
 * Enemy that fires a three-shot volley, showing add_Sprites[0] before and add_Sprites[1] at each
 * shot, and on its second trigger mirrors itself and resumes the looping animation the volley
 * stopped.
 */
using UnityEngine;
using System.Collections;

public class Egypt_ArrowMan : BasicEnemy {

    public Sprite[] add_Sprites;

    private bool isAnim = true;

	public bool flipOnTurn = true;

	public virtual IEnumerator M_Trigger_1()
	{

		int fireCount = 3;

		StopCoroutine("DoLoopingAnimation");
		// This flag lets M_Trigger_2 restart the animation without starting a second copy.
		isAnim=false;

		while(fireCount>0)
		{
			GetComponent<SpriteRenderer>().sprite=add_Sprites[0];
			yield return new WaitForSeconds(this.fireFrequency);
			GetComponent<SpriteRenderer>().sprite=add_Sprites[1];
			SingleFire();
			yield return new WaitForSeconds(this.fireFrequency);
			fireCount--;
			yield return null;
		}

		yield return null;

	}

	public virtual IEnumerator M_Trigger_2()
	{

		if(flipOnTurn)
		{
			Vector3 flip = transform.localScale;
			flip.x *= -1f;
			transform.localScale = flip;
		}

		if(!isAnim)
		{
			StartCoroutine("DoLoopingAnimation");
			isAnim=true;
		}


		yield return null;
	}
}
