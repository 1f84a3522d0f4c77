/*
 * Shows an image for a path in the attached GUITexture, requesting it from WebTextureManager under
 * a fixed folder prefix. A flag allows one request per path. ReleaseImage destroys the fetched
 * WebTexture, and replies that arrive after destruction or for a replaced path are destroyed
 * instead of shown.
 */
using UnityEngine;

/// <summary>
/// Takes a path to a game image, and sets it from the WebTextureManager.
/// </summary>
[AddComponentMenu("Valvafen/UI/Components/UI_ImageTile")]
[RequireComponent(typeof(GUITexture))]
[ExecuteInEditMode]
public partial class UI_ImageTile : MonoBehaviour {
	private static readonly string PATH_PREFIX = "GameImages/";
	
	public UI_Element UIElement{get;
	private set;}
	
	void Update(){
	}
	
	void Start(){
		if(hasRequestedIcon==false){
			iconTexture.texture = null;
		}
	}
	
	public void Clear(){
		ReleaseImage();
		path = null;
	}
	
	public void SetImage(Texture imageTexture){
		Clear();
		hasRequestedIcon = true;
		iconTexture.texture = imageTexture;
	}
	
	public void SetImagePath(string imagePath){
		// Only a new path releases the current image. LoadImage must still be called to fetch it.
		if(path == imagePath){
			return;
		}
		
		ReleaseImage();
		
		path = imagePath;
	}
	
	public void SetImageFormat(TextureFormat format){
		textureFormat = format;
	}
	
	/// <summary>
	/// Does nothing if a request is already out or an image is set. An empty or null path just
	/// clears the texture.
	/// </summary>
	public void LoadImage(){
		if(hasRequestedIcon){
			return;
		}
		if(string.IsNullOrEmpty(path)){
			iconTexture.texture = null;
			return;
		}

		hasRequestedIcon = true;
	
		// A null textureFormat sends the request without a format argument.
		if(textureFormat==null){
			WebTextureManager.GetWebTexture(PATH_PREFIX + path, null, HandleTextureReady);
		}else{
			WebTextureManager.GetWebTexture(PATH_PREFIX + path, (TextureFormat)textureFormat, null, HandleTextureReady);
		}
	}
	
	private void Awake(){
		UIElement = GetComponent<UI_Element>();
		iconTexture = GetComponent<GUITexture>();
	}
	private void OnDestroy(){
		isDestroyed = true;
		ReleaseImage();
	}
	
	private void HandleTextureReady(WebTexture webTexture){
		if(isDestroyed){
			if(Application.isPlaying){
				webTexture.Destroy();
			}
			return;
		}
		
		// The reply belongs to a path that has since been replaced, so it is discarded.
		if(webTexture.URL != PATH_PREFIX + path){
			if(Application.isPlaying){
				webTexture.Destroy();
			}
			return;
		}
		
		currentWebTexture = webTexture;
		
		iconTexture.texture = webTexture.Image;
				
		iconTexture.pixelInset = PixelInset;
		
		if(TextureChanged != null){
			TextureChanged();
		}
	}
	/// <summary>
	/// Only acts in play mode, and only after a request or a SetImage. It clears the flag so
	/// LoadImage can run again.
	/// </summary>
	public void ReleaseImage(){
		if(Application.isPlaying == false){
			return;
		}
		
		if(hasRequestedIcon == false){
			return;
		}
		
		hasRequestedIcon = false;
		if(currentWebTexture != null){
			currentWebTexture.Destroy();
			currentWebTexture = null;
		}
		
		if(iconTexture != null){
			iconTexture.texture = null;
		}
	}
}
