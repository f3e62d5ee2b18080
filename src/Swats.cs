using UnityEngine;
using Invector;
public class Swats : MonoBehaviour {
	public GameObject Agent;
	public GameObject Controller;
	public Animator AIControl;
	public GameObject SwatsShooting;
	public GameObject AI;
	public float DistanceFromAgent;
	public v_AIController ABC;
	public GameObject Gun;
	public GameObject Muzzle;
	// Use this for initialization
	void Start () {
		ABC = GetComponent<v_AIController> ();
		AIControl = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		// This runs every frame; at 50 health or less it reloads the melee controller from
		// Resources and stops shooting.
		if (ABC.currentHealth <= 50) {
			AIControl.runtimeAnimatorController = Resources.Load ("Invector_MeleeCombatv2") as RuntimeAnimatorController;
			Gun.SetActive (false);
			Muzzle.GetComponent<swatsShooting> ().enabled = false;
			// Disabling does not stop InvokeRepeating, so the shots are cancelled too.
			Muzzle.GetComponent<swatsShooting> ().CancelInvoke ("Fire");
		}
		// Always turns to face Agent.
		transform.LookAt (Agent.transform.position);
	}
}
