/*
 * Slides the object left each frame, faster over time. Once it passes x = 24, it hides its sprite,
 * plays the banked sound on the "Sucker" object unless that object's audio is already playing, and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Sucked_Zog : MonoBehaviour {

	private float step;
	public AudioClip audio_sucked;
	public AudioClip audio_banked;

	private void Start () {
		// Each instance gets its own starting speed, so objects spawned together spread apart.
		step = Random.Range(0.7f,1.3f);
		StartCoroutine(DoIncreaseStep());
	}
	
	// Update is called once per frame
	private void Update () {
		Vector3 pos = transform.position;
		pos.x -= step;
		transform.position = pos;
		if(transform.position.x < 24){
			StartCoroutine (DoDeath());
		}
	}

	private IEnumerator DoIncreaseStep () {
		yield return new WaitForSeconds(0.1f);
		while(true){
			// Speed rises by 0.1 per tenth of a second, so a step of 1.0 reaches 2.0 after about a
			// second.
			step += 0.1f;
			yield return new WaitForSeconds(0.1f);
		}
	}

	private IEnumerator DoDeath () {
		GameObject sucker = GameObject.Find("Sucker");
		GetComponent<SpriteRenderer>().enabled = false;
		// This check stops banked sounds from stacking when several objects arrive close together.
		if (!sucker.GetComponent<AudioSource> ().isPlaying) {
			sucker.GetComponent<AudioSource> ().PlayOneShot (audio_banked);
		}
		Destroy (gameObject);
		yield return null;
	}
}
