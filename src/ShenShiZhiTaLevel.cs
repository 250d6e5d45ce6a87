/*
 * A floor label that sits 200 units below its anchor. Once MoveOver is called it loses 0.2 alpha
 * per frame and destroys itself after about four frames from full opacity.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 神识之塔，特殊样式
/// </summary>
public class ShenShiZhiTaLevel : MonoBehaviour {
	//是那个UIAnchor的transform
	public Transform Anchor;
	//label
	public UILabel _Label;
	
	void Start ()
	{
		//捕捉锚点的坐标
		float posY = Anchor.localPosition.y;
		//放在锚点下方200处
		transform.localPosition = new Vector3(0,posY - 200,0);
	}
	
	public void MoveOver()
	{
		//淡出
		StartCoroutine(FadeOut());
	}
	
	//淡出
	private IEnumerator FadeOut()
	{
		while (true)
		{
			//每帧降低0.2透明度
			_Label.alpha -= 0.2f;
			if(_Label.alpha <= 0.2f)
				Destroy(gameObject);
				
			yield return false;
		}
	}
}
