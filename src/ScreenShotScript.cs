using UnityEngine;

public class ScreenShotScript : MonoBehaviour {

	private int imageName;

    public int resolutionX = 2;

	// Use this for initialization
	void Start () 
	{
		// Starts from the saved count, or 0 if none is saved.
		imageName = PlayerPrefs.GetInt("ImageName");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.F))
		{
			imageName += 1;
			// Saved on every press so the count survives restarts.
			PlayerPrefs.SetInt("ImageName",imageName);

			print("meknvlkefnvldknv");
		}
	}
	
	void OnMouseDown ()
    {

    }

    
}
