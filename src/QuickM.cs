/*
 * Runs a quick-match country selection screen. The player steps through eight country and flag
 * objects with the left and right buttons. Selecting shows the versus panel, picks a random CPU
 * country, saves both choices and a quick-match flag to PlayerPrefs, and loads the level scene two
 * seconds later. On first run the coin balance is set to 200.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public class QuickM : MonoBehaviour
{

    public GameObject[] PlayerCountries;
    public GameObject[] CPUCountries;
    public GameObject[] PlayerFlags;
    public GameObject[] CpuFlags;
	public static  int CPUCountryIndex;
    public static int PlayerCountryIndex = 0;
	public static int matchCount;
	public UnityEngine.UI.Text Coins;
	public GameObject SelectButton;
	public GameObject VS;
	public GameObject Arrow1;
	public GameObject Back;
	public GameObject Arrow2;
    
	void Start () {
		if (!PlayerPrefs.HasKey ("Coins")) {
			PlayerPrefs.SetInt("Coins",200);
		}
		Coins.text = PlayerPrefs.GetInt ("Coins") + "";
		// The static outlives the scene and CpuSelectAuto raises it, so each visit starts at the
		// first country, the one the scene shows.
		PlayerCountryIndex = 0;
	}
	
	
	void Update () {
		
	}


    public void PlayerOnLeft()
    {
        // Keeps the index within 0 to 7, so pressing left at the first country does nothing.
        if (PlayerCountryIndex > 0 && PlayerCountryIndex <= 7)
        {
            PlayerCountryIndex--;
            // All eight are hidden first, so only the current country and flag stay visible.
            for (int i = 0; i < 8; i++)
            {
                PlayerCountries[i].SetActive(false);
                PlayerFlags[i].SetActive(false);
            }
            PlayerCountries[PlayerCountryIndex].SetActive(true);
            PlayerFlags[PlayerCountryIndex].SetActive(true);
        }
    }
    public void PlayerOnRight()
    {
        if (PlayerCountryIndex >= 0 && PlayerCountryIndex < 7)
        {
            PlayerCountryIndex++;
            for (int i = 0; i < 8; i++)
            {
                PlayerCountries[i].SetActive(false);
                PlayerFlags[i].SetActive(false);
            }
            PlayerCountries[PlayerCountryIndex].SetActive(true);
            PlayerFlags[PlayerCountryIndex].SetActive(true);
        }
    }

    public void OnSelectButton()
    {
       
			VS.SetActive(true);
			Arrow1.SetActive(false);
			Arrow2.SetActive(false);
			Back.SetActive(false);
			CpuSelectAuto();
			SelectButton.SetActive(false);

    }
    public void CpuSelectAuto()
    {
        // Raised before saving, so MyPlayer is stored one-based: a shown index of 2 saves 3.
        PlayerCountryIndex++;
        // The integer overload excludes the upper bound, so the CPU index is 0 to 6.
        CPUCountryIndex = UnityEngine.Random.Range(0, 7);
        CPUCountries[CPUCountryIndex].SetActive(true);
        CpuFlags[CPUCountryIndex].SetActive(true);
        PlayerPrefs.SetInt("Quick",1);
		PlayerPrefs.SetInt("MyPlayer", PlayerCountryIndex);
		PlayerPrefs.SetInt("CPUPlayer", CPUCountryIndex);
        // The coroutine only delays the scene load, so the log lines below run at once.
        StartCoroutine(justwait());

		Debug.Log (PlayerPrefs.GetInt ("MyPlayer"));
		Debug.Log (PlayerPrefs.GetInt ("CPUPlayer"));
    }
    public IEnumerator justwait()
    {
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("Level Mode");
    }
    public IEnumerator WaitForLoadScene()
    {
        yield return new WaitForSeconds(4);
        CpuSelectAuto();
    }
	public void BackButton()
	{
		SceneManager.LoadScene ("Main");
	}
}
