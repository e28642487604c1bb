/*
 * A launched flare that slows its fall with a parachute force and flickers its light. After
 * burnTime seconds it fades its light, particles, lens flare and audio to zero over fadeTime.
 * Start records the starting values that the fade lerps from, so it must run before the first
 * Update. When the fade ends or the flare drops below yMin, the particles are stopped, and
 * Destruct waits for them to die before it spawns dummyFlare and removes the object.
 * LightIntensityScale gives the fade progress: 0 while burning, rising to 1.
 */
using UnityEngine;

public class Flare : MonoBehaviour {

	public float burnTime = 8;
	public float fadeTime = 5;
	public float yMin = -50;
	public float groundDrag = 0.6f;
	public GameObject dummyFlare;
	public Transform flareCartrigeTrans;
	public Light light;
	public float parachuteForce = 4;
	public float parachuteMinTime = 4;
	public float parachuteDrag = 0.4f;
	public float lightOffset = 1;
	public float lightIntensityFlickerRange = 5;
	public float lightMaxDelta;
	
	public ParticleSystem particles;
	public LensFlare lensFlare;
	
	private Vector3 lightStartPos;
	private float lightStartIntensity = 0;
	private float lightCurrentIntensity = 0;
	private Color particlesStartColor;
	private float particlesStartEmissionRate;
	private float lensFlareStartBrightness;
	private float lightIntensityScale = 0;

	private float startVol;

	private bool destroyed = false;
	
	private bool landed = false;
	
	private float startTime;
	
	// Use this for initialization
	void Start () {
		lightStartPos = light.transform.localPosition;
		lightStartIntensity = light.intensity;
		startTime = Time.time;
		particlesStartColor = particles.startColor;
		particlesStartEmissionRate = particles.emissionRate;
		lensFlareStartBrightness = lensFlare.brightness;
		startVol = audio.volume;
	}
	
	void FixedUpdate()
	{
		if (!landed)
		{
			// An angle under 90 degrees to straight down means the flare is falling. The force is
			// multiplied by mass, so it acts as the same upward acceleration whatever the mass.
			if (Vector3.Angle(rigidbody.velocity, Vector3.down) < 90)
			{
				rigidbody.AddForce(Vector3.up * parachuteForce * rigidbody.mass);
				rigidbody.drag = parachuteDrag;
			}
		}	
	}
	
	// Update is called once per frame
	void Update () {
		if (transform.position.y < yMin)
		{
			// Destruct returns early while particles are still alive, so this branch runs again
			// each frame until they finish.
			Destruct();
			particles.Stop();
			return;
		}
		
		float aliveTime = Time.time - startTime;
		if ((burnTime + fadeTime) < aliveTime)
		{
			Destruct();
			particles.Stop();
			return;
		}
		
		// Worked example: with start 8, range 5, maxDelta 3 and a roll of 4, the min gives 3, so 8
		// + 3 - 2.5 = 8.5. A roll of 1 gives 6.5.
		float delta = Mathf.Min(Random.Range(0, lightIntensityFlickerRange), lightMaxDelta);
		lightCurrentIntensity = lightStartIntensity + delta - (lightIntensityFlickerRange * 0.5f);
		
		light.intensity = lightCurrentIntensity;
		
		if (burnTime < aliveTime)
		{
			
			// With burn 8 and fade 5, fadeVal is 0.5 at 10.5 seconds and reaches 1 at 13.
			float fadeVal = Mathf.InverseLerp(burnTime, burnTime + fadeTime, aliveTime);
			lightIntensityScale = fadeVal;
			light.intensity = Mathf.Lerp(lightCurrentIntensity, 0, fadeVal);
			particles.startColor = Color.Lerp(particlesStartColor, Color.black, fadeVal);
			particles.emissionRate = Mathf.Lerp(particlesStartEmissionRate, 0, fadeVal);
			lensFlare.brightness = Mathf.Lerp(lensFlareStartBrightness, 0, fadeVal);
			
			audio.volume = Mathf.Lerp(startVol, 0, fadeVal);
		}
	}
	
	public float LightIntensityScale { get { return lightIntensityScale; }}
	
	void OnCollisionEnter()
	{
		rigidbody.drag = groundDrag;
		landed = true;
	}
	
	void OnCollisionStay(Collision colData)
	{
		if (light == null)
			return;
			
		light.transform.position = transform.position + lightStartPos + (Vector3.up * lightOffset * Random.Range(0.4f, 1.4f));
		
		foreach (ContactPoint contact in colData.contacts)
		{
		}
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.DrawLine(transform.position, transform.position + Vector3.down * 3);
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(transform.position, transform.position + rigidbody.velocity);
	}
	
	void Destruct()
	{
		if (particles.IsAlive())
		{
			return;	
		}
		enabled = false;
		Instantiate(dummyFlare, flareCartrigeTrans.position, flareCartrigeTrans.rotation);
		Destroy(gameObject);
	}
}
