/*
 * Sizes a GUITexture to the full screen on every update, with an option to scale the texture's
 * original size until it covers the screen with its aspect ratio kept, then runs the normal
 * element update.
 */
using UnityEngine;
using System.Linq;

[AddComponentMenu("Valvafen/UI/Components/UI_FullScreenTexture")]
[RequireComponent(typeof(GUITexture))]
[ExecuteInEditMode]
public partial class UI_FullScreenTexture : UI_Element{
	public UI_FullScreenTexture():base(){
		cachedPixelInsets = new Rect(0,0,0,0);
	}
	
	protected override void Awake(){
		base.Awake();
		
		texture = GetComponent<GUITexture>();
		
		if(texture.texture != null){
			originalTextureSize.x =			texture.texture.width;
			originalTextureSize.y = 		texture.texture.height;
		}
	}
	
	protected override void InternalUpdate(bool parentPositionDirty, bool parentDirtyAlpha, float parentAlpha){
		// Without a main camera the whole update is skipped, including the base update.
		if(Camera.main == null){
			return;
		}
		
		cachedPixelInsets.x = 0;
		cachedPixelInsets.y = 0;
		cachedPixelInsets.width = Screen.width;
		cachedPixelInsets.height = Screen.height;
		
		if(MaintainAspectRatio){
			// Scales by the larger ratio so the screen is covered. A 1024x512 texture on an
			// 800x600 screen gives ratios 0.78 and 1.17, so it becomes 1200x600 and overflows
			// horizontally.
			float 	x_ratio = Screen.width/originalTextureSize.x;
			float 	y_ratio = Screen.height/originalTextureSize.y;
			float 	ratio          = Mathf.Max(x_ratio, y_ratio);
			float 	width          = ratio * originalTextureSize.x;
			float 	height         = ratio * originalTextureSize.y;
			cachedPixelInsets.width = width;
			cachedPixelInsets.height = height;
		}
		
		Vector2 positionWorld = Vector2.zero;
		if(Parent != null){
			Vector3 pos = Parent.transform.position;
			positionWorld = Camera.main.ViewportToScreenPoint(	pos);
		}
		
		// The parent's pixel position is negated so that the parent's offset is cancelled out.
		X = -positionWorld.x;
		Y = -positionWorld.y;
		
		texture.pixelInset = cachedPixelInsets;
		
		base.InternalUpdate(parentPositionDirty, parentDirtyAlpha, parentAlpha);
	}
}
