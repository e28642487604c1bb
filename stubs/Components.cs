// Stand-in for the Unity engine, not the engine: the components that src/ and the example use, each doing the
// least the scripts need. Sound is read, not heard: a sound that starts prints a line at the end of the frame.
namespace UnityEngine {
	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		Transform parentTransform;
		internal System.Collections.Generic.List<Transform> children = new System.Collections.Generic.List<Transform>();

		public Transform parent {
			get { return parentTransform; }
			set { parentTransform = value; value.children.Add(this); }
		}

		public Vector3 position {
			// Adds the parent's position only and ignores parent rotation and scale, unlike
			// Unity's Transform.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 forward { get { return rotation.forward; } }
	}

	public class Light : Behaviour {
		public float intensity = 1;
		public float range = 10;
	}

	public class LensFlare : Behaviour {
		public float brightness = 1;
	}

	public class ParticleSystem : Component {
		public Color startColor;
		public float emissionRate = 10;
		public bool loop = true;
		public float duration = 5;
		public float startLifetime = 1;
		float emitEnd;

		// It plays from when it comes into the scene.
		internal override void Awake() {
			emitEnd = loop ? float.PositiveInfinity : Time.time + duration;
		}

		public void Stop() {
			emitEnd = Mathf.Min(emitEnd, Time.time);
		}

		public bool IsAlive() {
			return Time.time < emitEnd + startLifetime;
		}
	}

	public class AudioClip : Object {
		public float length;

		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		float end;

		public bool isPlaying { get { return Time.time < end; } }

		public void Play() {
			end = loop ? float.PositiveInfinity : Time.time + clip.length / pitch;
			PlayOneShot(clip);
		}

		public void Stop() {
			end = 0;
			Engine.sounds.RemoveAll(s => s.source == this);
		}

		public void PlayOneShot(AudioClip clip) {
			Engine.sounds.Add((this, string.Format("{0} plays {1} vol {2:0.00} pitch {3:0.00}", gameObject.name, clip.name, volume, pitch)));
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float drag;
		public float mass = 1;
		internal Vector3 force;
		internal bool touching;

		public void AddForce(Vector3 force) {
			this.force = this.force + force;
		}
	}

	// A box about its transform.
	public class Collider : Component {
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
		public bool isTrigger;
		internal Vector3 Min { get { return transform.position + center - size * 0.5f; } }
		internal Vector3 Max { get { return transform.position + center + size * 0.5f; } }
	}

	public class CharacterController : Collider {
		public Vector3 velocity;
		// The example's level is flat ground.
		public bool isGrounded = true;

		/// <summary>
		/// Moves straight through colliders and reports no collision flags, unlike Unity, whose
		/// CharacterController stops and slides against them.
		/// </summary>
		public void Move(Vector3 motion) {
			transform.position = transform.position + motion;
			velocity = motion * (1 / Time.deltaTime);
		}
	}

	public class Collision {
		public ContactPoint[] contacts = new ContactPoint[1];
	}

	public struct ContactPoint {
	}

	// A straight line between two keys.
	public class AnimationCurve {
		float timeStart, valueStart, timeEnd, valueEnd;

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			return new AnimationCurve { timeStart = timeStart, valueStart = valueStart, timeEnd = timeEnd, valueEnd = valueEnd };
		}

		public float Evaluate(float time) {
			return Mathf.Lerp(valueStart, valueEnd, Mathf.InverseLerp(timeStart, timeEnd, time));
		}
	}
}
