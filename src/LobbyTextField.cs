/*
 * Shows one chat line as "name: message", wrapped to the spacer's width; the spacer's height then
 * becomes the text height plus 3.
 */
using UnityEngine;

public partial class LobbyTextField : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		if(TextField != null) {
			TextField.SetClip(.77f, .06f);
		}
	}
	
	void OnDestroy () {
	
		if(TextField != null && TextField.GetComponent<Renderer>() != null) {
			Destroy(TextField.GetComponent<Renderer>().material);
		}
	}
	
	public void UpdateData(string userName, string message) {
	TextField.text = userName + ": " + message;
	TextField.WrapText(Spacer.cachedTransform.localScale.x);
	Spacer.cachedTransform.localScale = new Vector3(Spacer.cachedTransform.localScale.x, TextField.height + 3, 1f);	
	// Added after the resize so the collider fits the new text size.
	NGUITools.AddWidgetCollider(gameObject);		
	}
}
