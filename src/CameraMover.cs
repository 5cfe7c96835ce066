/*
 * Runs one level: it resets the per-level kill count, opens the transition, then uses coroutines
 * to introduce the level, scroll this group to the level builder's stop x while fading parallax
 * tiles in stages, and publish an even/odd flag every frame. When scrolling ends it sets endLevel.
 * BeginEndLevelSequence and BeginPlayerDeathSequence each update the shared ConquestProgress
 * object, award or reset medal counters and load a scene. IsOffScreen tests a position against two
 * screen-corner markers.
 */
using UnityEngine;
using System.Collections;

public class CameraMover : MonoBehaviour {
    public GameObject PROGRESS_PERMANENT;

	public float scrollSpeed;
	public Vector3 scrollToPos;
	public bool endLevel;
    private GameObject playerShip;

    public bool scrolling;

    public bool doTransitions;
    
    public bool tutorial;

    private float scrollStep;

    /// <summary>
    /// Entry n is the distance before the stop x at which FadeParallax(n) fires; entries are taken
    /// in index order, one per frame, and any past index 3 change nothing.
    /// </summary>
    public float[] parallaxFade_Stages;
    private int parallaxFade_Index = 0;

    public static bool ChanceIsEven = false;

    public static int optID;
    /// <summary>
    /// Scroll speed divided by 8, also copied to Global_Vars once the speed is known.
    /// </summary>
    public static float objectMoveModifier = 0;

	void Awake() {
		this.transform.name = "CameraMoveGroup";
	}

	void Start() {
		scrollToPos = this.transform.position;
        PROGRESS_PERMANENT = GameObject.Find("PROGRESS_PERMANENT");
        // EndLevel compares this count with 50 and adds it to the running total, so it has to
        // start at zero for each level.
        PROGRESS_PERMANENT.GetComponent<ConquestProgress>().med13_killXFoes = 0;

        playerShip = this.transform.FindChild("Ship").gameObject;

        if (doTransitions) {            
            GameObject.Find("Transitioner").GetComponent<Transition>().OpenTransition();
        }
        StartCoroutine(DoFiftyFifty());
        StartCoroutine(DoScroll());
        StartCoroutine(DoIntroduction());
    }

    private IEnumerator DoIntroduction() {
        yield return new WaitForSeconds(0.5f);
        GameObject.Find("Introductions").GetComponent<IntroducePlanet>().IntroduceLevel();
        yield return null;
    }

	private IEnumerator DoScroll() {
        // Waiting one frame lets every other object's Start run before the level builder's speeds
        // and stop position are read.
        yield return 0;
        if (PROGRESS_PERMANENT.GetComponent<ConquestProgress>().game_Phase == ConquestProgress.GPhase.InGame) {
            // The difficulty modifier indexes scroll_Speeds directly, so it must be within that
            // array's bounds.
            int diff = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().difficultyModifier;
            float[] scroll_Speeds = GameObject.Find("LevelBuilder").GetComponent<Level_Builder>().scroll_Speeds;
            scrollSpeed = scroll_Speeds[diff];
        } else {
            if (tutorial) {
                scrollSpeed = 25f;
            } else {
                scrollSpeed = 14f;
            }
        }

        // Example: the default speed 14 gives 1.75; the tutorial speed 25 gives 3.125.
        objectMoveModifier = scrollSpeed / 8f;
        Global_Vars.objectMoveModifier = objectMoveModifier;

		scrollToPos = this.transform.position;
        scrollToPos.x = GameObject.Find("LevelBuilder").GetComponent<Level_Builder>().stopPos.x;

        Vector3 pos = this.transform.position;



        while (this.transform.position.x < scrollToPos.x) {
            // Smooth mode moves continuously with MoveTowards, which never passes scrollToPos; the
            // other branch moves in whole units.
            if (ConquestProgress.smoothMode) {
                //Smooth Position Change:
                transform.position = Vector3.MoveTowards(this.transform.position, scrollToPos, Time.smoothDeltaTime * scrollSpeed);
            } else {
                //Step System:
                pos = this.gameObject.transform.position;
                // The fractional distance builds up and the group jumps exactly 1 unit once it
                // reaches 1, keeping the remainder. Example: at speed 14 and 60 frames per second
                // each frame adds about 0.233, so a jump happens roughly every fifth frame.
                float stp = Time.deltaTime * scrollSpeed;
                scrollStep += stp;
                if (scrollStep >= 1f) {
                    pos.x += 1f;
                    scrollStep -= 1f;
                    this.gameObject.transform.position = pos;
                }
            }

            //Fade The background out of the scene!
            if (parallaxFade_Index < parallaxFade_Stages.Length && this.transform.position.x >= scrollToPos.x - parallaxFade_Stages[parallaxFade_Index]) {
                FadeParallax(parallaxFade_Index);
                parallaxFade_Index++;
            }

            yield return null;
        }

        // A 1-unit jump can land past the stop, so x is set to the stop exactly before endLevel is
        // raised.
        pos = this.transform.position;
        pos.x = scrollToPos.x;
        this.gameObject.transform.position = pos;

        endLevel = true;
        yield return null;
    }

