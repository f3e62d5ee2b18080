/*
 * Runs a boxing match scene's setup, results and navigation. On start it enables the player's
 * selected boxer and one random, different enemy boxer. LevelComplete and LevelFailed show the
 * result dialogs, hide the pause button and show an interstitial ad. The button handlers pause,
 * resume, restart or change scenes through Time.timeScale and SceneManager. The class reads
 * Appcontroller's static selections and writes SelectedLevel and the stored UnlockedBoxers count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class GameManager1 : MonoBehaviour {
    public GameObject LevelCompleteDialogue;
    public GameObject LevelFailedDialogue;
    public GameObject PausedDialogue;
    public GameObject LevelFailedDialogue2;
    public GameObject LevelCompleteRate;
    public GameObject Agent;
    public GameObject AgentMelee;
    public GameObject RCam;
    public GameObject Rcanvas;
    public GameObject AgentCanvas;
    public GameObject AgentCamera;
    public GameObject Cf2Canvas;
    public GameObject SittingButton;
    public GameObject CarLeaveButton;
    public GameObject CarDoor;
    public Image Joystick1;
    public Image Joystick2;
    public GameObject[] PlayerBoxers;
    public GameObject[] EnemyBoxers;
    public GameObject[] CarDoors;
    public int CarId;
    public int a;
    public int EnemyBoxerIndex;
    public GameObject Arrow;
    public GameObject ArrowPosition; 
    public GameObject[] policeCars;
    public GameObject GM;
    public GameObject WpContainer;
    public GameManager1 GameMan;
    public GameObject[] SpawnPoints;
    public GameObject[] Levels;
    public Text Timee;
    public GameObject ITSspawnerr;
    public GameObject[] Enemies;
    public GameObject[] Loadings;
    public GameObject LevelFailedBG1;
    public GameObject LevelFailedBg2;
    public GameObject PauseButton;
    public GameObject Loading;

    public float LevelTime = 1.0f;
    void Start () 
    {
        // Time.timeScale is global and survives scene loads, so a pause left at 0 in an earlier
        // scene is undone here.
        Time.timeScale = 1.0f;
        // Rerolls until the enemy differs from the player's boxer. The integer Random.Range
        // excludes its upper bound, so indexes run from 0 to 3. For example, SelectedBoxer 2 with
        // a first roll of 2 forces another roll.
        do
        {
            EnemyBoxerIndex = Random.Range(0, 4);
        }while (EnemyBoxerIndex == Appcontroller.SelectedBoxer);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Hides every enemy except the chosen one, so EnemyBoxers needs four entries.
        for (int i = 0; i < 4; i++)
        {
            if (i != EnemyBoxerIndex)
                EnemyBoxers[i].SetActive(false);
        }
        PlayerBoxers[Appcontroller.SelectedBoxer].SetActive(true);
        Debug.Log(Appcontroller.SelectedBoxer);
    }
    void Update () {
    }
    public void LevelComplete()
    {
        // GetInt returns 0 for a missing key, so the first two wins (counts 0 and 1) show the
        // plain dialog and the third win (count 2) onward shows the rating dialog. Both paths add
        // one to the count.
        if (PlayerPrefs.GetInt("UnlockedBoxers") >= 2)
        {
            LevelCompleteRate.SetActive(true);
            PlayerPrefs.SetInt("UnlockedBoxers", PlayerPrefs.GetInt("UnlockedBoxers") + 1);
            PlayerPrefs.Save();
        }
        else
        {
            LevelCompleteDialogue.SetActive(true);
            PlayerPrefs.SetInt("UnlockedBoxers", PlayerPrefs.GetInt("UnlockedBoxers") + 1);
            PlayerPrefs.Save();
        }
        
        PauseButton.SetActive(false);
        // Even boxer indexes show one ad provider and odd indexes show the other.
        if (Appcontroller.SelectedBoxer %2 == 0)
        {
            UnityAdsHelper.ShowAd();
        }
        else
        {
            AdmobScript.instance.showInterstitial();
        }  
    }
    public void LevelFailed()
    {
        LevelFailedDialogue.SetActive(true);
        LevelFailedBG1.SetActive(true);
        LevelFailedBg2.SetActive(true);
        PauseButton.SetActive(false);
        // Random.Range(1, 3) returns 1 or 2, giving an even split between the two ad providers.
        if (Random.Range(1, 3) == 2)
        {
            UnityAdsHelper.ShowAd();
        }
        else
        {
            AdmobScript.instance.showInterstitial();
        }

        StopCoroutine(Failed());
    }

    public void OnSittingButton()
    {
        if (Appcontroller.SelectedLevel == 2)
        {
            AgentMelee.SetActive(false);
        }
        else
        {
            Agent.SetActive(false);

        }
        RCam.SetActive(true);
        Rcanvas.SetActive(true);
        // Unlike CarToControl, this disables the Canvas component rather than deactivating the
        // agent canvas object.
        AgentCanvas.GetComponent<Canvas>().enabled = false;
        AgentCamera.SetActive(false);
        Cf2Canvas.SetActive(false);
        Joystick1.GetComponent<Image>().enabled = false;
        Joystick2.GetComponent<Image>().enabled = false;
        SittingButton.SetActive(false);
        CarLeaveButton.SetActive(true);
    }
    public void OnCarLeaveButton()
    {
        if (Appcontroller.SelectedLevel == 2)
        {
            Debug.Log("Idhr");
            AgentMelee.SetActive(true);
            // The agent is placed at the CarDoors entry for CarIdToAssign, beside the car just
            // left.
            AgentMelee.transform.position = CarDoors[Appcontroller.CarIdToAssign].transform.position;

        }
        else
        {
            Debug.Log("Idhr");

            Agent.SetActive(true);
            Agent.transform.position = CarDoors[Appcontroller.CarIdToAssign].transform.position;

        }
        RCam.SetActive(false);
        Rcanvas.SetActive(false);
        AgentCanvas.GetComponent<Canvas>().enabled = true;
        AgentCamera.SetActive(true);
        Cf2Canvas.SetActive(true);
        Joystick1.GetComponent<Image>().enabled = true;
        Joystick2.GetComponent<Image>().enabled = true;
        SittingButton.SetActive(false);
        CarLeaveButton.SetActive(false);
    }
    public void OnNext()
    {
        AdmobScript.instance.showInterstitial();
        // Restored before the wait, because WaitForSeconds counts scaled time and would never
        // finish at 0.
        Time.timeScale = 1f;
        // SelectedLevel is static, so the increment outlives the scene load that justwait
        // performs.
        Appcontroller.SelectedLevel++;
        StartCoroutine(justwait());
        Loading.SetActive(true);
    }
    public void OnRestart()
    {
        Loading.SetActive(true);
        Time.timeScale = 1f;
        SceneManager.LoadScene("bOXER Selection");
    }
    public void OnHOme()
    {
        Loading.SetActive(true);
        if (Random.Range(1, 3) == 2)
        {
            AdmobScript.instance.showInterstitial();
        }
        else
        {
            UnityAdsHelper.ShowAd();
        }
        // Going home resets the level count to 1.
        Appcontroller.SelectedLevel = 1;
        SceneManager.LoadScene("Main Menu");
    }
    /// <summary>
    /// Started by OnNext, and the four-second wait passes while the Loading screen is shown.
    /// </summary>
    IEnumerator justwait()
    {
        LevelCompleteDialogue.SetActive(false);
        LevelFailedDialogue.SetActive(false);
        LevelFailedDialogue2.SetActive(false);
        yield return new WaitForSeconds(4);
        SceneManager.LoadScene("BOXER Selection");
    }
    public void OnPause()
    {
        // A timeScale of 0 stalls deltaTime-based movement and WaitForSeconds until OnResume sets
        // it back to 1.
        Time.timeScale = 0f;
        AdmobScript.instance.showInterstitial();
        PausedDialogue.SetActive(true);
        PauseButton.SetActive(false);
        Time.timeScale = 0;
    }
    public void OnResume()
    {
        PausedDialogue.SetActive(false);
        PauseButton.SetActive(true);
        Time.timeScale = 1f;
    }
    public void OnRate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.robotboxing");
    }
    /// <summary>
    /// When started as a coroutine, delays LevelFailed by two seconds of scaled time.
    /// </summary>
    public IEnumerator Failed()
    {
        yield return new WaitForSeconds(2);
        LevelFailed();
    }
}
