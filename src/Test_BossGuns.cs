/*
 * At start, each BasicEnemy on this object or its descendants has firing enabled and is triggered.
 */
using UnityEngine;

public class Test_BossGuns:MonoBehaviour{
	void Start(){
		Transform[] childTrans = GetComponentsInChildren<Transform>();
		foreach(Transform child in childTrans){
			if(child.GetComponent<BasicEnemy>()){
				child.GetComponent<BasicEnemy>().allowFiring = true;
				child.GetComponent<BasicEnemy>().TriggerEnemy();
				}
			}
		}

	void Update(){
		}
	}
