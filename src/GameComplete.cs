/*
 * End-of-game sequence. On start it stops the PROGRESS_PERMANENT object's audio, then a coroutine
 * hides the border and transition objects and shows the completion overlay. It flashes crash
 * frames across every image under FakeCrashGroup and reveals end messages 0 to 6 four seconds
 * apart. It then clears them and shows messages 7 and 8. Finally it destroys the persistent object
 * and loads the FrontEnd scene. The waits add up to about 64 seconds from start to scene load.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameComplete : MonoBehaviour {

	public Sprite[] crashSeq;
	
	// Use this for initialization
	void Start () {
		
		// The lookup is checked first, so a missing object skips the audio stop instead of
		// throwing.
		if(GameObject.Find("PROGRESS_PERMANENT"))
		{
			GameObject.Find("PROGRESS_PERMANENT").GetComponent<AudioSource>().Stop();
		}
		
		StartCoroutine(DoGameComplete());
		
	}
	
	
	IEnumerator DoGameComplete()
	{
		
		if(GameObject.Find("Border_Background"))
		{
			// GetComponentsInChildren includes the parent's own Transform, so Border_Background
			// itself is deactivated too.
			Transform[] borderebits = GameObject.Find("Border_Background").GetComponentsInChildren<Transform>();
			foreach(Transform sr in borderebits)
			{
				sr.gameObject.SetActive(false);
			}
		}
		
		if(GameObject.Find("Transitioner"))
		{
			GameObject.Find("Transitioner").SetActive(false);
		}
		
		
		
		GameObject OV_MedalNotification = GameObject.Find("OV_GameComplete");
		
		OV_MedalNotification.GetComponent<CanvasGroup>().alpha=1;

		GameObject crGroup = GameObject.Find("FakeCrashGroup");
		
		// The images are collected once and reused for every frame change below.
		Image[] sections = crGroup.GetComponentsInChildren<Image>();
		
		// Frames play 0, 1, 2, 3, 4, then back to 1, held 0.5, 0.05, 0.05, 0.05, 0.2 and 2
		// seconds, before the images are hidden.
		foreach(Image sr in sections)
		{
			sr.sprite=crashSeq[0];
		}
		
		yield return new WaitForSeconds(0.5f);
		
		foreach(Image sr in sections)
		{
			sr.sprite=crashSeq[1];
		}
		
		yield return new WaitForSeconds(0.05f);
		
		foreach(Image sr in sections)
		{
			sr.sprite=crashSeq[2];
		}
		
		yield return new WaitForSeconds(0.05f);
		
		foreach(Image sr in sections)
		{
			sr.sprite=crashSeq[3];
		}
		
		yield return new WaitForSeconds(0.05f);
		
		foreach(Image sr in sections)
		{
			sr.sprite=crashSeq[4];
		}
		
		yield return new WaitForSeconds(0.2f);
		
		foreach(Image sr in sections)
		{
			sr.sprite=crashSeq[1];
		}
		
		yield return new WaitForSeconds(2f);
		
		foreach(Image sr in sections)
		{
			sr.enabled=false;
		}
		
		yield return new WaitForSeconds(4f);
		
		GameObject.Find("Text_EndMessage_0").GetComponent<Text>().enabled=true;
		
	
		yield return new WaitForSeconds(4f);
		
		GameObject.Find("Text_EndMessage_1").GetComponent<Text>().enabled=true;
		
		
		yield return new WaitForSeconds(4f);
		
		GameObject.Find("Text_EndMessage_2").GetComponent<Text>().enabled=true;
		
		
		yield return new WaitForSeconds(4f);
		
		GameObject.Find("Text_EndMessage_3").GetComponent<Text>().enabled=true;
		
		
		yield return new WaitForSeconds(4f);
		
		GameObject.Find("Text_EndMessage_4").GetComponent<Text>().enabled=true;
		
		
		yield return new WaitForSeconds(4f);
		
		GameObject.Find("Text_EndMessage_5").GetComponent<Text>().enabled=true;
		
		
		yield return new WaitForSeconds(4f);
		
		GameObject.Find("Text_EndMessage_6").GetComponent<Text>().enabled=true;
		
		
		yield return new WaitForSeconds(4f);
		
		// All seven messages clear together before messages 7 and 8 show one at a time.
		GameObject.Find("Text_EndMessage_0").GetComponent<Text>().enabled=false;
		GameObject.Find("Text_EndMessage_1").GetComponent<Text>().enabled=false;
		GameObject.Find("Text_EndMessage_2").GetComponent<Text>().enabled=false;
		GameObject.Find("Text_EndMessage_3").GetComponent<Text>().enabled=false;
		GameObject.Find("Text_EndMessage_4").GetComponent<Text>().enabled=false;
		GameObject.Find("Text_EndMessage_5").GetComponent<Text>().enabled=false;
		GameObject.Find("Text_EndMessage_6").GetComponent<Text>().enabled=false;
		
		
		yield return new WaitForSeconds(2f);
		
		GameObject.Find("Text_EndMessage_7").GetComponent<Text>().enabled=true;
		
		
		yield return new WaitForSeconds(5);
		
		GameObject.Find("Text_EndMessage_7").GetComponent<Text>().enabled=false;
		
		
		yield return new WaitForSeconds(2f);
		
		GameObject.Find("Text_EndMessage_8").GetComponent<Text>().enabled=true;
		
		// Message 8 stays up for 20 seconds before the return to the front end.
		yield return new WaitForSeconds(20f);
		
		// The campaign is over: the front end's own PROGRESS_PERMANENT takes over.
		Destroy(GameObject.Find("PROGRESS_PERMANENT"));
		SceneManager.LoadScene("FrontEnd");
		
		
		yield break;
		
	}
}
