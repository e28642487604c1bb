/*
 * Echoes the player's footsteps from an audio source held followDist behind the player. The echo
 * starts followDelay seconds after the player's Footsteps reports movement and stops a randomised
 * delay after it stops. Start disables the component, and the trigger callbacks enable it only
 * while the player is inside. The two coroutines gate canPlay, and FixedUpdate plays a step
 * whenever stepTime has passed since the last one.
 */
using UnityEngine;
using System.Collections;

public class FollowSteps : MonoBehaviour {
	
	public AudioClip[] steps;
	public GameObject sourceObj;
	private AudioSource sourceAudio;
	public CharacterController player;
	public Footsteps playerFootSteps;
	
	private float previous;
	private int index;
	
	private bool moving = false;
	private bool canPlay = false;
	
	public Transform refTrans;
	private Vector3 refDirection;
	
	public float walkTime = 0.3f;
	public float sprintTime = 0.2f;
	public float walkVolume = 0.4f;
	public float sprintVolume = 0.6f;
	public float sprintPitchOffset = 0.5f;
	public float followDist = 50;
	public float followDelay = 0.5f;
	public float followStopDelay = 0.5f;
	
	private float delayStartTime;
	
	public float masterVolume = 1;
	
	private float stepTime;
	private float sprintSpeed;

	// Use this for initialization
	void Start () {
		previous = Time.time;	
		sourceAudio = sourceObj.audio;
		refDirection = refTrans.forward;
		
		enabled = false;
	}
	
	void FixedUpdate () {
		//Calculate step cooldown time
		sprintSpeed = Mathf.InverseLerp(90, 360, player.velocity.sqrMagnitude);
		stepTime = Mathf.Lerp(walkTime, sprintTime, sprintSpeed);
		
		// refDirection is read once in Start, so the offset keeps a fixed world direction.
		sourceAudio.transform.position = player.transform.position + (refDirection * -followDist);
		
		// On the rising edge the pending stop is cancelled and return skips this tick's step. On
		// the falling edge canPlay stays true until WaitForStop ends, so echoes trail on briefly.
		if (playerFootSteps.Moving && !moving)
		{
			moving = true;
			index = 0;
			StopCoroutine("WaitForStop");
			StartCoroutine("WaitForMovement");
			Debug.Log("WaitingForStart");
			return;
		}
		else if (!playerFootSteps.Moving && moving)
		{
			StopCoroutine("WaitForMovement");
			StartCoroutine("WaitForStop");
			Debug.Log("WaitingForStop");
			moving = false;
		}
		
		if (stepTime < Time.time - previous  && canPlay)
		{
			PlayStep();
		}
	}
	
	IEnumerator WaitForMovement()
	{
		yield return new WaitForSeconds(followDelay);
		canPlay = true;
		PlayStep();
		Debug.Log("Starting");
	}
	
	IEnumerator WaitForStop()
	{
		yield return new WaitForSeconds(followStopDelay * Random.Range(0.4f, 1));
		canPlay = false;
		Debug.Log("Stopping");
	}
	
	void PlayStep()
	{
		previous = Time.time;
		
		int newIndex = index;
		// The loop ends only on a different index, so steps needs at least two clips. Because
		// index was reset to 0, the first step never uses clip 0.
		while(newIndex == index && newIndex % 2 == index % 2)
		{
			newIndex = Random.Range(0, steps.Length);
		}
		
		index = newIndex;
		
		AudioClip step = steps[index];
		
		sourceAudio.pitch = Random.Range(0.8f, 1.2f) + Mathf.Lerp(0.0f, sprintPitchOffset, sprintSpeed);
		sourceAudio.volume = Mathf.Lerp(walkVolume, sprintVolume, sprintSpeed) * masterVolume;
		sourceAudio.PlayOneShot(step);
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			enabled = true;	
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			enabled = false;	
		}
	}
}
