// Stand-in for Unity's engine (UnityEngine.Object), not Unity itself: enough of the engine for the
// UI scripts to run. Instantiate clones a hierarchy; Destroy takes it out of the scene, and from
// then on the object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {

		internal bool destroyed;
		string objectName;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if(aNull || bNull){
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		/*
		 * Clones a GameObject with its children and components. References into the original's
		 * hierarchy are pointed into the clone's; the clone is live and its components get Awake.
		 */
		public static Object Instantiate(Object original) {
			GameObject source = (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			foreach(KeyValuePair<object, object> pair in map){
				if(pair.Key is MonoBehaviour){
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			PlayerLoop.AddRoot(clone);
			foreach(object copy in map.Values){
				if(copy is MonoBehaviour behaviour){
					PlayerLoop.Call(behaviour, "Awake");
				}
			}
			return clone;
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map) {
			GameObject copy = new GameObject(source.name, false);
			copy.SetActive(source.activeSelf);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localEulerAngles = source.transform.localEulerAngles;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach(Component component in source.components){
				if(!(component is Transform)){
					Component added = (Component)Activator.CreateInstance(component.GetType(), true);
					added.gameObject = copy;
					copy.components.Add(added);
					map[component] = added;
				}
			}
			foreach(Transform child in source.transform.children){
				CloneTree(child.gameObject, map).transform.parent = copy.transform;
			}
			return copy;
		}

		// Public and [SerializeField] fields are copied, as Unity serializes them; the others keep
		// the values that the new instance's constructor gave them.
		static void CopyFields(object source, object copy, Dictionary<object, object> map) {
			for(Type type = source.GetType(); type != typeof(MonoBehaviour); type = type.BaseType){
				foreach(FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)){
					if(field.IsPublic || field.IsDefined(typeof(SerializeField))){
						field.SetValue(copy, MapValue(field.GetValue(source), map));
					}
				}
			}
		}

		static object MapValue(object value, Dictionary<object, object> map) {
			object mapped;
			if(value is Object && map.TryGetValue(value, out mapped)){
				return mapped;
			}
			if(value is IList list && value.GetType().IsGenericType){
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach(object item in list){
					copy.Add(MapValue(item, map));
				}
				return copy;
			}
			return value;
		}

		/*
		 * A GameObject and its children leave the scene, their OnDestroy runs and their coroutines
		 * end; a component leaves its object.
		 */
		public static void Destroy(Object obj) {
			if(obj == null){
				return;
			}
			if(obj is GameObject gameObject){
				gameObject.transform.Detach();
				DestroyTree(gameObject);
			}
			else{
				Component component = (Component)obj;
				component.gameObject.components.Remove(component);
				Kill(component);
			}
		}

		static void DestroyTree(GameObject gameObject) {
			gameObject.destroyed = true;
			foreach(Component component in gameObject.components.ToArray()){
				Kill(component);
			}
			foreach(Transform child in gameObject.transform.children.ToArray()){
				DestroyTree(child.gameObject);
			}
		}

		static void Kill(Component component) {
			component.destroyed = true;
			if(component is MonoBehaviour behaviour){
				PlayerLoop.Call(behaviour, "OnDestroy");
			}
		}
	}
}
