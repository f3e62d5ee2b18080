using UnityEngine;

public class swatsShooting : MonoBehaviour {

	// Use this for initialization
	public GameObject Bullet;
	public GameObject Agent;
	public float Thrust = 10;
	void Start () 
	{
		// First shot after one second, then one every four seconds.
		InvokeRepeating("Fire",1,4);
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
	public void Fire()
	{
		// Each shot is a fresh clone of the Bullet prefab.
		GameObject shot = Instantiate(Bullet, transform.position, transform.rotation);
		
		shot.GetComponent<Rigidbody>().AddForce(transform.forward * Thrust);
	}
}
