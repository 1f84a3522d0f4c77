/*
 * Lays out a spectator control hint: a text label placed to the right of one or two key captions,
 * each inside a border sprite sized to its text. Init first measures spacing from the prefab,
 * writes the key text, resizes the border, and then moves the label past it. The two-key Init
 * clones the first border and caption for the second key. SetWidth should run after Init, because
 * it reads the border width that Init computes.
 */
using UnityEngine;

public partial class SpectatorUIButton : MonoBehaviour {

	void StartUp () {
		backgroundWidth = Background.transform.localScale.x;
		keyBorderWidth = KeyBorder.transform.localScale.x + 2 * KeyBorder.transform.localPosition.x;
		labelOffset = 3;
		keyLabelOffset = KeyLabel.transform.localPosition.x - KeyBorder.transform.localPosition.x;
		// This is the margin between the caption text and its border, read before any text is set,
		// so borders keep it whatever the key text's width.
		keyBorderOffset = KeyBorder.transform.localScale.x - KeyLabel.width;
	}
	
	public void Init (string label, string key) {
		StartUp ();
		KeyLabel.text = key;	
		MathUtilities.SetLocalScale (KeyBorder.transform, KeyLabel.width + keyBorderOffset);
		// Recomputed after resizing: the border's width plus its left offset counted on both
		// sides.
		keyBorderWidth = KeyBorder.transform.localScale.x + 2 * KeyBorder.transform.localPosition.x;
		MathUtilities.SetLocalPosition (Label.transform, keyBorderWidth + labelOffset);
		Label.text = label;
	}

	public void Init (string label, string key1, string key2) {
		Init (label, key1);

		KeyBorder2 = ((GameObject)Object.Instantiate (KeyBorder.gameObject)).GetComponent<UISprite>();
		KeyBorder2.gameObject.AttachToParent (gameObject);
		KeyLabel2 = ((GameObject)Object.Instantiate (KeyLabel.gameObject)).GetComponent<UITextField>();
		KeyLabel2.gameObject.AttachToParent (gameObject);

		MathUtilities.SetLocalPosition (KeyBorder2.transform, keyBorderWidth);
		KeyLabel2.text = key2;
		MathUtilities.SetLocalPosition (KeyLabel2.transform, keyBorderWidth + keyLabelOffset);
		MathUtilities.SetLocalScale (KeyBorder2.transform, KeyLabel2.width + keyBorderOffset);
		// The span now runs from the first border's offset to the right edge of the second border.
		keyBorderWidth = KeyBorder2.transform.localScale.x + KeyBorder.transform.localPosition.x + KeyBorder2.transform.localPosition.x;
		MathUtilities.SetLocalPosition (Label.transform, keyBorderWidth + labelOffset);
	}
	
	public void SetWidth (float width) {
		backgroundWidth = width;
		MathUtilities.SetLocalScale (Background.transform, backgroundWidth);
		float shrinkFontWidth = backgroundWidth - keyBorderWidth - 4;
		Label.ShrinkFontToFit (shrinkFontWidth);
	}
}