    /// <summary>
    /// Sets the alpha of all objects tagged ParallaxTile: stage 0 gives 0.75, 1 gives 0.5, 2 gives
    /// 0.25, 3 gives 0; any other stage does nothing.
    /// </summary>
    private void FadeParallax(int stage) {
        //Fade the background through 1 stage:
        GameObject[] parallaxTiles = GameObject.FindGameObjectsWithTag("ParallaxTile");
        switch (stage) {
            case 0:
                foreach (GameObject tile in parallaxTiles) {
                    Color setColor = tile.GetComponent<SpriteRenderer>().color;
                    setColor.a = 0.75f;
                    tile.GetComponent<SpriteRenderer>().color = setColor;
                }
                break;
            case 1:
                foreach (GameObject tile in parallaxTiles) {
                    Color setColor = tile.GetComponent<SpriteRenderer>().color;
                    setColor.a = 0.50f;
                    tile.GetComponent<SpriteRenderer>().color = setColor;
                }
                break;
            case 2:
                foreach (GameObject tile in parallaxTiles) {
                    Color setColor = tile.GetComponent<SpriteRenderer>().color;
                    setColor.a = 0.25f;
                    tile.GetComponent<SpriteRenderer>().color = setColor;
                }
                break;
            case 3:
                foreach (GameObject tile in parallaxTiles) {
                    Color setColor = tile.GetComponent<SpriteRenderer>().color;
                    setColor.a = 0f;
                    tile.GetComponent<SpriteRenderer>().color = setColor;
                }
                break;
        }
    }

    public void BeginEndLevelSequence() {
        //Make Invincible & Remove Collider!
        playerShip.GetComponent<PlayerShip>().DisableAndMakeInvisible();        
        StartCoroutine(EndLevel());
    }

    public IEnumerator EndLevel() {
        // Three seconds pass before the completion is logged, then two more after the transition
        // closes before progress is updated and the scene changes.
        yield return new WaitForSeconds(3f);

        //Log Completion Level!
        PROGRESS_PERMANENT.GetComponent<ConquestProgress>().LogCompletedPlanet();


        if (doTransitions) {
            GameObject.Find("Transitioner").GetComponent<Transition>().CloseTransition();
        }
        yield return new WaitForSeconds(2f);

        PROGRESS_PERMANENT.GetComponent<ConquestProgress>().RestartMusic();
        
        PROGRESS_PERMANENT.GetComponent<ConquestProgress>().tokensBanked = playerShip.GetComponent<PlayerShip>().tokensBanked;

        
        //Level Check for Medals:
        PROGRESS_PERMANENT.GetComponent<ConquestProgress>().med5_deathCounter += 1;
        // The counter rises once per completed level and PlayerDeath sets it back to 0, so medal 5
        // comes on the tenth completion in a row without a death; the equality test fires once per
        // streak.
        if (PROGRESS_PERMANENT.GetComponent<ConquestProgress>().med5_deathCounter == 10) {
            PROGRESS_PERMANENT.GetComponent<ConquestProgress>().AddNewMedal(5);
        }
        if (!playerShip.GetComponent<PlayerShip>().firedShot) {
            PROGRESS_PERMANENT.GetComponent<ConquestProgress>().AddNewMedal(6); //Pacifist Made
        }

        // Medal 13 needs 50 kills in this level; those kills are then added to the total, and
        // medal 12 needs 1000 across all levels.
        if (PROGRESS_PERMANENT.GetComponent<ConquestProgress>().med13_killXFoes >= 50) {
            PROGRESS_PERMANENT.GetComponent<ConquestProgress>().AddNewMedal(13); //Ultra Kill
        }
        PROGRESS_PERMANENT.GetComponent<ConquestProgress>().med12_killXTotalFoes += PROGRESS_PERMANENT.GetComponent<ConquestProgress>().med13_killXFoes;
        if (PROGRESS_PERMANENT.GetComponent<ConquestProgress>().med12_killXTotalFoes >= 1000) {
            PROGRESS_PERMANENT.GetComponent<ConquestProgress>().AddNewMedal(12);
        }

        // Medal 15 needs the checked entries of all four arrays to equal 3; each loop stops before
        // the last element and ends at the first mismatch.
        bool maxedOutWeapons = true;
        int[] chk = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Perks;
        for (int i = 0; i < (chk.Length - 1); i++) {
            if (chk[i] != 3) {
                maxedOutWeapons = false;
                break;
            }
        }
        chk = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Missiles;
        for (int i = 0; i < (chk.Length - 1); i++) {
            if (chk[i] != 3) {
                maxedOutWeapons = false;
                break;
            }
        }
        chk = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_BBalls;
        for (int i = 0; i < (chk.Length - 1); i++) {
            if (chk[i] != 3) {
                maxedOutWeapons = false;
                break;
            }
        }
        chk = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Probes;
        for (int i = 0; i < (chk.Length - 1); i++) {
            if (chk[i] != 3) {
                maxedOutWeapons = false;
                break;
            }
        }
        if (maxedOutWeapons) {
            PROGRESS_PERMANENT.GetComponent<ConquestProgress>().AddNewMedal(15);
        }


        // A win restores weapons only when mailEvent is 1 and w_Weapons_Stored is set; PlayerDeath
        // checks mailEvent alone.
        if (GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().mailEvent == 1 && GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().w_Weapons_Stored) {
            GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().RestoreWeapons();
        }

        // A nonzero idolLocation awards medal 4 and marks that idol in idolsDestroyed.
        if (GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().idolLocation != 0) {
            GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().AddNewMedal(4); 

            //Planets are [ A: 0, 1, 2] [B: 3, 4, 5] [C: 6, 7, 8] and so on

            int pType = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().planetToPlay;
            int iNum = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().idolLocation;
            // planetToPlay and idolLocation are both 1-based. Example: planet 2, idol 3 gives (2 -
            // 1) * 3 + (3 - 1) = 5.
            int index = (pType - 1) * 3 + (iNum - 1);
            GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().idolsDestroyed[index] = true;

            //Then Check if all 3 idols of the planet group are destroyed
            int checkGroup = (pType - 1) * 3;
            // checkGroup is the first of the planet's three slots; for planet 2 slots 3, 4 and 5
            // must all be set to award medal 11 and store the 0-based group.
            if (GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().idolsDestroyed[checkGroup] && 
                GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().idolsDestroyed[checkGroup + 1] && 
                    GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().idolsDestroyed[checkGroup + 2]) {
                GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().AddNewMedal(11); //When You conquer a planet!
                GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().planetGroupConquered = pType - 1; 
            }
        }

        GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().SpawnNewScene(3);
	}

