using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each trigger snaps the Z rotation to one of four fixed facings.
/// </summary>
public class Wreck_TerrainHugger : BasicEnemy {

	public virtual IEnumerator M_Trigger_1()//Rotate to face up
	{
		gameObject.transform.eulerAngles = new Vector3(0,0,0);
		yield break;
	}
	public virtual IEnumerator M_Trigger_2()//Rotate to face left
	{
		gameObject.transform.eulerAngles = new Vector3(0,0,90);
		yield break;
	}
	public virtual IEnumerator M_Trigger_3()//Rotate to face down
	{
		gameObject.transform.eulerAngles = new Vector3(0,0,180);
		yield break;
	}
	public virtual IEnumerator M_Trigger_4()//Rotate to face right
	{
		gameObject.transform.eulerAngles = new Vector3(0,0,270);
		yield break;
	}

	/// <summary>
	/// Draws the wall and floor probe lines in the editor. It needs children named W_Check_0/1 and
	/// F_Check_0/1, or FindChild returns null and the call throws.
	/// </summary>
	void CollisionCheck_All()//This is to help people see the collisision raycasting
	{
		Vector3 str = transform.FindChild("W_Check_0").transform.position;
		Vector3 end = transform.FindChild("W_Check_1").transform.position;
		Debug.DrawLine(str,end,Color.green);

		str = transform.FindChild("F_Check_0").transform.position;
		end = transform.FindChild("F_Check_1").transform.position;
		Debug.DrawLine(str,end,Color.green);
	}
}
