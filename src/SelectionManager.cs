using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectionManager : MonoBehaviour
{
    public GameObject[] Boxers; 
	public GameObject[] LockedButtons; 
	public int BoxerID;
	public int UnlockedBoxers;	
	public GameObject NextButton;
	public GameObject LockedImage;
	public GameObject Loading;
	// Use this for initialization
	void Start ()
	{
		if(!PlayerPrefs.HasKey("UnlockedBoxers"))
		{
			//  Assigning Starting or default value for Unlocking boxer 
			
			PlayerPrefs.SetInt("UnlockedBoxers", 0);
			PlayerPrefs.Save();
			UnlockedBoxers = PlayerPrefs.GetInt("UnlockedBoxers");
			for(int i = 0; i <= UnlockedBoxers; i++)
			{
				LockedButtons[i].SetActive(false);
			}
		}
		else
		{
			UnlockedBoxers = PlayerPrefs.GetInt("UnlockedBoxers");
			// The bound is inclusive, so a stored value of 2 unlocks boxers 0, 1 and 2, and
			// LockedButtons needs more entries than that value.
			for(int i = 0; i <= UnlockedBoxers; i++)
			{
				LockedButtons[i].SetActive(false);
			}
		}
		Debug.Log(UnlockedBoxers);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// UnlockedBoxers holds the highest unlocked index, so any BoxerID above it is locked, and
		// hiding NextButton keeps OnSelectButton out of reach for it.
		if(BoxerID > UnlockedBoxers)
		{
			NextButton.SetActive(false);
			LockedImage.SetActive(true);
			
		}
		else
		{
			NextButton.SetActive(true);
			LockedImage.SetActive(false);		
		}
	}
	public void OnBoxer1()
	{
		// here disabled all game object of player
		for(int i = 0; i < 4; i++)
		{
			Boxers[i].SetActive(false);
		}
		// set active game boject of selected character
		Boxers[0].SetActive(true);
		BoxerID = 0;
	}
	public void OnBoxer2()
	{
		// here disabled all game object of player
		for(int i = 0; i < 4; i++)
		{
			Boxers[i].SetActive(false);
		}
		// set active game boject of selected character
		Boxers[1].SetActive(true);
		BoxerID = 1;
	}
	public void OnBoxer3()
	{
		// here disabled all game object of player
		for(int i = 0; i < 4; i++)
		{
			Boxers[i].SetActive(false);
		}
		// set active game boject of selected character
		Boxers[2].SetActive(true);
		BoxerID = 2;
	}
	public void OnBoxer4()
	{
		// here disabled all game object of player
		for(int i = 0; i < 4; i++)
		{
			Boxers[i].SetActive(false);
		}
		// set active game boject of selected character
		Boxers[3].SetActive(true);
		BoxerID = 3;
	}	
	public void OnSelectButton()
	{
		AdmobScript.instance.showInterstitial();
		Loading.SetActive(true);
		// SelectedBoxer is static, so the choice outlives the scene change below.
		Appcontroller.SelectedBoxer = BoxerID;
		SceneManager.LoadScene("bOXING");
	}
}