    /// <summary>
    /// Returns true when obj lies outside the area between the Screen_BL and Screen_TR markers
    /// widened by 8 units per side, each edge then shifted by its offset. The tests are strict:
    /// with Screen_BL.x at 0 and offSet_L 0, x = -8 counts as off screen and x = -7.9 does not.
    /// </summary>
    public bool IsOffScreen(GameObject obj, float offSet_L, float offSet_R, float offSet_T, float offSet_B) {
        //Check Enemy Pos vs. Camera Pos
        Vector3 camPos_TR = GameObject.Find("Screen_TR").transform.position;
        Vector3 camPos_BL = GameObject.Find("Screen_BL").transform.position;

        float leftEdge = camPos_BL.x - 8f;
        float rightEdge = camPos_TR.x + 8f;
        float topEdge = camPos_TR.y + 8f;
        float bottomEdge = camPos_BL.y - 8f;
        
        if (obj.transform.position.x < rightEdge + offSet_R && obj.transform.position.x > leftEdge + offSet_L &&
            obj.transform.position.y < topEdge + offSet_T && obj.transform.position.y > bottomEdge + offSet_B) {
            //Still On The Screen!
        } else {
            //The Enemy is not on the camera. Remove it
            return true;
        }
        return false;
    }

    public void BeginPlayerDeathSequence() {
        StartCoroutine(PlayerDeath());
    }

    private IEnumerator PlayerDeath() {
        //1.) Mute the music
        //2.) Return To Main Map
        GameObject.Find("LevelBuilder").GetComponent<AudioSource>().volume = 0f;
        
        yield return new WaitForSeconds(2f);

        if (doTransitions) {
            GameObject.Find("Transitioner").GetComponent<Transition>().CloseTransition();                        
        }

        // Waits for the transition to finish before changing scenes; Transitioner is looked up
        // even when doTransitions is false, so that object has to exist.
        while (GameObject.Find("Transitioner").GetComponent<Transition>().transitioning) {
            yield return null;
        }

        PROGRESS_PERMANENT.GetComponent<ConquestProgress>().RestartMusic();
        PROGRESS_PERMANENT.GetComponent<ConquestProgress>().firstPlayThrough = false;

        PROGRESS_PERMANENT.GetComponent<ConquestProgress>().med5_deathCounter = 0;

        if (GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().mailEvent == 1) {
            GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().RestoreWeapons();
        }
        GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().SpawnNewScene(0);
    }

    /// <summary>
    /// The cast truncates toward zero, so x = 3.9 gives 3 (odd) and x = -0.5 gives 0 (even);
    /// negative odd values leave remainder -1 and also count as odd.
    /// </summary>
    private IEnumerator DoFiftyFifty() {
        while (true) {
            int xPos = (int)transform.position.x;

            if (xPos % 2 == 0) {
                ChanceIsEven = true;
            } else {
                ChanceIsEven = false;
            }
            yield return null;
        }
    }
}
