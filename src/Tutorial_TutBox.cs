/*
 * Shows one tutorial prompt. On start it picks a text box and a green-screen anchor from the
 * ship's position, spawns the green-screen prefab there, and fills the text one second later. It
 * can also find or spawn an image to flash, and then it reports itself to Tutorial_Manager. A glow
 * coroutine started in Awake recolours the green screen, the text and that image for the box's
 * whole life. QuitBox undoes the setup and destroys the box, and gs and am are the state all these
 * coroutines share.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Tutorial_TutBox : MonoBehaviour {
    public GameObject greenScreen;
    public GameObject use_TextBox;
    public GameObject use_GS_Pos;
	public string tut_Text;
	public TextAnchor text_Alignment = TextAnchor.UpperCenter;
    public string trigger_Manager_Coroutine;
    GameObject gs;
    /// <summary>
    /// Needs at least two entries, because DoGlow reads beamCol[0] and beamCol[1] on every cycle.
    /// </summary>
    public Color[] beamCol;
    /// <summary>
    /// When true, add_Image_Pos is added to the anchor's position; when false, it is used as an
    /// absolute world position.
    /// </summary>
    public bool add_Image_Pos_Offset = true;
    public GameObject add_Image;
    public string find_Image;
    public Vector3 add_Image_Pos;
    public bool flash_Image;
    /// <summary>
    /// The image that glows, flashes and is destroyed by DoQuitBox: either a scene object found by
    /// find_Image or an instance of add_Image.
    /// </summary>
    GameObject am;

    // Use this for initialization
    public virtual void Awake () {
        name = "ActiveTutBox";
        // Started here, before gs, use_TextBox or am are set, which is why DoGlow checks each of
        // them for null.
        StartCoroutine(DoGlow());
    }
	
	public virtual void Start () {
        TriggerTutBox();
	}


    public virtual void TriggerTutBox () {
        Vector3 shipPos = GameObject.Find("Ship").transform.localPosition;

        // Both x branches choose the same objects, so only the sign of y matters: y above zero
        // selects Q4, and zero or below selects Q2.
        if (shipPos.x < 0) {
            if (shipPos.y > 0) {
                use_TextBox = GameObject.Find("Text_TutorialBox_Q4");
                use_GS_Pos = GameObject.Find("Tut_GS_Pos_Q4");
            } else {
                use_TextBox = GameObject.Find("Text_TutorialBox_Q2");
                use_GS_Pos = GameObject.Find("Tut_GS_Pos_Q2");
            }
        } else {
            if (shipPos.y > 0) {
                use_TextBox = GameObject.Find("Text_TutorialBox_Q4");
                use_GS_Pos = GameObject.Find("Tut_GS_Pos_Q4");
            } else {
                use_TextBox = GameObject.Find("Text_TutorialBox_Q2");
                use_GS_Pos = GameObject.Find("Tut_GS_Pos_Q2");
            }
        }
            
        StartCoroutine(DoTutBox());
    }


    IEnumerator DoTutBox () {
        Debug.Log("Doing tut flash - c");
        // DoQuitBox iterates gs's children, so it relies on this instance having been made.
        gs = Instantiate(greenScreen, use_GS_Pos.transform.position, greenScreen.transform.rotation) as GameObject;
        yield return new WaitForSeconds(1.0f);
        use_TextBox.GetComponent<Text>().alignment = text_Alignment;
        use_TextBox.GetComponent<Text>().text = tut_Text;

        // A found scene object and a spawned add_Image both go into am; when both are set, the
        // spawned one replaces the found one and two flash coroutines share am.
        if (find_Image != string.Empty) {
            am = GameObject.Find(find_Image);
            if (flash_Image) {
                Debug.Log("Doing tut flash - b");
                StartCoroutine(DoFlashImage());
            }
        } 

        if (add_Image != null) {
            // Example: with the anchor at (10, 20, 0) and add_Image_Pos (0, -16, 0), the image
            // spawns at (10, 4, 0) with the offset flag, or at (0, -16, 0) without it.
            Vector3 spawnPos = use_GS_Pos.transform.position;
            if (add_Image_Pos_Offset) {
                spawnPos += add_Image_Pos;
            } else {
                spawnPos = add_Image_Pos;
            }
            am = Instantiate(add_Image, spawnPos, add_Image.transform.rotation) as GameObject;
            if (flash_Image) {
                Debug.Log("Doing tut flash - b");
                StartCoroutine(DoFlashImage());
            } 
        }

        GameObject.Find("Tutorial_Manager").GetComponent<Tutorial_Manager>().TutorialBoxTriggered(gameObject);
        yield return null;
    }


    public void QuitBox () {
        StartCoroutine(DoQuitBox());
    }
    IEnumerator DoQuitBox () {
        // am is destroyed whether it was spawned or found, so a find_Image scene object is removed
        // too.
        use_TextBox.GetComponent<Text>().text = string.Empty;
        if (am != null) {
            Destroy(am);
        }
        // Only direct children carrying an Animator get the Exit trigger; the one-second wait lets
        // those animations play before gs is destroyed.
        foreach (Transform child in gs.transform) {
            if (child.gameObject.GetComponent<Animator>()) {
                child.gameObject.GetComponent<Animator>().SetTrigger("Exit");
            }
        }
        yield return new WaitForSeconds(1.0f);
        Destroy(gs);
        DoDestroy();
        yield return null;
    }
    /// <summary>
    /// Virtual, so a subclass override replaces this last step of DoQuitBox.
    /// </summary>
    public virtual void DoDestroy () {
        Destroy(gameObject);
    }
           

    /// <summary>
    /// Endless loop: it applies beamCol[0] for 0.02 seconds, then beamCol[1] for 0.01 seconds. The
    /// colours go to the green screen's direct-child sprites, the text, and am with its
    /// direct-child sprites.
    /// </summary>
    public virtual IEnumerator DoGlow () {
        while (true) {
            if (gs != null) {
                foreach (Transform child in gs.transform) {
                    if (child.gameObject.GetComponent<SpriteRenderer>()) {
                        child.gameObject.GetComponent<SpriteRenderer>().color = beamCol[0];
                    }
                }
            }
            
            if (use_TextBox != null) {
                use_TextBox.gameObject.GetComponent<Text>().color = beamCol[0];
            }

            if (am != null) {
                if (am.gameObject.GetComponent<SpriteRenderer>()) {
                    am.gameObject.GetComponent<SpriteRenderer>().color = beamCol[0];
                }
                if (am.transform.childCount > 0) {
                    foreach (Transform child in am.transform) {
                        if (child.gameObject.GetComponent<SpriteRenderer>()) {
                            child.gameObject.GetComponent<SpriteRenderer>().color = beamCol[0];
                        }
                    }
                }
            }
            yield return StartCoroutine(ConquestProgress.WaitForRealSeconds(0.02f));


            if (gs != null) {
                foreach (Transform child in gs.transform) {
                    if (child.gameObject.GetComponent<SpriteRenderer>()) {
                        child.gameObject.GetComponent<SpriteRenderer>().color = beamCol[1];
                    }
                }
            }
            if (use_TextBox != null) {
                use_TextBox.gameObject.GetComponent<Text>().color = beamCol[1];
            }
            if (am != null) {
                if (am.gameObject.GetComponent<SpriteRenderer>()) {
                    am.gameObject.GetComponent<SpriteRenderer>().color = beamCol[1];
                }
                if (am.transform.childCount > 0) {
                    foreach (Transform child in am.transform) {
                        if (child.gameObject.GetComponent<SpriteRenderer>()) {
                            child.gameObject.GetComponent<SpriteRenderer>().color = beamCol[1];
                        }
                    }
                }
            }
            yield return StartCoroutine(ConquestProgress.WaitForRealSeconds(0.01f));
        }
    }


    /// <summary>
    /// After half a second, this hides am's own SpriteRenderer and Image and its direct children's
    /// SpriteRenderers for 0.5 seconds, then shows them for 0.5 seconds, and repeats.
    /// </summary>
    IEnumerator DoFlashImage () {
        Debug.Log("Doing tut flash");
        yield return StartCoroutine(ConquestProgress.WaitForRealSeconds(0.5f));
        while (true) {
            if (am != null) {
                if (am.gameObject.GetComponent<SpriteRenderer>()) {
                    am.gameObject.GetComponent<SpriteRenderer>().enabled = false;
                }
                if (am.gameObject.GetComponent<Image>()) {
                    am.gameObject.GetComponent<Image>().enabled = false;
                }

                if (am.transform.childCount > 0) {
                    foreach (Transform child in am.transform) {
                        if (child.gameObject.GetComponent<SpriteRenderer>()) {
                            child.gameObject.GetComponent<SpriteRenderer>().enabled = false;
                        }
                    }
                }
            }

            yield return StartCoroutine(ConquestProgress.WaitForRealSeconds(0.5f));

            if (am != null) {
                if (am.gameObject.GetComponent<SpriteRenderer>()) {
                    am.gameObject.GetComponent<SpriteRenderer>().enabled = true;
                }
                if (am.gameObject.GetComponent<Image>()) {
                    am.gameObject.GetComponent<Image>().enabled = true;
                }

                if (am.transform.childCount > 0) {
                    foreach (Transform child in am.transform) {
                        if (child.gameObject.GetComponent<SpriteRenderer>()) {
                            child.gameObject.GetComponent<SpriteRenderer>().enabled = true;
                        }
                    }
                }
            }

            yield return StartCoroutine(ConquestProgress.WaitForRealSeconds(0.5f));
        }
    }
}
