// Stand-in for the NGUI widget library, not NGUI itself: a sprite, named by its spriteName.
public class UISprite : UIWidget {
	
	public string spriteName;
}
