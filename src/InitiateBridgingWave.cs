using UnityEngine;

public class InitiateBridgingWave : MonoBehaviour {

	GameObject enemyScroller;
	GameObject enemiesGroup;

    //this class enables me to use bridging sections in non level-gen (do not use ingame for any reason) scenes
	void Start ()
    {
        //spawn enemies for bridging section
        if (gameObject.transform.position.y == 96.0f)
        {
            //hook up to enemy scroller
            enemyScroller = GameObject.Find("EnemyScroller");
			// Only sections placed at y == 96 hand their enemies over; any other height leaves
			// them parented here.
			enemiesGroup = transform.FindChild("EnemiesGroup").gameObject;

            Transform[] children = enemiesGroup.GetComponentsInChildren<Transform>();

			foreach (Transform child in children)
			{
				//don't include position marker gameobjects
				if (child.parent == enemiesGroup.transform && child.gameObject.layer != LayerMask.NameToLayer("ChildPosMarker"))
				{
					// Reparenting to the scroller keeps enemies alive and moving after this
					// section is destroyed; position marker children stay behind.
					child.transform.parent = enemyScroller.transform;
				}
			}
        }
	}
}
