/*
 * Drops an hx object each time this spline enemy enters a new 8-unit grid cell.
 */
using UnityEngine;

public class Enemy_TrailLayer : Spline_Enemy {

	public GameObject hx;
	Vector3 oldTrailPos;

	public override void AdditionalSetup()
	{
		base.AdditionalSetup ();
		oldTrailPos = transform.localPosition;
	}

	public override void MovementAdditional()
	{
		// The int cast then /8*8 snaps toward zero: 13.7 becomes 13, then 8, and −5 becomes 0.
		Vector3 roundNow = new Vector3((int)transform.position.x/8*8,(int)transform.position.y/8*8,(int)transform.position.z/8*8);
		Vector3 roundOld = new Vector3((int)oldTrailPos.x/8*8,(int)oldTrailPos.y/8*8,(int)oldTrailPos.z/8*8);

		Vector3 roundLocal = new Vector3((int)transform.localPosition.x/8*8,(int)transform.localPosition.y/8*8,(int)transform.localPosition.z/8*8);

		// Cells are compared in local space, but the spawn uses the snapped world position.
		if(roundLocal != roundOld)
		{
			Instantiate(hx, roundNow, new Quaternion(0,0,0,0));
			oldTrailPos = roundLocal;
		}

	}
}
