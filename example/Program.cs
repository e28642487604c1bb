// The engine's part: lays level 0 out in code as its scene would (art is blank: a texture is its size, a clip its
// name and length), runs its frames, and takes typed commands, one a line.
using System;
using System.Linq;
using UnityEngine;

// Stands in for the engine's first-person controller: moves by the raw axes at the speed that move gives.
public class Controller : MonoBehaviour {
	/// <summary>
	/// Static, so it holds across every Controller and across level reloads. The move command sets
	/// it each time, with 10 when no speed is given; the tests sprint at 19.
	/// </summary>
	public static float speed = 10;

	void Update () {
		// Input.axes holds these values between frames until the next move command. Normalizing
		// keeps a diagonal from being faster: move 1 1 gives about (0.71, 0, 0.71) before the
		// speed is applied.
		Vector3 axes = new Vector3(Input.GetAxisRaw("Horizontal"), 0, Input.GetAxisRaw("Vertical"));
		// Update sees a deltaTime of 1/30, so speed 10 moves 0.33 units a frame. Build adds the
		// CharacterController before this script, so the lookup finds it.
		gameObject.GetComponent<CharacterController>().Move(axes.normalized * speed * Time.deltaTime);
	}
}

public static class Program {
	/// <summary>
	/// A new GameObject joins the scene as soon as it is made. The parent is set before
	/// localPosition, so x, y and z count from the parent's position when there is one.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z, Transform parent = null) {
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// The clip's length sets how long isPlaying stays true after Play: clip length divided by
	/// pitch, or without end when loop is on.
	/// </summary>
	static AudioSource Source(GameObject go, string clip, float length = 1) {
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = new AudioClip(clip, length);
		return source;
	}

	/// <summary>
	/// Width, height and depth are full extents, centred on the object's position.
	/// </summary>
	static Collider Box(GameObject go, float width, float height, float depth, bool trigger) {
		Collider box = go.AddComponent<Collider>();
		box.size = new Vector3(width, height, depth);
		box.isTrigger = trigger;
		return box;
	}

	// A trigger box across the corridor.
	static ExitTrigger Trigger(string name, float z, bool fireOnce = false) {
		// The box is 10 wide and 4 tall across the corridor at y 1, and 1 deep along z. The player
		// walks along z, so its 1-deep box first overlaps this one once the player passes z minus
		// 1.
		GameObject go = Make(name, 0, 1, z);
		Box(go, 10, 4, 1, true);
		ExitTrigger trigger = go.AddComponent<ExitTrigger>();
		trigger.fireOnce = fireOnce;
		return trigger;
	}

	/// <summary>
	/// The name is both the key that GUISkin.GetStyle matches and the text that GUI lines carry,
	/// such as "box start".
	/// </summary>
	static GUIStyle Style(string name, int width, int height) {
		GUIStyle style = new GUIStyle { name = name };
		style.normal.background = new Texture2D(width, height) { name = name };
		return style;
	}

