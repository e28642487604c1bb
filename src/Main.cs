/*
 * Runs the game flow: it locks the cursor, shows the start and start2 title images for
 * displayDuration each, and listens to the exit and glow stick triggers. Reaching the exit starts
 * an iTween tween from 0 to 1 that feeds HandleFade on each step and calls HandleComplete at the
 * end. OnGUI draws the overlay at that alpha and, after endPause, fades in the end box and the
 * restart button. Escape quits and Enter reloads level 0 at any time.
 */
using UnityEngine;
using System.Collections;

public class Main : MonoBehaviour {
	public float fadeDuration = 2.0f;
	public float endPause = 2.0f;
	
	public ExitTrigger exit;
	public ExitTrigger glowStickTrigger;
	public GameObject player;
	public Footsteps footsteps;
	public GlowStick glowstick;
	
	public Texture2D overlay;
	private bool ended = false;
	
	private float endPauseStartTime;
	
	private float fadeVal = 0.0f;
	
	private bool startMessage = true;
	private bool startMessage2 = false;
	public float displayDuration = 3.0f;
	public GUISkin GUITitle;
	
	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 30;
		exit.Triggered += HandleExitTriggered;
		glowStickTrigger.Triggered += HandleGlowStickTrigger;
		Screen.lockCursor = true;
		Screen.showCursor = false;
		StartCoroutine(SwitchStartTitle());
	}
	
	IEnumerator SwitchStartTitle() {
		yield return new WaitForSeconds(displayDuration);
		startMessage = false;
		startMessage2=true;
		StartCoroutine(EndStartTitle());
	}
	
	IEnumerator EndStartTitle() {
		yield return new WaitForSeconds(displayDuration);
		startMessage2 = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.T))
		{
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		
		if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
		{
			Application.LoadLevel(0);
		}
	}
	
	void HandleExitTriggered (object sender, System.EventArgs e)
	{
		// iTween calls HandleFade and HandleComplete by name on this GameObject, so renaming
		// either one stops the fade from working.
		iTween.ValueTo(gameObject, iTween.Hash("to", 1, "from", 0, "onUpdate", "HandleFade", "onComplete", "HandleComplete", "time", fadeDuration,"easetype", iTween.EaseType.easeOutQuad));
		ended = true;
		Screen.showCursor = true;
		Screen.lockCursor = false;
		player.SendMessage("GameOver");
	}
	
	void HandleGlowStickTrigger (object sender, System.EventArgs e)
	{
		glowstick.Fade();
	}
	
	void OnGUI()
	{
		
		if(startMessage)
		{
			Texture2D t = GUITitle.GetStyle("start").normal.background;
			// Centres the texture: on a 1280-wide screen a 512-wide image starts at x 384.
			GUI.Box(new Rect((Screen.width - t.width) * 0.5f, (Screen.height - t.height) * 0.5f, t.width, t.height), string.Empty, GUITitle.GetStyle("start"));
		}
		if(startMessage2)
		{
			Texture2D t = GUITitle.GetStyle("start").normal.background;
			// The rect is sized from start's background even though start2's style is drawn.
			GUI.Box(new Rect((Screen.width - t.width) * 0.5f, (Screen.height - t.height) * 0.5f, t.width, t.height), string.Empty, GUITitle.GetStyle("start2"));
		}

		if (!ended)
			return;
		
		GUI.color = new Color(1, 1, 1, fadeVal);
		
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), overlay);
		
		if (showText)
		{
			if (endPauseStartTime + endPause < Time.time)
			{
				// Text alpha climbs by 0.5 per second, so it is fully visible 2 seconds after the
				// pause ends.
				textFadeVal += 0.5f * Time.deltaTime;
				textFadeVal = Mathf.Clamp01(textFadeVal);
			}
			GUI.color = new Color(1, 1, 1, textFadeVal);
			
			Texture2D t = GUITitle.box.normal.background;
			GUI.Box(new Rect((Screen.width - t.width) * 0.5f, (Screen.height - t.height) * 0.5f, t.width, t.height), string.Empty, GUITitle.box);
			
			t = GUITitle.button.normal.background;
			if (GUI.Button(new Rect((Screen.width - t.width) * 0.5f, (Screen.height * 0.5f) + 150, t.width, t.height), string.Empty, GUITitle.button))
			{
				Application.LoadLevel(0);
			}
		}
	}
	
	public void HandleFade(float val)
	{
		fadeVal = val;
		
		// Footsteps fade out as the overlay fades in: at fadeVal 0.25 the master volume is 0.75.
		footsteps.masterVolume = Mathf.Clamp01(1 - fadeVal);
	}
	
	public void HandleComplete()
	{
		showText = true;
		endPauseStartTime = Time.time;
		
		// Deactivates the whole player hierarchy once the screen is covered.
		player.SetActiveRecursively(false);
	}
	
	private float textFadeVal = 0;
	private bool showText = false;
}
