/*
 * Rescales the BuyOverlayGO GUI texture's pixel inset by the ratio of screen width to
 * CONST.BASE_WIDTH, applies that factor to all four inset values and adds CONST.UI_Y_OFFSET to y.
 */
using UnityEngine;

public class BuyOverlay : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	int Resolutionw = Screen.width;
	int Resolutionh= Screen.height;
	
	float widthScale = Screen.width/ CONST.BASE_WIDTH;
	
	GameObject buyOverlayGO;
	buyOverlayGO = GameObject.Find ("BuyOverlayGO");

	GUITexture buyGUI = buyOverlayGO.guiTexture;
	buyGUI.pixelInset = new Rect(buyGUI.pixelInset.x * widthScale, buyGUI.pixelInset.y * widthScale + CONST.UI_Y_OFFSET, buyGUI.pixelInset.width * widthScale, buyGUI.pixelInset.height*widthScale);
	
	
		
	}
}
