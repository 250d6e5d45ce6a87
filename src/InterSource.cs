namespace InterSource {
	
	/*
	 * A message between UI parts, sent to the UI root's uiToui.
	 */
	public class Msgparam {
		public int msgType;
		public int param;
		public int msgDirection;
	}
	
	public enum MsgTypes {
		UI_CHONGZHIJILU = 1,//充值纪录
		UI_FBCOUNTTIME,//倒计时结束
		UI_CLOSE_WINDOWS,
		UI_OPEN_WINDOWS,
	}
}