	public static void Build() {
		// Centre z 100 and depth 300 make the floor span z -50 to 250, with its top at y 0. It has
		// no Rigidbody, so physics lifts falling flares onto it.
		Box(Make("Ground", 0, -0.5f, 100), 20, 1, 300, false);
		// These four 0.3 s clips, step1 to step4, are shared by the player's Footsteps and the
		// follower.
		AudioClip[] steps = Enumerable.Range(1, 4).Select(i => new AudioClip("step" + i, 0.3f)).ToArray();

		GameObject player = Make("Player", 0, 1, 0);
		player.tag = "Player";
		CharacterController controller = player.AddComponent<CharacterController>();
		// At y 1 a height of 2 spans y 0 to 2. That meets the ground top without overlapping it,
		// because overlap needs a strict gap.
		controller.size = new Vector3(1, 2, 1);
		Source(player, "shot");
		Footsteps footsteps = player.AddComponent<Footsteps>();
		footsteps.steps = steps;
		footsteps.controller = controller;
		LightCounter lights = player.AddComponent<LightCounter>();
		// This curve runs from 1 at 0 down to 0 at 1. The light test expects 1 - distance / 20
		// near a fresh flare, and 20 is the flare light's range set below.
		lights.lightFalloff = AnimationCurve.Linear(0, 1, 1, 0);
		player.AddComponent<Controller>();

		// The flare is built in the scene and taken out as an asset further down. FlareGun then
		// makes clones of it.
		GameObject flareObj = Make("Flare", 0, 0, 0);
		flareObj.AddComponent<Rigidbody>();
		Box(flareObj, 0.2f, 0.2f, 0.2f, false);
		Source(flareObj, "flareBurn", 13);
		Flare flare = flareObj.AddComponent<Flare>();
		// AddComponent runs Awake at once while loop is still true. The loop and duration set next
		// only reach the clones, whose components Instantiate wakes again.
		flare.particles = flareObj.AddComponent<ParticleSystem>();
		flare.particles.loop = false;
		// Read after AddComponent<Flare>, so this picks up the burn and fade times that Flare
		// starts with.
		flare.particles.duration = flare.burnTime + flare.fadeTime;
		flare.lensFlare = flareObj.AddComponent<LensFlare>();
		// The light is a child of the flare, so Asset and Instantiate take it along with the
		// flare.
		flare.light = Make("FlareLight", 0, 0, 0, flareObj.transform).AddComponent<Light>();
		flare.light.intensity = 4;
		flare.light.range = 20;
		flare.lightMaxDelta = 5;
		flare.flareCartrigeTrans = Make("Cartridge", 0, 0, 0, flareObj.transform).transform;
		// The spent flare is made and then pulled out of the scene to serve as a prefab. The flare
		// test expects a SpentFlare(Clone) at the burnt-out flare's z.
		flare.dummyFlare = Engine.Asset(Make("SpentFlare", 0, 0, 0));
		// Taken out of Engine.objects, the prefab gets no Start, Update or physics of its own.
		Engine.Asset(flareObj);

		FlareGun gun = player.AddComponent<FlareGun>();
		gun.numBullets = 3;
		gun.speed = 12;
		// The spawn point is a child placed 0.5 up and 1 ahead of the player. LookRotation
		// normalizes (0, 1, 1) to about (0, 0.71, 0.71), which aims 45 degrees up the corridor.
		gun.spawnPoint = Make("SpawnPoint", 0, 0.5f, 1, player.transform).transform;
		gun.spawnPoint.rotation = Quaternion.LookRotation(new Vector3(0, 1, 1));
		gun.emptyClip = new AudioClip("empty", 0.2f);
		gun.flarePrefab = flareObj;

		// The player enters this trigger once past z 9, about 0.93 s into a walk at speed 10.
		ExitTrigger glowStickTrigger = Trigger("GlowStickTrigger", 10);
		GameObject glowObj = Make("GlowStick", 2, 0, 10);
		GlowStick glowstick = glowObj.AddComponent<GlowStick>();
		glowstick.glow = glowObj.AddComponent<Light>();
		glowstick.fadeTime = 4;
		gun.flareCheckTrigger = Trigger("FlareCheckTrigger", 15);

		// The player enters this trigger past z 19, about 1.93 s in. The door sound test checks
		// for nothing at 1.8 s and one play by 2.2 s.
		ExitTrigger doorTrigger = Trigger("DoorTrigger", 20);
		SoundEvent door = Make("Door", 3, 1, 20).AddComponent<SoundEvent>();
		door.trigger = doorTrigger;
		door.sources = new[] { Source(door.gameObject, "door", 2) };

		TheDark dark = Make("TheDark", 0, 0, 0).AddComponent<TheDark>();
		// The rock triggers at z 25 and z 30 are entered around 2.43 s and 2.93 s into a walk.
		dark.smallRocks = new AIEvent { trigger = Trigger("RocksTrigger", 25) };
		dark.smallRocks.audio = Source(dark.smallRocks.trigger.gameObject, "smallRocks", 2);
		dark.smallRocksB = new AIEvent { trigger = Trigger("RocksTriggerB", 30) };
		dark.smallRocksB.audio = Source(dark.smallRocksB.trigger.gameObject, "smallRocksB", 2);

		// A centre of z 47.5 with depth 25 makes the zone span z 35 to 60.
		GameObject zone = Make("FollowZone", 0, 1, 47.5f);
		Box(zone, 10, 4, 25, true);
		FollowSteps follow = zone.AddComponent<FollowSteps>();
		follow.steps = steps;
		follow.sourceObj = Make("Follower", 0, 1, 0);
		Source(follow.sourceObj, "step1");
		follow.refTrans = zone.transform;
		follow.player = controller;
		follow.playerFootSteps = footsteps;

		// With fireOnce set, the exit and the growl trigger fire only for the first entry. The
		// growl trigger at z 65 is entered past z 64, about 6.4 s into a walk.
		ExitTrigger exit = Trigger("Exit", 100, true);
		SoundEventGrowl growl = Make("Growl", 0, 1, 65).AddComponent<SoundEventGrowl>();
		growl.trigger = Trigger("GrowlTrigger", 65, true);
		growl.sources = new[] { Source(Make("GrowlLeft", -10, 1, 65), "growl", 3), Source(Make("GrowlRight", 10, 1, 65), "growl", 3) };
		growl.lights = lights;
		growl.disapparateSource = Source(growl.gameObject, "disapparate", 2);
		growl.monsterLoop = Source(Make("MonsterLoop", 0, 1, 90), "monsterLoop", 4);
		// A looping source reports isPlaying until Stop is called.
		growl.monsterLoop.loop = true;
		growl.monsterLoop.volume = 0.5f;
		growl.monsterRun = Source(Make("MonsterRun", 0, 1, 90), "monsterRun", 4);
		growl.exit = exit.gameObject;
		growl.player = player;
		growl.endPitch = 1.5f;
		growl.endVol = 1;

		Main main = Make("Main", 0, 0, 0).AddComponent<Main>();
		main.exit = exit;
		main.glowStickTrigger = glowStickTrigger;
		main.player = player;
		main.footsteps = footsteps;
		main.glowstick = glowstick;
		// The overlay is sized from Screen, which is 1280 by 720 here.
		main.overlay = new Texture2D(Screen.width, Screen.height) { name = "overlay" };
		// "start" and "start2" are found by GetStyle through customStyles. The title test matches
		// them as "box start " and "box start2".
		main.GUITitle = new GUISkin { box = Style("box", 512, 256), button = Style("button", 200, 60), customStyles = new[] { Style("start", 512, 128), Style("start2", 512, 128) } };
	}

