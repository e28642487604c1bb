using UnityEngine;

public class SoundEvent : MonoBehaviour {

	public AudioSource[] sources;
	public ExitTrigger trigger;
	
	// Use this for initialization
	void Start () {
		trigger.Triggered += HandleTriggerTriggered;
	}

	/// <summary>
	/// Every source plays each time the trigger fires, which can repeat unless fireOnce is set.
	/// </summary>
	void HandleTriggerTriggered (object sender, System.EventArgs e)
	{
		foreach(AudioSource source in sources)
		{
			source.Play();
		}
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
