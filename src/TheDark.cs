using UnityEngine;

public class TheDark : MonoBehaviour {

	public AIEvent smallRocks;
	public AIEvent smallRocksB;
	
	// Use this for initialization
	void Start () {
		// Each AIEvent plays its audio whenever its own trigger fires.
		smallRocks.trigger.Triggered += smallRocks.HandleTrigger;
		smallRocksB.trigger.Triggered += smallRocksB.HandleTrigger;
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/// <summary>
/// Serializable so its fields show in the inspector as part of TheDark.
/// </summary>
[System.Serializable]
public class AIEvent
{
	public ExitTrigger trigger;
	public AudioSource audio;
	
	public void HandleTrigger(object sender, System.EventArgs e)
	{
		audio.Play();
	}
}