	// Registers the level, loads it, and runs the frame that builds it.
	public static void Start() {
		// Statics live for the whole process, so a fresh Start clears any earlier quit and any
		// held axes.
		Engine.quit = false;
		Input.axes.Clear();
		// LoadLevel only marks the level. The Frame below clears the scene and calls Build at the
		// end of the frame. The new objects get Start on the next frame.
		Application.levels[0] = Build;
		Application.LoadLevel(0);
		Engine.Frame();
	}

	static void Look() {
		// Only active scene objects are listed; assets and deactivated objects are left out.
		foreach (GameObject go in Engine.objects.Where(g => g.active)) {
			string line = go.name + " " + go.transform.position;
			Light light = go.GetComponent<Light>();
			if (light != null)
				line += " light " + light.intensity.ToString("0.00");
			// This takes the object's first AudioSource only, so a second source on the same
			// object is not reported.
			AudioSource source = go.audio;
			if (source != null && source.isPlaying)
				line += string.Format(" playing {0} vol {1:0.00} pitch {2:0.00}", source.clip.name, source.volume, source.pitch);
			Console.WriteLine(line);
		}
		// These lines are what the last frame's OnGUI drew.
		foreach (string line in GUI.lines)
			Console.WriteLine(line);
	}

	public static void Command(string line) {
		// A blank line leaves no words, so words[0] throws IndexOutOfRangeException and falls to
		// "can't read".
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (words[0]) {
			case "move":
				// Move runs no frame. The axes stay held until the next move, and "move 0 0" stops
				// the player.
				Input.axes["Horizontal"] = float.Parse(words[1]);
				Input.axes["Vertical"] = float.Parse(words[2]);
				Controller.speed = words.Length > 3 ? float.Parse(words[3]) : 10;
				break;
			case "click":
				// A click without coordinates reuses the last mouse position. Frame clears the
				// mouse at its end, so a click lasts one frame.
				if (words.Length > 2)
					Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
				Input.mouse = true;
				Engine.Frame();
				break;
			case "key":
				// Enum.Parse throws ArgumentException for a name that is not a KeyCode, and that
				// exception is caught below.
				Input.keys.Add(Enum.Parse<KeyCode>(words[1]));
				Engine.Frame();
				break;
			case "wait":
				// At 30 frames a second, "wait 1" runs 30 frames. The 0.001 margin keeps float
				// error from adding an extra frame. The loop ends early if the game quits.
				for (float end = Time.time + float.Parse(words[1]) - 0.001f; Time.time < end && !Engine.quit; )
					Engine.Frame();
				break;
			case "look":
				Look();
				break;
			default:
				// An unknown command takes the same path as a bad number.
				throw new FormatException();
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
			Console.WriteLine("can't read: " + line);
		}
	}

	static void Main() {
		Start();
		// Reading stops at end of input or once Application.Quit sets Engine.quit.
		for (string line; !Engine.quit && (line = Console.ReadLine()) != null; )
			Command(line);
	}
}
