/*
 * Fires a wave once: when this object's x reaches triggerDist or less, or TriggerEnemy is called
 * directly, every remaining enemy in triggerWave is triggered and this controller destroys itself.
 */
using UnityEngine;

public class EnemyWaveController : MonoBehaviour {
	//if distance is reached, fire all spawns to activate movements & firing patterns
	public bool triggered;
	public GameObject [] triggerWave;
	public float triggerDist = 240+32;
	public bool triggeredByDistance = true;
	void Start () {
	}
	
	void Update () {
		if (!triggered) {
			if (triggeredByDistance) {
				if (gameObject.transform.position.x <= triggerDist) {
					TriggerEnemy ();
				}
			}
		}
	}

	public void TriggerEnemy(){
		triggered = true;
		for (int i=0;i<triggerWave.Length;i++) {
			// Skips empty or destroyed slots.
			if (triggerWave[i]) {
				triggerWave [i].GetComponent<BasicEnemy> ().TriggerEnemy ();
			}
		}
		Destroy (gameObject);
	}
}
