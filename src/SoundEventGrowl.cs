/*
 * Drives a monster encounter. Once trigger fires and the flare light measured by lights drops
 * below intensityThreshold, the growl sources are moved playDist from lights and played once. When
 * no growl is playing, monsterLoop starts, and its pitch and volume move toward endPitch and
 * endVol as the player nears the exit. If the light later rises above chaseAwayThreshold while
 * sound plays, disapparateSource plays and the monster audio is pushed up and stopped over
 * audioCancelFadeDuration.
 */
using UnityEngine;

public class SoundEventGrowl : MonoBehaviour {

	public AudioSource[] sources;
	public ExitTrigger trigger;
	public LightCounter lights;
	
	public float intensityThreshold = 0.4f;
	public float chaseAwayThreshold = 0.7f;
	public float playDist = 50;
	public float audioCancelFadeDuration = 0.5f;
	
	public AudioSource disapparateSource;
	
	public AudioSource monsterLoop;
	public AudioSource monsterRun;
	
	public GameObject exit;
	public GameObject player;
	
	private bool triggered = false;
	private bool canPlay = false;
	private bool audioFired = false;
	private bool audioCancelled = false;
	
	private float audioFiredTime;
	private float audioCancelStartTime;
	
	private float distToExit = 0;
	
	// Use this for initialization
	void Start () {
		trigger.Triggered += HandleTriggerTriggered;
		
		startPitch = monsterLoop.pitch;
		startVol = monsterLoop.volume;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (triggered && !canPlay && lights.LightIntensity < intensityThreshold)
		{
			canPlay = true;
			Debug.Log("enbabling audio play");
		}
		
		if (canPlay && !audioFired)
		{
			PlayAudio();
			audioFired = true;
			audioFiredTime = Time.time;
			Debug.Log("audioFired");
		}
		
		bool growlPlaying = false;
		
		foreach(AudioSource source in sources)
		{
			if (source.isPlaying)
			{
				growlPlaying = true;
				break;
			}
		}
		
		growlPlaying = growlPlaying || monsterLoop.isPlaying;
		
		// The time check keeps the loop from starting in the same frame the growls fired. The
		// player's distance when the loop starts becomes the zero point of the ramp.
		if (canPlay && audioFired && !growlPlaying && Time.time - audioFiredTime > 0)
		{
			monsterLoop.Play();
			distToExit = Vector3.Distance(exit.transform.position, player.transform.position);
		}
		
		if (distToExit > 0)
		{
			float currentDist = Vector3.Distance(exit.transform.position, player.transform.position);
			// Starting from 40 units, standing 10 units from the exit gives 0.75. Moving farther
			// away than the start clamps the value to 0.
			float vol = Mathf.InverseLerp(distToExit, 0, currentDist);
			
			monsterLoop.pitch = Mathf.Lerp(startPitch, endPitch, vol);
			monsterLoop.volume = Mathf.Lerp(startVol, endVol, vol);
		}
		
		if (audioFired && lights.LightIntensity > chaseAwayThreshold && !audioCancelled && growlPlaying)
		{
			audioCancelled = true;
			audioCancelStartTime = Time.time;
			
			disapparateSource.Play();
		}
		
		if (audioCancelled)
		{
			Debug.Log("audioCancelled");
			float val = Mathf.InverseLerp(0, audioCancelFadeDuration, Time.time - audioCancelStartTime);
			DisappateAudio(val);
			monsterRun.Stop();
		}
	}
	
	void HandleTriggerTriggered (object sender, System.EventArgs e)
	{
		triggered = true;
		Debug.Log("Trigger Set to true");
	}
	
	
	void PlayAudio()
	{
		foreach(AudioSource source in sources)
		{
			Vector3 dir = source.transform.position - lights.transform.position;
			// With the default playDist, a source 10 units east of lights ends up 50 units east.
			source.transform.position = lights.transform.position + (dir.normalized * playDist);
			source.Play();
			
		}
	}
	
	void DisappateAudio(float val)
	{
		foreach (AudioSource source in sources)
		{
			source.volume = Mathf.Lerp(1, 3, val);
			source.pitch = Mathf.Lerp(1, 3, val);
		}
		
		monsterLoop.volume = Mathf.Lerp(1, 3, val);
		monsterLoop.pitch = Mathf.Lerp(1, 3, val);
		
		// InverseLerp clamps, so val reaches exactly 1 once the fade time has passed.
		if (val == 1)
		{
			monsterLoop.Stop();
		}
	}
	
	private float startPitch;
	private float startVol;
	public float endPitch;
	public float endVol;
}
