// Stand-in for the NGUI widget library, not NGUI itself: a widget showing a texture.
using UnityEngine;

public class UITexture : UIWidget {
	
	public Texture mainTexture;
	
	// Takes the texture's size.
	public override void MakePixelPerfect() {
		if(mainTexture != null){
			width = mainTexture.width;
			height = mainTexture.height;
		}
	}
}
