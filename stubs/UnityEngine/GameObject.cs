// Stand-in for Unity's engine (GameObject, Component, Behaviour, MonoBehaviour, Transform), not
// Unity itself: the scene objects that the UI scripts are attached to.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Component : Object {

		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {

		internal bool started;

		/*
		 * Runs the body up to its first yield at once; the player loop resumes it.
		 */
		public void StartCoroutine(IEnumerator routine) {
			PlayerLoop.StartCoroutine(this, routine);
		}
	}

	public sealed class GameObject : Object {

		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		bool active = true;

		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) : this(name, true) {
		}

		internal GameObject(string name, bool inScene) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if(inScene){
				PlayerLoop.AddRoot(this);
			}
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// In a scene, not destroyed and not part of a prefab asset.
		internal bool live {
			get {
				Transform root = transform;
				while(root.parent != null){
					root = root.parent;
				}
				return !destroyed && !root.gameObject.isAsset;
			}
		}

		public void SetActive(bool value) {
			active = value;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			if(live && component is MonoBehaviour behaviour){
				PlayerLoop.Call(behaviour, "Awake");
			}
			return component;
		}

		public T GetComponent<T>() where T : Component {
			foreach(Component component in components){
				if(!component.destroyed && component is T found){
					return found;
				}
			}
			return null;
		}

		/*
		 * Calls the method on every MonoBehaviour of this object before returning: with the value
		 * when it takes one parameter, without it when it takes none.
		 */
		public void SendMessage(string methodName, object value = null) {
			bool received = false;
			foreach(Component component in components.ToArray()){
				if(component is MonoBehaviour behaviour && !behaviour.destroyed){
					received |= PlayerLoop.Call(behaviour, methodName, value);
				}
			}
			if(!received){
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		// The first live object of that name, for the host.
		public static GameObject Find(string name) {
			return PlayerLoop.Find(name);
		}
	}

	public sealed class Transform : Component {

		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent {
			get { return parentTransform; }
			set {
				Detach();
				if(value == null){
					PlayerLoop.AddRoot(gameObject);
				}
				else{
					parentTransform = value;
					value.children.Add(this);
				}
			}
		}

		internal void Detach() {
			if(parentTransform != null){
				parentTransform.children.Remove(this);
				parentTransform = null;
			}
			else{
				PlayerLoop.RemoveRoot(gameObject);
			}
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public void Rotate(float x, float y, float z) {
			Vector3 angles = localEulerAngles + new Vector3(x, y, z);
			localEulerAngles = new Vector3(Wrap(angles.x), Wrap(angles.y), Wrap(angles.z));
		}

		static float Wrap(float angle) {
			return ((angle % 360) + 360) % 360;
		}
	}
}
