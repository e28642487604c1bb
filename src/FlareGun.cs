/*
 * On a left click it spawns a flare at spawnPoint moving forward at speed and plays the fire clip.
 * When no bullets remain it plays emptyClip instead. Passing flareCheckTrigger sets
 * checkPointPassed.
 */
using UnityEngine;

public class FlareGun : MonoBehaviour {
	
	private float reloadTime = 1;
	public float speed = 0;
	public Transform spawnPoint;
	public GameObject flarePrefab;
	
	private bool reloading = false;
	private float reloadStartTime;
	
	public AudioClip emptyClip;
	
	public int numBullets;
	
	public ExitTrigger flareCheckTrigger;
	private bool checkPointPassed = false;
	
	// Use this for initialization
	void Start () {
		flareCheckTrigger.Triggered += HandleCheckTriggered;
	}

	void HandleCheckTriggered (object sender, System.EventArgs e)
	{
		checkPointPassed = true;
	}
	
	// Main sends GameOver at the exit; the gun stops firing.
	void GameOver()
	{
		enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (reloading)
			return;
		
		if (Input.GetMouseButtonDown(0))
			Fire();
	}
	
	void Fire()
	{
		if (numBullets < 1 && !checkPointPassed)
		{
			
		}
		
		if (numBullets > 0)
		{
			GameObject go = Instantiate(flarePrefab, spawnPoint.position, spawnPoint.rotation) as GameObject;
			Flare flare = go.GetComponent<Flare>();
			Rigidbody rb = go.GetComponent<Rigidbody>();
			rb.velocity = spawnPoint.forward * speed;
			audio.PlayOneShot(audio.clip);
		}
		else
		{
			audio.PlayOneShot(emptyClip);
		}
		
		// The count drops on every call, dry clicks included, so it can go below zero. Only a
		// positive count spawns a flare.
		numBullets--;
	}
}
