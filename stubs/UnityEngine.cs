// A plain stand-in for Unity, the host: only the types and members that src/ calls, plus Host, with
// which the start (example/) plays the engine's part: it registers the scenes, loads them and lets
// game time pass in fixed frames. It is not Unity and renders, plays and simulates nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using N = System.Numerics;

namespace UnityEngine {

	public class Object {
		public string name;

		// As in Unity, `if (obj)` is false for null.
		public static implicit operator bool (Object obj){
			return obj != null;
		}
	}

	public class GameObject : Object {
		/// <summary>
		/// Any string is taken as a tag here, while Unity throws for a tag that is not defined in
		/// the project.
		/// </summary>
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name){
			this.name = name;
			transform = new Transform { gameObject = this };
			Host.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool CompareTag (string tag){
			return this.tag == tag;
		}

		public void SetActive (bool value){
			if (activeSelf == value) return;
			activeSelf = value;
			Host.Refresh (this);
		}

		public T AddComponent<T> () where T : Component, new(){
			var component = new T { gameObject = this };
			components.Add (component);
			if (component is MonoBehaviour behaviour) Host.behaviours.Add (behaviour);
			Host.Refresh (this);
			return component;
		}

		public T GetComponent<T> (){
			foreach (var component in components) {
				if (component is T found) return found;
			}
			return default (T);
		}

		public T GetComponentInParent<T> (){
			for (var t = transform; t != null; t = t.parent) {
				var found = t.gameObject.GetComponent<T> ();
				if (found != null) return found;
			}
			return default (T);
		}

		// Calls the method of that name on every script of an active object, private ones too.
		public void SendMessage (string methodName, object value = null){
			// A message that no script on the object has is dropped silently here, while Unity by
			// default logs an error for a message without a receiver.
			if (!activeInHierarchy) return;
			foreach (var component in components.ToArray ()) {
				if (component is MonoBehaviour behaviour) Host.Call (behaviour, methodName, value);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> (){
			return gameObject.GetComponent<T> ();
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, enabledNow, started, destroyed;

		public void Invoke (string methodName, float time){
			Host.invokes.Add (new Host.Pending { behaviour = this, method = methodName, due = Host.now + time });
		}

		public void CancelInvoke (string methodName){
			Host.invokes.RemoveAll (p => p.behaviour == this && p.method == methodName);
		}

		public void StartCoroutine (IEnumerator routine){
			var pending = new Host.Pending { behaviour = this, routine = routine };
			Host.routines.Add (pending);
			Host.Resume (pending);
		}

		// Stops only the coroutines started by that name; the scripts start none by name.
		public void StopCoroutine (string methodName){
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds){
			this.seconds = seconds;
		}
	}

	public class Transform : Component {
		public Transform parent { get; private set; }
		readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}

		public void Rotate (Vector3 eulers){
			localRotation = localRotation * Quaternion.Euler (eulers);
		}

		// Keeps the world position and rotation, as Unity does.
		public void SetParent (Transform newParent){
			var worldPosition = position;
			var worldRotation = rotation;
			parent?.children.Remove (this);
			parent = newParent;
			newParent?.children.Add (this);
			position = worldPosition;
			rotation = worldRotation;
			Host.Refresh (gameObject);
		}

		public Transform GetChild (int index){
			return children [index];
		}

		internal Transform[] Children (){
			return children.ToArray ();
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		public static Vector3 operator + (Vector3 a, Vector3 b){ return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b){ return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d){ return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public override string ToString (){
			return FormattableString.Invariant ($"({x:F2}, {y:F2}, {z:F2})");
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		Quaternion (N.Quaternion q){
			x = q.X;
			y = q.Y;
			z = q.Z;
			w = q.W;
		}

		N.Quaternion Numerics { get { return new N.Quaternion (x, y, z, w); } }

		public static Quaternion identity { get { return new Quaternion (N.Quaternion.Identity); } }

		// Unity turns about z, then x, then y: System.Numerics' roll, pitch, yaw.
		public static Quaternion Euler (float x, float y, float z){
			const float rad = MathF.PI / 180;
			return new Quaternion (N.Quaternion.CreateFromYawPitchRoll (y * rad, x * rad, z * rad));
		}

		public static Quaternion Euler (Vector3 euler){
			return Euler (euler.x, euler.y, euler.z);
		}

		public static Quaternion Inverse (Quaternion rotation){
			return new Quaternion (N.Quaternion.Inverse (rotation.Numerics));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b){
			return new Quaternion (a.Numerics * b.Numerics);
		}

		public static Vector3 operator * (Quaternion rotation, Vector3 point){
			var v = N.Vector3.Transform (new N.Vector3 (point.x, point.y, point.z), rotation.Numerics);
			return new Vector3 (v.X, v.Y, v.Z);
		}

		public override string ToString (){
			return FormattableString.Invariant ($"({x:F2}, {y:F2}, {z:F2}, {w:F2})");
		}
	}

	public static class Time {
		/// <summary>
		/// This is always the fixed Host.Step, in Update as in FixedUpdate, while Unity gives
		/// Update the varying time of the last frame.
		/// </summary>
		public static float deltaTime { get; internal set; }
	}

	public static class Debug {
		public static void Log (object message){
			Console.WriteLine (message);
		}
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in this dictionary, for as long as the process runs, while Unity saves
		/// PlayerPrefs to disk.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0){
			return ints.TryGetValue (key, out var value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value){
			ints [key] = value;
		}

		public static void DeleteAll (){
			ints.Clear ();
		}
	}

	public static class Application {
		public static int loadedLevel { get { return Host.scene; } }

		public static void LoadLevel (int index){
			Host.Load (index);
		}

		public static void LoadLevel (string name){
			SceneManagement.SceneManager.LoadScene (name);
		}
	}

	public class Animator : Component {
		// The layer names that the animator's controller holds (set by the host).
		public string[] layers = { "Base Layer" };
		public float speed = 1;
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		readonly Dictionary<int, float> weights = new Dictionary<int, float> ();

		public void SetBool (string name, bool value){
			bools [name] = value;
		}

		public bool GetBool (string name){
			return bools.TryGetValue (name, out var value) && value;
		}

		public int GetLayerIndex (string layerName){
			return Array.IndexOf (layers, layerName);
		}

		public void SetLayerWeight (int layerIndex, float weight){
			weights [layerIndex] = weight;
		}

		public float GetLayerWeight (int layerIndex){
			return weights.TryGetValue (layerIndex, out var weight) ? weight : layerIndex == 0 ? 1 : 0;
		}
	}

	public class Collider : Component {
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public bool detectCollisions = true;
	}

	public class MeshRenderer : Component {
		public bool enabled = true;
	}

	public class AudioClip : Object {
	}

	// The sound device's stand-in: it prints the clip's name.
	public class AudioSource : Component {
		public void PlayOneShot (AudioClip clip){
			Console.WriteLine ("[sound] " + clip.name);
		}
	}

	/// <summary>
	/// The host's part: the scenes in build order, the current scene's objects and scripts, their
	/// pending Invokes and coroutines, and the clock.
	/// </summary>
	public static class Host {
		public const float Step = 0.02f;
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)> ();
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		internal static List<Pending> invokes = new List<Pending> ();
		internal static List<Pending> routines = new List<Pending> ();
		internal static int scene = -1, frame;
		internal static double now;
		static bool loading;

		internal class Pending {
			public MonoBehaviour behaviour;
			public string method;
			public IEnumerator routine;
			public double due;
			public int frame;
		}

		public static string SceneName { get { return scene < 0 ? null : scenes [scene].name; } }

		// The build settings: each scene's name and what builds its objects.
		public static void Register (params (string name, Action build)[] buildOrder){
			scenes.Clear ();
			scenes.AddRange (buildOrder);
		}

		internal static int IndexOf (string name){
			return scenes.FindIndex (s => s.name == name);
		}

		// Drops the current scene's objects, builds the scene, then wakes its objects.
		internal static void Load (int index){
			foreach (var b in behaviours.ToArray ()) {
				if (b.enabledNow) {
					b.enabledNow = false;
					Call (b, "OnDisable");
				}
				b.destroyed = true;
			}
			objects = new List<GameObject> ();
			behaviours = new List<MonoBehaviour> ();
			invokes = new List<Pending> ();
			routines = new List<Pending> ();
			scene = index;
			loading = true;
			scenes [index].build ();
			loading = false;
			foreach (var go in objects.ToArray ()) {
				if (go.transform.parent == null) Refresh (go);
			}
			Starts ();
		}

		// Runs Awake, OnEnable and OnDisable where an object's place in the hierarchy has changed.
		internal static void Refresh (GameObject go){
			if (loading) return;
			foreach (var component in go.components.ToArray ()) {
				var b = component as MonoBehaviour;
				bool active = go.activeInHierarchy;
				if (b == null || b.destroyed || b.enabledNow == active) continue;
				if (active) {
					if (!b.awoken) {
						b.awoken = true;
						Call (b, "Awake");
						if (!go.activeInHierarchy) continue;
					}
					b.enabledNow = true;
					Call (b, "OnEnable");
				} else {
					b.enabledNow = false;
					routines.RemoveAll (r => r.behaviour == b);
					Call (b, "OnDisable");
				}
			}
			foreach (var child in go.transform.Children ()) {
				Refresh (child.gameObject);
			}
		}

		internal static void Call (MonoBehaviour b, string name, object value = null){
			var method = b.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return;
			try {
				method.Invoke (b, method.GetParameters ().Length == 0 ? null : new [] { value });
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
			}
		}

		internal static void Resume (Pending r){
			if (!r.routine.MoveNext ()) {
				routines.Remove (r);
				return;
			}
			var wait = r.routine.Current as WaitForSeconds;
			r.due = now + (wait == null ? 0 : wait.seconds);
			r.frame = frame;
		}

		// Lets game time pass in fixed frames of Step seconds.
		public static void Pass (float seconds){
			for (int n = (int)Math.Round (seconds / Step); n > 0; n--) {
				Frame ();
			}
		}

		static bool Live (MonoBehaviour b){
			return !b.destroyed && b.enabledNow;
		}

		// Start runs once, before the first frame in which the script is active.
		static void Starts (){
			foreach (var b in behaviours.ToArray ()) {
				if (Live (b) && !b.started) {
					b.started = true;
					Call (b, "Start");
				}
			}
		}

		static void Frame (){
			frame++;
			now += Step;
			Time.deltaTime = Step;
			const double early = 1e-6;
			Starts ();
			foreach (var b in behaviours.ToArray ()) {
				if (Live (b)) Call (b, "FixedUpdate");
			}
			foreach (var p in invokes.ToArray ()) {
				if (p.due <= now + early && invokes.Remove (p)) Call (p.behaviour, p.method);
			}
			foreach (var b in behaviours.ToArray ()) {
				if (Live (b)) Call (b, "Update");
			}
			// A coroutine goes on in a later frame than the one that it waited in.
			foreach (var r in routines.ToArray ()) {
				if (r.frame < frame && r.due <= now + early && routines.Contains (r)) Resume (r);
			}
		}
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		public static void LoadScene (string sceneName){
			// The scene loads at once, before the call returns, while Unity completes a LoadScene
			// in the next frame; the tests read the new scene's objects right after the call.
			Host.Load (Host.IndexOf (sceneName));
		}
	}
}

namespace UnityEngine.UI {

	public class Button : Component {
		public bool interactable = true;
	}

	public class Image : Component {
		public float fillAmount = 1;
	}
}

// Named by two scripts, which use none of it.
namespace UnityStandardAssets.CrossPlatformInput {

	class Unused {
	}
}
