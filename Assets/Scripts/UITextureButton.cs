using UnityEngine;

/// <summary>
/// A full-screen page button drawn with a texture. It shows normalImage (touchedImage is the look
/// while pressed), and a tap calls its method like any EZ GUI button.
/// </summary>
public class UITextureButton : UIButton
{
	public Texture2D normalImage;
	public Texture2D touchedImage;
	
	void Update()
	{
		guiTexture.texture = normalImage;
	}
}
