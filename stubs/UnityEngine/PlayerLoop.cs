// Stand-in for Unity's player loop, not Unity itself: the host runs simulated time through it in
// frames of 0.02 s. Each frame runs pending Starts, FixedUpdate, Update, then resumes coroutines.
// Messages (Awake, Start, Update, ...) are found by name, at any visibility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class PlayerLoop {

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public int resumeFrame;
			public double resumeTime;
		}

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int frame;

		internal static double time {
			get { return frame * (double)Time.fixedDeltaTime; }
		}

		public static IEnumerable<GameObject> Roots {
			get { return roots; }
		}

		/*
		 * A prefab asset: not in the scene, no Awake, Start or Update; only its clones are live.
		 */
		public static GameObject NewPrefab(string name) {
			GameObject prefab = new GameObject(name, false);
			prefab.isAsset = true;
			return prefab;
		}

		// An empty scene at time 0, for a new host.
		public static void Reset() {
			roots.Clear();
			routines.Clear();
			frame = 0;
			AssetBundle.bundles.Clear();
			Debug.lines.Clear();
		}

		public static void Run(float seconds) {
			int frames = (int)Math.Round(seconds / Time.fixedDeltaTime);
			for(int i = 0;i < frames;i ++){
				Frame();
			}
		}

		public static void Frame() {
			frame ++;
			List<MonoBehaviour> active = new List<MonoBehaviour>();
			foreach(GameObject root in roots.ToArray()){
				CollectActive(root, active);
			}
			foreach(MonoBehaviour behaviour in active){
				if(!behaviour.started && Runs(behaviour)){
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			foreach(MonoBehaviour behaviour in active){
				if(Runs(behaviour)){
					Call(behaviour, "FixedUpdate");
				}
			}
			foreach(MonoBehaviour behaviour in active){
				if(Runs(behaviour)){
					Call(behaviour, "Update");
				}
			}
			foreach(Routine routine in routines.ToArray()){
				if(routine.owner.destroyed){
					routines.Remove(routine);
				}
				else if(routine.resumeFrame <= frame && time + 1e-6 >= routine.resumeTime && !Step(routine)){
					routines.Remove(routine);
				}
			}
		}

		static void CollectActive(GameObject gameObject, List<MonoBehaviour> active) {
			if(!gameObject.activeSelf){
				return;
			}
			foreach(Component component in gameObject.components){
				if(component is MonoBehaviour behaviour){
					active.Add(behaviour);
				}
			}
			foreach(Transform child in gameObject.transform.children){
				CollectActive(child.gameObject, active);
			}
		}

		// Collected from the scene at the frame's start; destroying an object marks its components.
		static bool Runs(MonoBehaviour behaviour) {
			return !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			Routine routine = new Routine();
			routine.owner = owner;
			routine.body = body;
			if(Step(routine)){
				routines.Add(routine);
			}
		}

		// Runs the body to its next yield; null, numbers, false and a WWW wait a frame,
		// WaitForSeconds its time. False when the body has ended.
		static bool Step(Routine routine) {
			try{
				if(!routine.body.MoveNext()){
					return false;
				}
			}
			catch(Exception e){
				Debug.LogError(e);
				return false;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.resumeFrame = frame + 1;
			routine.resumeTime = wait == null ? 0 : time + wait.seconds;
			return !routine.owner.destroyed;
		}

		/*
		 * Calls a message on a behaviour: the overload with one parameter when a value is given,
		 * else the one with none. False when the behaviour has no such method.
		 */
		internal static bool Call(MonoBehaviour behaviour, string name, object value = null) {
			MethodInfo method = FindMethod(behaviour.GetType(), name, value == null ? 0 : 1);
			if(method == null){
				return false;
			}
			try{
				method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new object[]{ value });
			}
			catch(TargetInvocationException e){
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		static MethodInfo FindMethod(Type type, string name, int parameters) {
			string key = type.FullName + "." + name + "/" + parameters;
			MethodInfo found;
			if(methods.TryGetValue(key, out found)){
				return found;
			}
			for(Type t = type;t != typeof(MonoBehaviour);t = t.BaseType){
				foreach(MethodInfo method in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)){
					int count = method.GetParameters().Length;
					if(method.Name == name && count <= 1 && (found == null || count == parameters)){
						found = method;
					}
				}
				if(found != null){
					break;
				}
			}
			methods[key] = found;
			return found;
		}

		internal static void AddRoot(GameObject gameObject) {
			if(!gameObject.isAsset && !roots.Contains(gameObject)){
				roots.Add(gameObject);
			}
		}

		internal static void RemoveRoot(GameObject gameObject) {
			roots.Remove(gameObject);
		}

		internal static GameObject Find(string name) {
			foreach(GameObject root in roots){
				GameObject found = Find(root, name);
				if(found != null){
					return found;
				}
			}
			return null;
		}

		static GameObject Find(GameObject gameObject, string name) {
			if(gameObject.name == name){
				return gameObject;
			}
			foreach(Transform child in gameObject.transform.children){
				GameObject found = Find(child.gameObject, name);
				if(found != null){
					return found;
				}
			}
			return null;
		}
	}
}
