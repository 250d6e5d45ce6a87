/*
 * Plays a number that flies in and then counts down. setData stores the limit and starts a
 * three-leg iTween path: to x=-80, then to 80, then off past the right anchor. Only the last leg's
 * onAnimationEnd sets initflag, so counting starts after the flight. Each real second the sprite
 * is renamed to the seconds left and zooms from scale 10 to 1; at 0 it is resized and flies out.
 * After the limit it sends the countdown message to the UI receiver.
 */
using UnityEngine;
using InterSource;

public class PKCOUNTTIME : MonoBehaviour {

	public UISprite Tex;

	public UIAnchor rightAnchor;

	private int limittime;
	private float counttime;
	private int lefttime;
	private float dealtime;
	private bool initflag;
	
	public void setData(int time){
		// dealtime is preloaded to a full second just below, so the first Update after the flight
		// ticks at once.
		this.limittime = time;
		//飞入后马上显示第一个数字
		this.dealtime = 1.0f;
		
		iTween.MoveTo(gameObject,iTween.Hash("position",new Vector3(-80,0,gameObject.transform.localPosition.z),
												"time",0.5f,
												"EaseType",iTween.EaseType.linear,
												"islocal",true,
												"onComplete","onAnimationHalf1",
												"onCompleteTarget",this.gameObject));
		
	}
	
	
	void Update () {
		if(this.initflag == false)
			return;
		
		//按真实时间计时，不受timeScale影响，暂停(timeScale为0)时也照常
		this.counttime += Time.unscaledDeltaTime;
		this.dealtime  += Time.unscaledDeltaTime;

		if(this.dealtime >= 1.0f){
			this.dealtime = 0;
			if(this.limittime >= (int)this.counttime)
			{
				this.lefttime = this.limittime - (int)this.counttime;
				
				// With limittime 5 the first tick shows 5, so the number snaps back to the centre
				// from where the flight ended.
				if(lefttime == 5)
					this.gameObject.transform.localPosition = new Vector3(0,0,gameObject.transform.localPosition.z);
				
				// The atlas needs a sprite named for every whole number from 0 up to limittime.
				this.Tex.spriteName = this.lefttime.ToString();
				Tex.MakePixelPerfect();
				
				
				if(this.Tex.spriteName == "0")
				{
					this.Tex.gameObject.transform.localScale = Vector3.one;
					Tex.width = 126;
					Tex.height = 68;
					
					iTween.MoveTo(gameObject,iTween.Hash("position",
														new Vector3(rightAnchor.transform.localPosition.x  + 100,0,gameObject.transform.localPosition.z),
														"time",0.7f,
														"EaseType",iTween.EaseType.linear,
														"islocal",true,
														"onComplete","onAnimationEnd",
														"onCompleteTarget",this.gameObject));
				}
				else
				{
					this.gameObject.transform.localScale = new Vector3(10,10,1);
					iTween.ScaleTo(this.gameObject,iTween.Hash("scale",Vector3.one,"time",1.0f,
														"easeType",iTween.EaseType.linear,"islocal",true));		
				}
			}
			else
			{		
				Msgparam msg_params = new Msgparam();
				msg_params.msgType = (int)MsgTypes.UI_FBCOUNTTIME;
				Global.mUIReceive.SendMessage("uiToui",msg_params);
			}
		}
	}
	
	/// <summary>
	/// The legs are chained by method name through iTween's onComplete, each one starting the next.
	/// </summary>
	void onAnimationHalf1(){
		iTween.MoveTo(gameObject,iTween.Hash("position",new Vector3(80,0,gameObject.transform.localPosition.z),
												"time",1,
												"EaseType",iTween.EaseType.linear,
												"islocal",true,
												"onComplete","onAnimationHalf2",
												"onCompleteTarget",this.gameObject));
	}
	
	
	void onAnimationHalf2(){
		iTween.MoveTo(gameObject,iTween.Hash("position",
										new Vector3(rightAnchor.transform.localPosition.x  + 100,0,gameObject.transform.localPosition.z),
										"time",0.5f,
										"EaseType",iTween.EaseType.linear,
										"islocal",true,
										"onComplete","onAnimationEnd",
										"onCompleteTarget",this.gameObject));
	}
	
	void onAnimationEnd(){
		this.initflag = true;
	}
}
