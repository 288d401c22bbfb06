/*
 * Shows a bundle's feature pages one image at a time. Awake picks featuresbundle1 or
 * featuresbundle2 by the stored bundle id and loads page 01 into canvBtn. Each OnTouch moves to
 * the next page, and the touch after page 02 returns to the shop scene.
 */
using UnityEngine;

public class ShopFeatureController : UIController
{				
	#region Private members
	
	private const string ASSETS_PATH = "Images/shop_menu/";
	
	/// <summary>
	/// Pages count from 1. OnTouch moves to 2, and anything past 2 leaves the screen.
	/// </summary>
	private int index = 1;	
	private string namePreFix = "featuresbundle1";
	private string addOnPath = string.Empty;	
	
	public UITextureButton canvBtn = null;
	
	
	#endregion

	#region implemented abstract members of UIController

	public override void Awake ()
	{
		base.Awake ();	
		
		int bundelIndex = PlayerPrefs.GetInt(CONST.KEY_BUNDEL_ID, 0);
		
		// Only id 1 selects the second bundle. Any other stored value, including a missing key,
		// keeps the first.
		if(bundelIndex == 1){
			namePreFix = "featuresbundle2";
		}		
		
		namePreFix += "_page0";
		
		// canvBtn must already be assigned when Awake runs, because the first image is set here.
		ChangeImage();							
	}

	public override void Start ()
	{
		base.Start ();				
		
		Invoke("HideLoadingScreen", 1.0f);	
	}
				
	private void OnTouch(){		
		++index;		
		
		if(index > 2){			
			PlaySoundById(UISound.SELECT_SOUND);
			StartCoroutine(LoadLevelByName(CONST.DMC_SHOP));
		}else{			
			ChangeImage();			
			PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		}
	}
	
	private void ChangeImage(){					
		// With index 1 the name is featuresbundle1_page01. A loaded texture that is not a
		// Texture2D makes the casts below throw.
		Texture texture = LoadTexture(namePreFix + index.ToString());
		canvBtn.normalImage = (Texture2D)texture;
		canvBtn.touchedImage = (Texture2D)texture;
	}
	
	Texture LoadTexture (string fileName)
	{			
		string assetPath = ASSETS_PATH + addOnPath + fileName;
		print(assetPath);
		
		return (Texture)Resources.Load(assetPath, typeof(Texture));		
	}  
	
	#endregion	
}
