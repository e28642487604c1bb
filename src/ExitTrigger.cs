using UnityEngine;

public class ExitTrigger : MonoBehaviour {
	
	public event System.EventHandler<System.EventArgs> Triggered;
	
	public bool fireOnce = false;
	private bool fired = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Raises Triggered only for objects tagged Player; with fireOnce set, entries after the first
	/// are ignored.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (fireOnce && fired)
		{
			return;	
		}
		
		if (other.tag == "Player")
		{
			if (Triggered != null)
				Triggered(this, null);
			fired = true;
		}
	}
}
