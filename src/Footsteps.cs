/*
 * Plays a random clip from steps at an interval that shortens with the controller's speed, with
 * pitch and volume rising as it speeds up. Moving, which FollowSteps reads, is set when the player
 * starts moving on the ground and cleared only when movement input stops.
 */
using UnityEngine;

public class Footsteps : MonoBehaviour {

	public AudioClip[] steps;
	private float previous;
	private int index;
	public CharacterController controller;
	private bool moving = false;
	
	public float walkTime = 0.3f;
	public float sprintTime = 0.2f;
	public float walkVolume = 0.4f;
	public float sprintVolume = 0.6f;
	public float sprintPitchOffset = 0.5f;
	
	public float masterVolume = 1;
	
	private float stepTime;
	private float sprintSpeed;
	
	// Use this for initialization
	void Start () {
		previous = Time.time;	
	}
	
	void FixedUpdate () {
		
		bool hasMovement = Mathf.Abs(Input.GetAxisRaw("Horizontal")) > 0 || Mathf.Abs(Input.GetAxisRaw("Vertical")) > 0;
		
		//Calculate step cooldown time
		sprintSpeed = Mathf.InverseLerp(90, 360, controller.velocity.sqrMagnitude);
		// A squared speed of 90 or less gives the walk interval, and 360 or more gives the sprint
		// one. At 225 the factor is 0.5, so with the defaults the interval is 0.25 seconds.
		stepTime = Mathf.Lerp(walkTime, sprintTime, sprintSpeed);
		
		if (controller.velocity.sqrMagnitude > 0.2f && !moving && hasMovement && controller.isGrounded)
		{
			moving = true;
			index = 0;
			PlayStep();
		}
		
		if (!hasMovement)
		{
			moving = false;
		}
		
		if (stepTime < Time.time - previous  && moving)
		{
			PlayStep();
		}
	}
	
	void PlayStep()
	{
		previous = Time.time;
		
		int newIndex = index;
		while(newIndex == index && newIndex % 2 == index % 2)
		{
			newIndex = Random.Range(0, steps.Length);
		}
		
		index = newIndex;
		
		AudioClip step = steps[index];
		
		audio.pitch = Random.Range(0.8f, 1.2f) + Mathf.Lerp(0.0f, sprintPitchOffset, sprintSpeed);
		audio.volume = Mathf.Lerp(walkVolume, sprintVolume, sprintSpeed) * masterVolume;
		audio.PlayOneShot(step);
	}
	
	public bool Moving { get { return moving; }}
}
