/*
 * Checks the example level's scripted events by walking the player through it with the same
 * command strings Program.Command reads. The tests then assert on scene objects, on GUI.lines from
 * the last frame and on printed sound and log lines. Most timings follow from the walk: with "move
 * 0 1" the player goes 10 units a second along z from z 0. Its box reaches a trigger 1 unit before
 * the trigger's centre, so a trigger at z 20 fires about 1.9 s in. Moving a trigger in Build or
 * changing a speed shifts these times.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainTests : Play {
	[Fact]
	public void TitlesShowInTurn() {
		Run("wait 1");
		Assert.NotEqual(-1, Alpha("box start "));
		Run("wait 3");
		Assert.Equal(-1, Alpha("box start "));
		Assert.NotEqual(-1, Alpha("box start2"));
		Run("wait 3");
		Assert.Empty(GUI.lines);
	}

	[Fact]
	public void EscapeQuits() {
		Run("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void EnterLoadsTheLevelAgain() {
		foreach (string key in new[] { "Return", "KeypadEnter" }) {
			// A second of walking takes the player to about z 10. Each key reloads level 0 through
			// Build, which puts a new player back at z 0.
			Run("move 0 1", "wait 1", "key " + key);
			Assert.Equal(0, Find("Player").transform.position.z);
		}
	}

	[Fact]
	public void ExitFadesOutAndEnds() {
		Footsteps footsteps = Find("Player").GetComponent<Footsteps>();
		// At speed 19, 5.5 s reaches about z 104, past the Exit trigger at z 100, which is entered
		// near 5.2 s. From there the overlay should keep rising and footsteps fade by the same
		// amount.
		Run("move 0 1 19", "wait 5.5");
		float alpha = Alpha("texture overlay");
		Run("wait 0.5");
		Assert.InRange(alpha, 0.01f, Alpha("texture overlay") - 0.01f);
		Assert.Equal(1 - Alpha("texture overlay"), footsteps.masterVolume, 2);
		Assert.True(Find("Player").active);
		// After the exit, a click fires no shot and sends no message without a receiver, and the
		// player ends up deactivated.
		Run("click", "wait 1.5");
		Assert.Empty(Lines("plays shot"));
		Assert.Empty(Lines("has no receiver"));
		Assert.False(Find("Player").active);
		Assert.Equal(0, Alpha("button"));
		Run("wait 2");
		Assert.InRange(Alpha("box box"), 0.01f, 1);
		// 640 is the middle of the 1280-wide screen.
		Run("click 640 530");
		Assert.True(Find("Player").active);
	}
}

public class GlowStickTests : Play {
	[Fact]
	public void FadesAfterItsTrigger() {
		Light glow = Find("GlowStick").GetComponent<Light>();
		// The glow stick trigger is entered about 0.93 s in, so the light is still full at 0.8 s.
		// With a fadeTime of 4, it is near half about 2 s after the trigger and 0 once 4 s have
		// passed.
		Run("move 0 1", "wait 0.8");
		Assert.Equal(1, glow.intensity);
		Run("wait 2.2");
		Assert.InRange(glow.intensity, 0.4f, 0.6f);
		Run("wait 2.1");
		Assert.Equal(0, glow.intensity);
	}
}

public class FootstepsTests : Play {
	[Fact]
	public void StepsKeepTheCadence() {
		// Three seconds of walking gives 9 to 11 steps, and three at speed 19 gives 13 to 16.
		// Standing still for the last second adds none.
		Run("move 0 1", "wait 3");
		int walk = Lines("Player plays step").Length;
		Run("move 0 1 19", "wait 3");
		int sprint = Lines("Player plays step").Length - walk;
		Run("move 0 0", "wait 1");
		Assert.InRange(walk, 9, 11);
		Assert.InRange(sprint, 13, 16);
		Assert.Equal(walk + sprint, Lines("Player plays step").Length);
	}
}

public class FollowStepsTests : Play {
	[Fact]
	public void FollowerStepsBehindInItsZone() {
		// The follow zone begins at z 35 and is entered past z 34, about 3.4 s in, so there are no
		// follower steps at 3 s.
		Run("move 0 1", "wait 3");
		Assert.Empty(Lines("Follower plays step"));
		Run("wait 1.2");
		string first = Lines("Follower plays step")[0];
		Assert.InRange(At(first) - At(Lines("WaitingForStart")[0]), 0.45f, 0.55f);
		Assert.Equal(-50, Find("Follower").transform.position.z - Find("Player").transform.position.z, 0);
		// By 7.2 s the player is near z 72, beyond the zone's far end at z 60, so the next second
		// adds no follower steps.
		Run("wait 3");
		int steps = Lines("Follower plays step").Length;
		Run("wait 1");
		Assert.Equal(steps, Lines("Follower plays step").Length);
	}
}

public class FlareGunTests : Play {
	[Fact]
	public void FiresWhileBulletsLast() {
		// numBullets is 3, so the fourth click plays the empty clip instead of a shot.
		Run("click", "click", "click", "click");
		Assert.Equal(3, Lines("plays shot").Length);
		Assert.Equal(3, Engine.objects.Count(g => g.name == "Flare(Clone)"));
		Assert.Single(Lines("plays empty"));
	}
}

public class FlareTests : Play {
	[Fact]
	public void FliesLandsAndBurnsOut() {
		Run("click", "wait 0.5");
		GameObject flare = Find("Flare(Clone)");
		Assert.True(flare.transform.position.y > 2);
		Run("wait 1.5");
		Assert.True(flare.GetComponent<Rigidbody>().velocity.y < 0);
		Assert.Equal(0.4f, flare.GetComponent<Rigidbody>().drag);
		Run("wait 3");
		// A resting flare's 0.2-high box sits on the ground top at y 0, which puts its centre at
		// 0.1.
		Assert.Equal(0.1f, flare.transform.position.y, 2);
		Assert.Equal(0.6f, flare.GetComponent<Rigidbody>().drag);
		// At 12.5 s the flare is still there. By 14.5 s it is gone and a spent flare has been left
		// at its z.
		Run("wait 7.5");
		Assert.Contains(flare, Engine.objects);
		Run("wait 2");
		Assert.DoesNotContain(flare, Engine.objects);
		Assert.Equal(flare.transform.position.z, Find("SpentFlare(Clone)").transform.position.z);
	}

	[Fact]
	public void FallingBelowYMinEndsOnceParticlesAreGone() {
		Run("click", "wait 0.5");
		GameObject flare = Find("Flare(Clone)");
		// Far below the ground, the flare is expected to stay 0.9 s and be gone by 1.2 s. That
		// window fits the particle system's startLifetime of 1.
		flare.transform.position = new Vector3(0, -60, 0);
		Run("wait 0.9");
		Assert.Contains(flare, Engine.objects);
		Run("wait 0.3");
		Assert.DoesNotContain(flare, Engine.objects);
	}
}

public class LightCounterTests : Play {
	[Fact]
	public void TheBrightestFlareCounts() {
		LightCounter counter = Find("Player").GetComponent<LightCounter>();
		Assert.Equal(0, counter.LightIntensity);
		Run("click", "move 0 1", "wait 1", "move 0 0", "click", "wait 4", "move 0 1", "wait 1.2", "move 0 0", "wait 0.1");
		float nearest = Engine.objects.Where(g => g.name == "Flare(Clone)").Min(g => Vector3.Distance(g.transform.position, counter.transform.position));
		// Falloff runs linearly from 1 at no distance to 0 at the flare light's range of 20.
		float full = 1 - nearest / 20;
		Assert.Equal(full, counter.LightIntensity, 3);
		Run("wait 4");
		Assert.InRange(counter.LightIntensity, 0.01f, full - 0.1f);
	}
}

public class SoundEventTests : Play {
	[Fact]
	public void DoorPlaysOnItsTrigger() {
		// The door trigger is entered past z 19, about 1.93 s into the walk.
		Run("move 0 1", "wait 1.8");
		Assert.Empty(Lines("Door plays door"));
		Run("wait 0.4");
		Assert.Single(Lines("Door plays door"));
	}
}

public class TheDarkTests : Play {
	[Fact]
	public void RocksPlayOnTheirOwnTriggers() {
		// The triggers at z 25 and z 30 are entered about 2.43 s and 2.93 s in, half a second
		// apart.
		Run("move 0 1", "wait 2.2");
		Assert.Empty(Lines("plays smallRocks"));
		Run("wait 0.5");
		Assert.Single(Lines("RocksTrigger plays smallRocks "));
		Assert.Empty(Lines("plays smallRocksB"));
		Run("wait 0.5");
		Assert.Single(Lines("RocksTriggerB plays smallRocksB"));
	}
}

public class SoundEventGrowlTests : Play {
	[Fact]
	public void GrowlsInTheDarkThenTheLoopRises() {
		// The growl trigger at z 65 is entered about 6.4 s in, and the player stops near z 66.
		Run("move 0 1", "wait 6.6", "move 0 0", "wait 0.1");
		Assert.Single(Lines("GrowlLeft plays growl"));
		Assert.Equal(50, Vector3.Distance(Find("GrowlLeft").transform.position, Find("Player").transform.position), 0);
		Assert.Empty(Lines("plays monsterLoop"));
		Run("wait 3.5");
		Assert.Single(Lines("plays monsterLoop"));
		AudioSource loop = Find("MonsterLoop").audio;
		float pitch = loop.pitch;
		Run("move 0 1", "wait 1");
		Assert.True(loop.pitch > pitch);
	}

	[Fact]
	public void AFlaresLightChasesItOff() {
		Run("move 0 1", "wait 6.6", "move 0 0", "wait 3.5");
		Assert.True(Find("MonsterLoop").audio.isPlaying);
		Run("click", "wait 1");
		Assert.Single(Lines("Growl plays disapparate"));
		Assert.False(Find("MonsterLoop").audio.isPlaying);
	}

	[Fact]
	public void StaysQuietInAFlaresLight() {
		// A flare fired at 4 s is still burning when the growl trigger fires, so the trigger is
		// logged but no growl plays.
		Run("move 0 1", "wait 4", "click", "wait 2.6", "move 0 0", "wait 3");
		Assert.Single(Lines("Trigger Set to true"));
		Assert.Empty(Lines("plays growl"));
	}
}

public class ExitTriggerTests : Play {
	[Fact]
	public void OnlyThePlayerFiresAndFireOnceFiresOnce() {
		Collider player = Find("Player").GetComponent<CharacterController>();
		Run("wait 0.1");
		// A non-player collider plays nothing. The door trigger, without fireOnce, plays for both
		// player entries. The growl trigger, with fireOnce, logs only once.
		Find("DoorTrigger").SendMessage("OnTriggerEnter", Find("Ground").GetComponent<Collider>());
		foreach (string trigger in new[] { "DoorTrigger", "DoorTrigger", "GrowlTrigger", "GrowlTrigger" })
			Find(trigger).SendMessage("OnTriggerEnter", player);
		Run("wait 0.1");
		Assert.Equal(2, Lines("plays door").Length);
		Assert.Single(Lines("Trigger Set to true"));
	}
}
