/*
 * Handles the main menu. On start it calls AdmobScript.BannerTC and zeroes the stored mode and
 * player selection keys. Each mode button shows an interstitial ad and the loading screen, then
 * loads its scene. The last two buttons open store pages in the browser.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class MainMenu : MonoBehaviour
{
    public GameObject Loading;
    void Start()
    {
        AdmobScript.BannerTC();
        // These keys are set back to 0 on every visit to the menu, so values stored there during
        // an earlier match do not carry into the next one.
        PlayerPrefs.SetInt("MyPlayer", 0);
        PlayerPrefs.SetInt("CPUPlayer", 0);
        PlayerPrefs.SetInt("Champ", 0);
        PlayerPrefs.SetInt("Quick", 0);
        PlayerPrefs.SetInt("VsMode", 0);

    }
    void Update()
    {
        
    }
    public void OnVsMode()
    {
        AdmobScript.instance.showInterstitial();
        Loading.SetActive(true);
        SceneManager.LoadScene("VS Mode");
    }
    public void OnChampMode()
    {
        AdmobScript.instance.showInterstitial();
        Loading.SetActive(true);
        SceneManager.LoadScene("Championship");
    }
    public void OnQuickMatch()
    {
        AdmobScript.instance.showInterstitial();
        Loading.SetActive(true);
        SceneManager.LoadScene("Quick");
    }
    public void OnRate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.robotboxing");
    }
    public void OnMoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en");
    }
}
