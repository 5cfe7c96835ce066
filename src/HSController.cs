/*
 * Persistent singleton that uploads player scores to a web endpoint and downloads the leaderboard.
 * Each upload coroutine fills the shared name3, score and uniqueID fields, signs name, score and
 * secretKey with Md5Sum, and sends them as query parameters in a GET request. Start performs one
 * upload as soon as the object starts. GetScores splits the downloaded text on semicolons into
 * onlineHighscore and then, on the tactical map, asks the Leaderboard object to rebuild its
 * entries.
 */
using System.Collections;
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

public class HSController : MonoBehaviour
{

    private static HSController instance;
    public string uniqueID;
    public string name3;
    private int score;

    //dummy data
    public string[] test_Names;
    public string[] dummy_Ranks;
    public string[] dummy_Forenames;
    public string[] dummy_Surnames;

    public static HSController Instance
    {
        get { return instance; }
    }

    private string secretKey = "YOUR_SECRET_KEY";
    private string addScoreURL = "highscores.example/addscore.php?";
    private string highscoreURL = "highscores.example/display.php";

    public string[] onlineHighscore;
    
    public bool standAlone;

    /// <summary>
    /// DontDestroyOnLoad runs before the duplicate check, so the first instance survives scene
    /// loads, while any later copy destroys its own GameObject and Instance keeps pointing at the
    /// first.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        if (instance == null)
            instance = this;
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }
    }

    void Start()
    {
        startPostScores();
    }

    public void startGetScores()
    {
        StartCoroutine(GetScores());
    }

    public void startPostScores()
    {
        StartCoroutine(PostScores());
    }

    public void IntitializeLB(){
         StartCoroutine(InitializeLeaderboard());
    }

    /// <summary>
    /// Writes fixed values into the shared fields without sending anything; the next upload
    /// coroutine overwrites all three.
    /// </summary>
    public void updateOnlineHighscoreData()
    {
        uniqueID = "123456789";
        name3 = "Testname";
        score = 1000;
    }

    /// <summary>
    /// Returns the MD5 of the UTF-8 bytes as 32 lowercase hex characters: each of the 16 bytes
    /// becomes two digits, e.g. 10 gives "a", padded to "0a", so the final PadLeft never adds
    /// anything.
    /// </summary>
    public string Md5Sum(string strToEncrypt)
    {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
        return hashString.PadLeft(32, '0');
    }

    public void LogPlayerScore(){
        StartCoroutine(DoLogPlayerScore());
    }

    IEnumerator DoLogPlayerScore(){
        // Needs a GameObject named PROGRESS_PERMANENT carrying ConquestProgress; the uploads
        // started by LogPlayerScore and Start both read name and score from it.
        name3 = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().playerName;
        score = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().playerScore;

        uniqueID = SystemInfo.deviceUniqueIdentifier;
        // The signed text is name, then score, then key, e.g. name "Ann" and score 1000 give
        // "Ann1000" followed by the key; uniqueID is sent but not signed.
        string hash = Md5Sum(name3 + score + secretKey);
        // Only the name is URL-escaped, while uniqueID and score go into the query as they are.
        string post_url = addScoreURL + "uniqueID=" + uniqueID + "&name=" + WWW.EscapeURL(name3) + "&score=" + score + "&hash=" + hash;
        // Post the URL to the site and create a download object to get the result.
        WWW hs_post = new WWW("http://" + post_url);
        yield return hs_post; // Wait until the download is done
        if (hs_post.error != null)
        {
            print("There was an error posting the high score: " + hs_post.error);
        }
        yield return null;
    }

    IEnumerator PostScores()
    {
        name3 = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().playerName;
        score = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().playerScore;
        uniqueID = SystemInfo.deviceUniqueIdentifier;
        string hash = Md5Sum(name3 + score + secretKey);
        // The URL is complete before the first yield, so later writes to the shared fields by
        // another coroutine cannot change this request.
        string post_url = addScoreURL + "uniqueID=" + uniqueID + "&name=" + WWW.EscapeURL(name3) + "&score=" + score + "&hash=" + hash;
        // Post the URL to the site and create a download object to get the result.
        WWW hs_post = new WWW("http://" + post_url);
        yield return hs_post; // Wait until the download is done
        if (hs_post.error != null)
        {
            print("There was an error posting the high score: " + hs_post.error);
        }
        yield return null;
    }

    // remember to use StartCoroutine when calling this function!
    IEnumerator GetScores()
    {
        string url = "http://" + highscoreURL;
        WWW hs_get = new WWW(url);
        yield return hs_get;

        // On failure onlineHighscore keeps its previous contents, and the leaderboard refresh
        // below still runs.
        if (hs_get.error != null)
        {
        }
        else
        {
            var help = hs_get.text;
            onlineHighscore = help.Split(';');
		}

        // Refreshes only in the TacticalMap phase, and then needs a GameObject named Leaderboard
        // with a Leaderboard_Standalone component.
        if(GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().game_Phase == ConquestProgress.GPhase.TacticalMap){
            GameObject.Find("Leaderboard").GetComponent<Leaderboard_Standalone>().getScrollEntrys();
        }
    }

    //dummy data
    IEnumerator InitializeLeaderboard()
    {

        int testCount = 200;
        // Stops at testCount - 1, so 199 dummy entries are posted, with IDs DummyPlayer_0 to
        // DummyPlayer_198.
        for (int i = 0; i < testCount - 1; i++)
        {

            // The integer Random.Range excludes its upper bound, so every index is valid, but each
            // dummy array must be non-empty.
            name3 = dummy_Ranks[UnityEngine.Random.Range(0,dummy_Ranks.Length)]
                + " "
                + dummy_Forenames[UnityEngine.Random.Range(0,dummy_Forenames.Length)]
                  + " "
                  + dummy_Surnames[UnityEngine.Random.Range(0,dummy_Surnames.Length)];
            
                  score = UnityEngine.Random.Range(0,100000);
                  
                  uniqueID = "DummyPlayer_" + i;
                  string hash = Md5Sum(name3 + score + secretKey);

            string post_url = addScoreURL + "uniqueID=" + uniqueID + "&name=" + WWW.EscapeURL(name3) + "&score=" + score + "&hash=" + hash;
            // Post the URL to the site and create a download object to get the result.
            WWW hs_post = new WWW("http://" + post_url);
            // Each post waits for the previous one to finish, so the dummy requests go out one at
            // a time.
            yield return hs_post; // Wait until the download is done
            if (hs_post.error != null)
            {
                print("There was an error posting the high score: " + hs_post.error);
            }
        }
        yield return null;
    }
}
