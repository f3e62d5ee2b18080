using UnityEngine;

public class BRAVELINCameraSwitcher : MonoBehaviour {
	private GameObject[] cameras;
	private int actCamera=0;
	//Script for switching between camera is very easy, this script is for 
        //scene that has more that 2 camers, to switch between all the cameras.
	// Use this for initialization
	void Start () {
		// Collected once; cameras tagged later are not seen.
		cameras=GameObject.FindGameObjectsWithTag("MainCamera");	
	}
	
	// Update is called once per frame
	void Update () {
	if(Input.GetKeyDown(KeyCode.C))
		{
		     // Steps forward one camera; assumes only the current one is enabled.
		     if(actCamera < cameras.Length -1)
			{
				cameras[actCamera].GetComponent<Camera>().enabled = false;
				cameras[actCamera+1].GetComponent<Camera>().enabled = true;
				actCamera = actCamera+1;
				return;
			}
			else 
			{
				// Wraps from the last camera to the first; with no tagged cameras this indexes -1
				// and throws.
				actCamera=0;
				cameras[cameras.Length-1].GetComponent<Camera>().enabled = false;
				cameras[0].GetComponent<Camera>().enabled=true;
				
			}
		}	
	}
}
