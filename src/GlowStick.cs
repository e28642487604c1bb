using UnityEngine;

public class GlowStick : MonoBehaviour {
	
	public Light glow;
	public float fadeTime = 0;
	float startIntensity;
	float fadeStart;
	bool fading = false;

	// Use this for initialization
	void Start () {
		startIntensity = glow.intensity;
	}
	
	// Update is called once per frame
	void Update () {
		if (fading)
		{
			// Lp goes from 0 to 1 over fadeTime after Fade; with fadeTime 4, two seconds in gives
			// half intensity.
			float lp = Mathf.InverseLerp(0, fadeTime, Time.time - fadeStart);
			glow.intensity = Mathf.Lerp(startIntensity, 0, lp);
		}
	}
	
	public void Fade()
	{
		fadeStart = Time.time;
		fading = true;	
	}
}
