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
			Run("move 0 1", "wait 1", "key " + key);
			Assert.Equal(0, Find("Player").transform.position.z);
		}
	}

	[Fact]
	public void ExitFadesOutAndEnds() {
		Footsteps footsteps = Find("Player").GetComponent<Footsteps>();
		Run("move 0 1 19", "wait 5.5");
		float alpha = Alpha("texture overlay");
		Run("wait 0.5");
		Assert.InRange(alpha, 0.01f, Alpha("texture overlay") - 0.01f);
		Assert.Equal(1 - Alpha("texture overlay"), footsteps.masterVolume, 2);
		Assert.True(Find("Player").active);
		Run("click", "wait 1.5");
		Assert.Empty(Lines("plays shot"));
		Assert.Empty(Lines("has no receiver"));
		Assert.False(Find("Player").active);
		Assert.Equal(0, Alpha("button"));
		Run("wait 2");
		Assert.InRange(Alpha("box box"), 0.01f, 1);
		Run("click 640 530");
		Assert.True(Find("Player").active);
	}
}

public class GlowStickTests : Play {
	[Fact]
	public void FadesAfterItsTrigger() {
		Light glow = Find("GlowStick").GetComponent<Light>();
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
		Run("move 0 1", "wait 3");
		Assert.Empty(Lines("Follower plays step"));
		Run("wait 1.2");
		string first = Lines("Follower plays step")[0];
		Assert.InRange(At(first) - At(Lines("WaitingForStart")[0]), 0.45f, 0.55f);
		Assert.Equal(-50, Find("Follower").transform.position.z - Find("Player").transform.position.z, 0);
		Run("wait 3");
		int steps = Lines("Follower plays step").Length;
		Run("wait 1");
		Assert.Equal(steps, Lines("Follower plays step").Length);
	}
}
