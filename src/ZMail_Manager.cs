using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class ZMail_Manager : MonoBehaviour {

    public TextAsset txtFile_ZMails;
    private String[] txt_ZMails;

	public TextAsset txtFile_ZMails_Random;
	private String[] txt_ZMails_Random;

    int numPlanetsCompleted;

    /// <summary>
    /// Each value times 4 gives the first line of its mail in the prescribed file; 0 means no mail
    /// this time.
    /// </summary>
    public enum ZM { NoMail_LN001=0,
        M01_ENG_Intro_LN005 = 1,
        M02_GEN_AddedFunds_LN009 = 2,
        M03_ENG_TestUpgrades_LN013 = 3,
        M04_ENG_RemoveUpgrades_LN017 = 4,
        M05_HEC_HandyManIntro_LN021 =5,
        M06_INT_Intro_LN025 = 6,
        M07_INT_Sixteen_LN029 = 7,
        M08_GEN_WonderfulFunds2_LN033 = 8,
        M09_ENG_Chassis_LN037 = 9,
        M10_HEC_MissingCat_LN041 = 10,
        M11_ENG_TestUpgrades2_LN045 = 11,
        M12_ENG_RemoveUpgrades2_LN049 = 12,
        M13_GEN_DidMyBest_LN053 = 13,
        M14_INT_IdentifyIdols_LN057 = 14,
        M15_HEC_GotCat_LN061 = 15,
        M16_GEN_ZorgTakesOver_LN065 = 16,
        M17_JNK_JunkMessage1_LN069 = 17,
        M18_HEC_MoreRepairs_LN073 = 18,
        M19_GEN_ZorgIsWatching_LN077 = 19               

    };

    /// <summary>
    /// Indexed by numPlanetsCompleted; its length decides when prescribed mail gives way to random
    /// mail.
    /// </summary>
    public ZM[] zMails;

    /// <summary>
    /// Parallel to zMail_Portrait: one sender index picks both the name and the portrait.
    /// </summary>
    public string[] zMail_Senders;
    public Sprite[] zMail_Portrait;

    void Start()
    {
        //Split all sorts
        txt_ZMails = txtFile_ZMails.text.Split("\n"[0]);
        // In each line of both files, * becomes a line break and @ becomes the player's name.
        for (int i = 0; i < txt_ZMails.Length; i++)
        {
            txt_ZMails[i] = txt_ZMails[i].Replace("*", "\n");
            txt_ZMails[i] = txt_ZMails[i].Replace("@", GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().playerName);
        }

		txt_ZMails_Random = txtFile_ZMails_Random.text.Split("\n"[0]);
		for (int i = 0; i < txt_ZMails_Random.Length; i++)
		{
			txt_ZMails_Random[i] = txt_ZMails_Random[i].Replace("*", "\n");
			txt_ZMails_Random[i] = txt_ZMails_Random[i].Replace("@", GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().playerName);
		}


        // Read once here and used by both coroutines.
        numPlanetsCompleted = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().numPlanetsCompleted;

        if (numPlanetsCompleted < zMails.Length)
        {
			//If there's still a prescribed mail script
            StartCoroutine(DoPrescribedMail());
        }
        else
        {
			//If prescribed checks are done
            StartCoroutine(DoRandomizedMail());
        }
    }

    private IEnumerator DoPrescribedMail()
    {
        if (zMails[numPlanetsCompleted] != ZM.NoMail_LN001)
        {
            int text_Index = ((int)zMails[numPlanetsCompleted] * 4);

            int senderIndex = Int32.Parse(txt_ZMails[text_Index]);

            GameObject.Find("Text_ZM_From_Body").GetComponent<Text>().text = zMail_Senders[senderIndex];

            GameObject.Find("ZMail_Portrait").GetComponent<Image>().sprite = zMail_Portrait[senderIndex];

            GameObject.Find("Text_ZM_Subject_Body").GetComponent<Text>().text = txt_ZMails[text_Index + 1];
            GameObject.Find("Text_ZM_Mail_Body").GetComponent<Text>().text = txt_ZMails[text_Index + 2];
            GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().mailEvent = Int32.Parse(txt_ZMails[text_Index + 3]);


            // Only an OLD status is promoted to unread; any other status is left as it is.
            if( (GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().zMailStatus == ConquestProgress.MailState.OLD) )
            {
                GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().zMailStatus = ConquestProgress.MailState.UnExecuted_Unread;
            }
        }
        else
        {
            // No mail: the event is cleared and the status waits for new mail.
            GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().mailEvent = (int)ConquestProgress.MailEvents.NONE_0;
            GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().zMailStatus = ConquestProgress.MailState.AwaitingNewMail;
        }

        yield return null;
    }



    private IEnumerator DoRandomizedMail()
    {
		int rand_zm;

		//Prioritized Forced Mails (or not)
		if(numPlanetsCompleted == 35 || numPlanetsCompleted == 40)
		{
			rand_zm = 1;
		}else{
			//This is currently a 25% chance
			int chance = UnityEngine.Random.Range(0,4);
			// Range(0,4) gives 0 to 3, so three draws in four send no mail.
			if(chance > 0)
			{
				GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().mailEvent = (int)ConquestProgress.MailEvents.NONE_0;
				GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().zMailStatus = ConquestProgress.MailState.AwaitingNewMail;
				yield break; //bail from the coroutine early
			}
			// The pick runs from 2 to totalCount-1; with 40 lines that is 10 mails and a pick of 2
			// to 9, so mail 0 is never chosen and mail 1 only by the forced case.
			int totalCount = (txt_ZMails_Random.Length / 4);
			//Next, choose a random Zmail
			rand_zm = UnityEngine.Random.Range(2,totalCount);
		}

		int text_Index = ((int)rand_zm * 4);
			
		int senderIndex = Int32.Parse(txt_ZMails_Random[text_Index]);
		
		GameObject.Find("Text_ZM_From_Body").GetComponent<Text>().text = zMail_Senders[senderIndex];
		
		GameObject.Find("ZMail_Portrait").GetComponent<Image>().sprite = zMail_Portrait[senderIndex];
		
		GameObject.Find("Text_ZM_Subject_Body").GetComponent<Text>().text = txt_ZMails_Random[text_Index + 1];
		GameObject.Find("Text_ZM_Mail_Body").GetComponent<Text>().text = txt_ZMails_Random[text_Index + 2];
		GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().mailEvent = Int32.Parse(txt_ZMails_Random[text_Index + 3]);
		
		
		if( (GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().zMailStatus == ConquestProgress.MailState.OLD) )
		{
			GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().zMailStatus = ConquestProgress.MailState.UnExecuted_Unread;
		}
		yield break;
    }
}
