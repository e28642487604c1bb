/*
 * Measures flare light at this object's position as the brightest value over every Flare in the
 * scene.
 */
using UnityEngine;

public class LightCounter : MonoBehaviour {
	
	bool updated = false;
	
	private float lightIntesity;
	
	public AnimationCurve lightFalloff;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void LateUpdate()
	{
		updated = false;
	}
	
	public float LightIntensity { get 
				{ 
				if (updated)
					return lightIntesity;
				
				Flare[] flares = (Flare[])FindSceneObjectsOfType(typeof(Flare));
				
				float lightIntensity = 0;
				foreach(Flare f in flares)
				{
					float dist = Vector3.Distance(f.transform.position,  transform.position);
					float maxDist = f.light.range;
					// Distance is taken as a fraction of the flare's light range: 5 units from a
					// range-10 light gives 0.5. That value goes through lightFalloff and is then
					// scaled by one minus the flare's fade.
					float val = Mathf.InverseLerp(0, maxDist, dist);
					float lightLevel = lightFalloff.Evaluate(val);
					lightLevel *= (1-f.LightIntensityScale);
					lightIntensity = Mathf.Max(lightIntensity, lightLevel);
				}
				
				lightIntesity = lightIntensity;
				return lightIntesity;
				}}
}
