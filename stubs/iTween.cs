// Stand-in for the iTween tweening library, not iTween itself. A tween moves the local position
// ("position") or local scale ("scale") linearly over "time" seconds, ends on the exact value, then
// sends "onComplete" to "onCompleteTarget" (default: the moved object). Keys ignore case.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	
	public enum EaseType {
		linear,
	}
	
	bool scale;
	Vector3 from;
	Vector3 to;
	float duration;
	float elapsed;
	Hashtable args;
	
	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for(int i = 0;i + 1 < args.Length;i += 2){
			table[args[i]] = args[i + 1];
		}
		return table;
	}
	
	public static void MoveTo(GameObject target, Hashtable args) {
		Launch(target, args, false, (Vector3)args["position"]);
	}
	
	public static void ScaleTo(GameObject target, Hashtable args) {
		Launch(target, args, true, (Vector3)args["scale"]);
	}
	
	static void Launch(GameObject target, Hashtable args, bool scale, Vector3 to) {
		iTween tween = target.AddComponent<iTween>();
		tween.scale = scale;
		tween.from = scale ? target.transform.localScale : target.transform.localPosition;
		tween.to = to;
		tween.duration = Convert.ToSingle(args["time"]);
		tween.args = args;
	}
	
	void Update() {
		elapsed += Time.deltaTime;
		float t = duration <= 0 ? 1 : Math.Min(elapsed / duration, 1);
		Vector3 value = t >= 1 ? to : from + (to - from) * t;
		if(scale){
			transform.localScale = value;
		}
		else{
			transform.localPosition = value;
		}
		if(t >= 1){
			Destroy(this);
			if(args["onComplete"] != null){
				GameObject target = (args["onCompleteTarget"] as GameObject) ?? gameObject;
				target.SendMessage((string)args["onComplete"]);
			}
		}
	}
}
