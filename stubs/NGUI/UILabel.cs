// Stand-in for the NGUI widget library, not NGUI itself: a text label.
public class UILabel : UIWidget {
	
	public string text;
	public int fontSize;
}
