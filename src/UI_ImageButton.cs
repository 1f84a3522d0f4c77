using UnityEngine;

/// <summary>
/// Takes UISprite references for the normal, down, and hover states for playing a button
/// Adjusts the size of the target sprite to reflect the full size of the currently active sprite and ensure the sprite is always as big as its original size. (scale == 1)
/// THIS MAY NOT WORK WITH A SPRITE PARENT/CHILD, as it's currently implemented.
/// </summary>
public partial class UI_ImageButton : MonoBehaviour {
	void Awake () {
	}
	
	private void OnEnable(){
		if(target != null){
			// Picks the hover sprite at enable when the pointer is already over the button, since
			// no hover event will come until it moves.
			target.spriteName = UICamera.IsHighlighted(gameObject)?hoverSprite:normalSprite;
		}
	}
	
	private void Start(){
		if(target == null){
			target = GetComponentInChildren<UISprite>();
		}
		
		// MakePixelPerfect resets the sprite's scale to its image size; this captured scale is
		// restored after every swap so the button keeps its layout size.
		originalScale = target.transform.localScale;

	}
	private void OnHover (bool isOver) {
		if(enabled && target != null)
        {
            target.spriteName = isOver ? hoverSprite : normalSprite;
			target.MakePixelPerfect();
			target.transform.localScale = originalScale;
        }
    }
	
	private void OnPress (bool pressed)
    {
        if(enabled && target != null)
        {
            target.spriteName = pressed ? pressedSprite : normalSprite;
			target.MakePixelPerfect();
			target.transform.localScale = originalScale;
        }
    }
}
