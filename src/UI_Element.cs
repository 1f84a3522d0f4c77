/*
 * Keeps a tree of screen-space UI elements drawn by a GUIText and/or GUITexture, turning pixel
 * offsets from an anchor corner into viewport positions and pushing alpha, visibility and raycast
 * layer down the tree. A parent drives its subtree through EditorUpdate or InternalUpdate, passing
 * dirty flags and the accumulated alpha to each child. Awake links Parent and a children list
 * sorted by descending world z, and AddChild/RemoveChild keep both sides in step. Unity mouse
 * callbacks are sent to the deepest visible element on the hit element's ancestor path, then
 * bubble up through Parent with one shared event args object.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// UI_Element is a 2D UI element. It is positioned in pixels using the X and Y properies relative to the anchor corner.
/// The Anchor can be set in the inspector, but also from code allowing for scripted resizing of the screen.
///
/// You can parent UI_Elements to eachother, but you cannot parent between UI_Elements and other Transforms.
/// </summary>
[AddComponentMenu("Valvafen/UI/UI_Element")]
[ExecuteInEditMode]
public partial class UI_Element : MonoBehaviour{
	public static UI_Manager UIManager{get; private set;}
	
	public event Action <UIElementEventArgs> MouseEnter;
	public event Action <UIElementEventArgs> MouseOver;
	public event Action <UIElementEventArgs> MouseExit;
	
	public event Action <UIElementEventArgs> MouseDown;
	public event Action <UIElementEventArgs> MouseUp;
	public event Action <UIElementEventArgs> MouseClick;
	public event Action <UIElementEventArgs> MouseDoubleClick;
	public event Action <UIElementEventArgs> MouseRightClick;
	
	public UI_Element Parent {get; private set;}
	public List<UI_Element> Children{ get{ return children; } }
	
	/// <summary>
	/// Editor-side tick: it pushes the inspector visibility toggle into IsVisible only when the
	/// toggle changed, and re-applies the position when X/Y or the transform moved since the last
	/// apply. It then walks the whole subtree.
	/// </summary>
	protected virtual void EditorUpdate(){
		if( EDITOR_startVisible != EDITOR_IsVisible ){
			EDITOR_startVisible = EDITOR_IsVisible;
			IsVisible = EDITOR_IsVisible;
		}
		// Move within the transform
		if( X != cachePixelPosition.x || Y != cachePixelPosition.y || !cacheScreenPosition.Equals(transform.localPosition)){
			UpdatePixelPosition();
		}
		
		// Fix any bad editor updates.
		if(children == null){
			// Awake rebuilds the children list and Parent link, so the foreach below cannot hit a
			// null list.
			Awake();
		}
		
		foreach(UI_Element child in children){
			child.EditorUpdate();
		}
	}
	
	/// <summary>
	/// Dirty flags from the parent are merged into this element's own flags before the early
	/// return. A hidden or inactive element therefore keeps them and applies the change once it is
	/// shown again.
	/// </summary>
	protected virtual void InternalUpdate(bool parentDirtyPosition, bool parentDirtyAlpha, float parentAlpha){
		
			bool isPlaying = true;
			DirtyAlpha = DirtyAlpha || parentDirtyAlpha;
			DirtyPosition = DirtyPosition || parentDirtyPosition;
			if(!isVisible || !gameObject.active){
				return;
			}
			
			// The isPlaying comparison means alpha is only re-applied in play mode. Alpha is the
			// requested value and the field alpha is the last one applied, so any difference
			// counts as dirty.
			bool isDirtyAlpha = (DirtyAlpha || (alpha != Alpha)) && Application.isPlaying == isPlaying;
			bool isDirtyPosition = DirtyPosition || (X != cachePixelPosition.x || Y != cachePixelPosition.y);
			bool isDirtyInteractivity = DirtyInteractivity || (isInteractive != IsInteractive);
			
			if(isDirtyAlpha){
				UpdateAlpha(parentAlpha);
			}
			
			if(isDirtyInteractivity){
				UpdateInteractivity();
			}
			
			// When the last applied alpha is zero, position and children are skipped. The subtree
			// has already been hidden by UpdateAlpha.
			if(alpha == 0){
				return;
			}
			
			if(isDirtyPosition){
				UpdatePixelPosition();
			}
			
			foreach(UI_Element child in children){
				// Children get this element's own dirty results and the product of alphas. For
				// example, a parent alpha of 0.5 and an Alpha of 0.8 reach the child as 0.4.
				child.InternalUpdate(isDirtyPosition, isDirtyAlpha, parentAlpha * Alpha);
			}
	}
	
	/// <summary>
	/// Walks to the root first, so handlers run root-first down to this element. A cancel, or a
	/// hidden element anywhere above, returns false and stops every element below it. The same args
	/// object is shared by all levels.
	/// </summary>
	public bool DispatchRightClick(UIElementEventArgs args){
		if(args == null){
			args = CreateUIElementEventArgs();
		}
		
		bool shouldBubble = true;
		if(Parent != null){
			shouldBubble = Parent.DispatchRightClick(args);
		}
		
		if(!shouldBubble || !IsVisible) {
			return false;
		}
		
		if(MouseRightClick != null){
			args.CurrentTarget = this;
			MouseRightClick(args);
			if(args.Cancel){
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Depth-first hit test. Among descendants that report a hit, it keeps the one with the
	/// greatest world z; on ties the earlier child in the list wins. Only when no descendant is
	/// hit, and this element is interactive, does it test its own GUIText and then its GUITexture.
	/// </summary>
	public UI_Element FindTopMostChildAtPoint(Vector3 screenPoint){
		if(!IsVisible || !gameObject.active){
			return null;
		}
		
		UI_Element deepChild = null;
		foreach(UI_Element child in children){
			UI_Element hitChild = child.FindTopMostChildAtPoint(screenPoint);
			if(hitChild == null){
				continue;
			}
			
			if(deepChild == null || deepChild.transform.position.z  < hitChild.transform.position.z ){
				deepChild = hitChild;
			}
		}
		
		if(deepChild == null && IsInteractive){
			if( this.GetComponent<GUIText>() != null && this.GetComponent<GUIText>().HitTest(screenPoint)){
				return this;
			}
			else if( this.GetComponent<GUITexture>() != null && this.GetComponent<GUITexture>().HitTest(screenPoint)){
				return this;
			}
			else{
				return null;
			}
		}else{
			return deepChild;
		}
	}
	
	/// <summary>
	/// Clamps Alpha to 0..1 and multiplies it by the inherited alpha. With parent 0.5 and Alpha 0.8
	/// the applied value is 0.4: the GUITexture color gets 0.2 (halved) and the GUIText material
	/// gets 0.4. At zero, or when hidden, the components are disabled, and a hovered element
	/// receives a synthetic mouse exit.
	/// </summary>
	public void UpdateAlpha(float parentAlpha){
		Alpha = Mathf.Clamp(Alpha, 0, 1);
		float appliedAlpha = parentAlpha * Alpha;
		if(GetComponent<GUITexture>() != null){
			if(appliedAlpha == 0 || !IsVisible){
				if(GetComponent<GUITexture>().enabled ){
					GetComponent<GUITexture>().enabled = false;
				}
				if(isMousedOvered){
					isMousedOvered = false;
					DispatchMouseExit(null);
				}
			}else{
				// OnMouseEnter doesn't fire while the texture is disabled.
				if(!GetComponent<GUITexture>().enabled ){
					GetComponent<GUITexture>().enabled = true;
				}
				float textureAlpha = appliedAlpha/2f;
				Color newColor = GetComponent<GUITexture>().color;
				newColor.a = textureAlpha;
				GetComponent<GUITexture>().color = newColor;
			}
		}
		
		if(GetComponent<GUIText>() != null){
			if(appliedAlpha == 0 || !IsVisible){
				if(GetComponent<GUIText>().enabled ){
					GetComponent<GUIText>().enabled= false;
				}
				if(isMousedOvered){
					isMousedOvered = false;
					DispatchMouseExit(null);
				}
			}else{
				// Same as above.
				if(!GetComponent<GUIText>().enabled ){
					GetComponent<GUIText>().enabled= true;
				}
				Color newColor = GetComponent<GUIText>().material.color;
				newColor.a = appliedAlpha;
				GetComponent<GUIText>().material.color = newColor;
			}
		}
		
		// Only a transition from a non-zero applied alpha to zero hides the subtree. Recording
		// alpha afterwards lets the next InternalUpdate see no change.
		if(Alpha==0 && alpha != 0){
			SetVisibilityRecursive(false);
		}
		
		
		alpha = Alpha;
		DirtyAlpha = false;
	}
	
	/// <summary>
	/// Converts pixels to viewport fractions and measures them from the chosen corner. For example,
	/// X=100, Y=50 on an 800x600 screen with TOP_LEFT gives x=0.125 and y=1-0.0833=0.9167. Corners
	/// without a case keep the plain fraction from the viewport's bottom-left. The centre cases add
	/// 0.5 so that offsets count from the middle.
	/// </summary>
	public void UpdatePixelPosition(){
		DirtyPosition = false;
		cachePixelPosition.x = X;
		cachePixelPosition.y = Y;
		Vector3 newPosition = 	new Vector3();
		newPosition.x = cachePixelPosition.x / Screen.width;
		newPosition.y = cachePixelPosition.y / Screen.height;
		newPosition.z = transform.localPosition.z;
		
		switch (Anchor){
			case AnchorCorner.TOP_LEFT:
				newPosition.y = 1-newPosition.y;
				break;
			case AnchorCorner.BOTTOM_RIGHT:
				newPosition.x = 1-newPosition.x;
				break;
			case AnchorCorner.TOP_RIGHT:
				newPosition.x = 1-newPosition.x;
				newPosition.y = 1-newPosition.y;
				break;
			case AnchorCorner.MIDDLE_CENTER:
				newPosition.x += 0.5f;
				newPosition.y += 0.5f;
				break;
			case AnchorCorner.TOP_CENTER:
				newPosition.y =  1-newPosition.y;
				newPosition.x += 0.5f;
				break;
			case AnchorCorner.BOTTOM_CENTER:
				newPosition.x += 0.5f;
				break;
		}
		
		transform.localPosition = newPosition;
		// EditorUpdate compares against this stored position to notice the transform being moved
		// directly.
		cacheScreenPosition = transform.localPosition;
	}
	
	private void OnDestroy(){
		if(Parent != null){
			Parent.RemoveChild(this);
		}
	}
	
	protected virtual void Awake(){
		// -1 marks the layer as not yet captured, so the layer the object had first is remembered
		// across repeated Awake calls.
		if(startingLayer == -1){
			startingLayer = this.gameObject.layer;
		}
		isMousedOvered= false;
		// Both caches are set to the opposite of the current settings. The first EditorUpdate and
		// InternalUpdate then see a mismatch and apply the visibility and the layer.
		EDITOR_startVisible = !EDITOR_IsVisible;
		isInteractive = !IsInteractive;
		isVisible = true;
		cachePixelPosition = new Vector3(X, Y, 0);
		
		FindParentAndChildren();
	}
	
	/// <summary>
	/// Only direct transform children that carry a UI_Element are adopted, and none is added twice.
	/// When there is no transform parent, Parent is left as it was.
	/// </summary>
	public void FindParentAndChildren (){
		Transform t = transform;
		if(t.parent != null){
			Parent = t.parent.GetComponent<UI_Element>();
		}
		
		if(children == null){
			children = new List<UI_Element>();
		}
		
		int childCount = t.childCount;
		for (int i=0; i<childCount; i++)
		{
		   Transform child = t.GetChild(i);
		   UI_Element childScript = child.gameObject.GetComponent<UI_Element>();
		   if(childScript == null){
		   	continue;
		   }
		   childScript.Parent = this;
		   if(!children.Contains(childScript)){
			   children.Add(childScript);
			}
		}
		// Descending world z keeps the front-most child first. FindTopMostChildAtPoint relies on
		// that order for ties.
		children = children.OrderByDescending(o => o.transform.position.z).ToList();
	}
	
	public void SetInteractiveRecursive(bool interactive){
		IsInteractive = interactive;
		isInteractive = !interactive;
		UpdateInteractivity();
		foreach(UI_Element element in children){
			element.SetInteractiveRecursive(interactive);
		}
	}
	
	/// <summary>
	/// Interactive elements go back to the layer they started on, or to DEFAULT_LAYER_NAME when
	/// that was 0. Non-interactive ones move to IGNORE_RAYCAST_LAYER_NAME, which Unity's OnMouse
	/// callbacks skip.
	/// </summary>
	private void UpdateInteractivity(){
		isInteractive = IsInteractive;
		int currentLayer = gameObject.layer;
		
		string layerName = IsInteractive?DEFAULT_LAYER_NAME:IGNORE_RAYCAST_LAYER_NAME;
		int targetLayer = LayerMask.NameToLayer(layerName);
		
		if(IsInteractive && startingLayer != 0  && startingLayer != -1){
			targetLayer = startingLayer;
		}
		
		if(currentLayer != targetLayer){
			gameObject.layer = targetLayer;
		}
		DirtyInteractivity = false;
	}
	
	/// <summary>
	/// Marking every flag dirty makes the first InternalUpdate apply alpha, position and
	/// interactivity. The visibility is then recomputed from the ancestors.
	/// </summary>
	protected virtual void Start(){
		UpdateCurrentVisiblity(isVisible);
		DirtyPosition = true;
		DirtyAlpha = true;
		DirtyInteractivity = true;
		
		UpdateVisibilityStack();
		UpdateInteractivity();
	}
	
	/// <summary>
	/// The child leaves its old parent's list, joins this one once, and the list is re-sorted by z.
	/// The local position values survive the transform reparent. The dirty flags make the next
	/// update recompute its position and alpha under the new parent.
	/// </summary>
	public UI_Element AddChild(UI_Element child){
		//Remove the child from anyone elses children
		if(child.Parent != null){
			child.Parent.RemoveChild(child);
		}
		
		child.Parent = this;
		if(children == null){
			children = new List<UI_Element>();
		}
		//Make sure we don't dup add.
		int currentIndex = children.IndexOf(child);
		if(currentIndex == -1){
			children.Add(child);
		}
		
		children = children.OrderByDescending(o => o.transform.position.z).ToList();
		
		//Can't reparent a gameObject without messing up its position, so save it off.
		Vector3 tempLoc = child.transform.localPosition;
		child.transform.parent = transform;
		child.transform.localPosition = tempLoc;
		child.DirtyPosition = true;
		child.DirtyAlpha = true;
		
		return child;
	}
	
	/// <summary>
	/// Parent is cleared only if the child was in this list. The transform hierarchy is left
	/// untouched.
	/// </summary>
	public UI_Element RemoveChild (UI_Element child){
		if(children == null){
			return child;
		}
		int currentIndex = children.IndexOf(child);
		if(currentIndex != -1){
			child.Parent = null;
			children.RemoveAt(currentIndex);
		}
		return child;
	}
	
	private void UpdateVisiblity(bool shouldBeVisible){
		// Just in case
		if(this == null){
			return;
		}
		
		if(GetComponent<GUIText>() != null && GetComponent<GUIText>().enabled != shouldBeVisible){
			GetComponent<GUIText>().enabled = shouldBeVisible;
		}
		if(GetComponent<GUITexture>() != null && GetComponent<GUITexture>().enabled != shouldBeVisible){
			GetComponent<GUITexture>().enabled = shouldBeVisible;
		}
		
		if(!shouldBeVisible && isMousedOvered){
			isMousedOvered = false;
			DispatchMouseExit(null);
		}
	}
	
	private void UpdateCurrentVisiblity(bool parentVisiblity){
		// Uses the last applied alpha rather than the requested Alpha.
		bool newVisibility = isVisible && alpha>0;
		
		if(!parentVisiblity){
			newVisibility = false;
		}
		
		if(GetComponent<GUIText>() != null && GetComponent<GUIText>().enabled != newVisibility){
			GetComponent<GUIText>().enabled = newVisibility;
		}
		if(GetComponent<GUITexture>() != null && GetComponent<GUITexture>().enabled != newVisibility){
			GetComponent<GUITexture>().enabled = newVisibility;
		}
		
		
		if(!newVisibility && isMousedOvered){
			isMousedOvered = false;
			DispatchMouseExit(null);
		}
	}
	
	public bool IsVisible{
		get{
			return isVisible;
		}
		set{
			if(isVisible!=value){
				isVisible = value;
				UpdateVisibilityStack();
			}
		}
	}
	
	/// <summary>
	/// Any hidden ancestor, or one whose Alpha is zero, hides this whole subtree. Otherwise each
	/// element's own flags decide.
	/// </summary>
	private void UpdateVisibilityStack(){
		bool visibilityFlag = true;
		// Find out if anything up stack is not lit and can't be seen.
		for(UI_Element ele = Parent; ele != null; ele = ele.Parent){
			if(!ele.isVisible || ele.Alpha == 0){
				visibilityFlag = false;
				break;
			}
		}
		SetVisibilityRecursive(visibilityFlag);
	}
	
	/// <summary>
	/// Visibility passed down is the AND of the parent's result, isVisible and Alpha&gt;0. A hidden
	/// element therefore hides all its descendants, whatever their own settings.
	/// </summary>
	protected void SetVisibilityRecursive(bool parentVisibility){
		bool setToVisible = parentVisibility;
		
		setToVisible &= isVisible;
		setToVisible &= Alpha>0;
		
		UpdateVisiblity(setToVisible);
		
		
		if(children == null){
			Awake();
		}
		
		foreach(UI_Element child in children){
			child.SetVisibilityRecursive(setToVisible);
		}
		
	}
	
	/// <summary>
	/// Recurses to the root and returns the last visible element on the path down to this one,
	/// stopping at the first hidden element. For root (visible) &gt; A (hidden) &gt; B, it returns
	/// root. If the root is hidden it returns null and no event is sent.
	/// </summary>
	private UI_Element FindDeepestElementEligibleForInput(){
		UI_Element returnElement = null;
		if(Parent != null){
			returnElement = Parent.FindDeepestElementEligibleForInput();
		}else if(isVisible){
			return this;
		}
		
		if(returnElement == null){
			return null;
		}
		
		if(returnElement != Parent){
			// return the next element graph
			return returnElement;
		}
		
		if(isVisible){
			return this;
		}else{
			return returnElement;
		}
	}
	
	private UIElementEventArgs CreateUIElementEventArgs(){
		// Target stays the element where the event started. Each dispatch level overwrites
		// CurrentTarget.
		return new UIElementEventArgs()
		{
			 Cancel = false,
			 Target = this,
			 MousePosition = 	Input.mousePosition
		};
	}
	
	private void OnMouseEnter(){
		// isMousedOvered is tracked so that hiding or fading out the element can send the matching
		// exit.
		isMousedOvered = true;
     	UI_Element deepChildThatCouldRespond = FindDeepestElementEligibleForInput();
     	if(deepChildThatCouldRespond != null){
     		deepChildThatCouldRespond.DispatchMouseEnter(null);
     	}
	}
	
	/// <summary>
	/// Enter, over, exit, down and up bubble to every ancestor regardless of args.Cancel.
	/// </summary>
	private void DispatchMouseEnter(UIElementEventArgs args){
		if(args == null){
			args = CreateUIElementEventArgs();
		}
		
		args.CurrentTarget = this;
				
		if(MouseEnter != null){
			MouseEnter(args);
		}
		
		if(Parent != null){
			Parent.DispatchMouseEnter(args);
		}
	}
	
	private void OnMouseOver(){
     	UI_Element deepChildThatCouldRespond = FindDeepestElementEligibleForInput();
     	if(deepChildThatCouldRespond != null){
     		deepChildThatCouldRespond.DispatchMouseOver(null);
     	}
	}
	
	private void DispatchMouseOver(UIElementEventArgs args){
		if(args == null){
			args = CreateUIElementEventArgs();
		}
		
		args.CurrentTarget = this;
				
		if(MouseOver != null){
			MouseOver(args);
		}
		
		if(Parent != null){
			Parent.DispatchMouseOver(args);
		}
	}
	
	private void OnMouseExit(){
		isMousedOvered = false;
     	UI_Element deepChildThatCouldRespond = FindDeepestElementEligibleForInput();
     	if(deepChildThatCouldRespond != null){
     		deepChildThatCouldRespond.DispatchMouseExit(null);
     	}
	}
	
	private void DispatchMouseExit(UIElementEventArgs args){
		if(args == null){
			args = CreateUIElementEventArgs();
		}
		
		args.CurrentTarget = this;
				
		if(MouseExit != null){
			MouseExit(args);
		}
		
		if(Parent != null){
			Parent.DispatchMouseExit(args);
		}
	}
	
	/// <summary>
	/// Holds the press position between OnMouseDown and release. Null means there was no tracked
	/// press.
	/// </summary>
	Vector3? mouseDownPosition;
	private void OnMouseDown(){
		mouseDownPosition = Input.mousePosition;
     	UI_Element deepChildThatCouldRespond = FindDeepestElementEligibleForInput();
     	if(deepChildThatCouldRespond != null){
     		deepChildThatCouldRespond.DispatchMouseDown(null);
     	}
	}
	
	private void DispatchMouseDown(UIElementEventArgs args){
		if(args == null){
			args = CreateUIElementEventArgs();
		}
		
		args.CurrentTarget = this;
				
		if(MouseDown != null){
			MouseDown(args);
		}
		
		if(Parent != null){
			Parent.DispatchMouseDown(args);
		}
	}
	
	private void OnMouseUp(){
		mouseDownPosition = null;
		UI_Element deepChildThatCouldRespond = FindDeepestElementEligibleForInput();
     	if(deepChildThatCouldRespond != null){
     		deepChildThatCouldRespond.DispatchMouseUp(null);
     	}
	}
	
	private void DispatchMouseUp(UIElementEventArgs args){
		if(args == null){
			args = CreateUIElementEventArgs();
		}
		
		args.CurrentTarget = this;
				
		if(MouseUp != null){
			MouseUp(args);
		}
		
		if(Parent != null){
			Parent.DispatchMouseUp(args);
		}
	}
	
	/// <summary>
	/// The limit applies to each axis on its own. A press at (100,100) and a release at (108,112)
	/// move 12 on y, which is over 10, so the click is dropped.
	/// </summary>
	public static float CLICK_ABORT_DISTANCE = 10f;
	private void OnMouseUpAsButton(){
		if(mouseDownPosition!=null){
			Vector3 dist = Input.mousePosition - (Vector3)mouseDownPosition;
			// Moving too far between press and release cancels the click.
			if(Mathf.Abs(dist.x) > CLICK_ABORT_DISTANCE || Mathf.Abs(dist.y) > CLICK_ABORT_DISTANCE){
				mouseDownPosition = null;
				return;
			}
		}
		mouseDownPosition = null;
		bool isDoubleClick = IsDoubleClick();
		UI_Element deepChildThatCouldRespond = FindDeepestElementEligibleForInput();
     	if(deepChildThatCouldRespond != null){
     		deepChildThatCouldRespond.DispatchClick(null, isDoubleClick);
     	}
	}
	
	/// <summary>
	/// MouseClick fires on every click, including the second click of a double. Cancel stops
	/// bubbling after both handlers of this level have run. It always returns true.
	/// </summary>
	private bool DispatchClick(UIElementEventArgs args, bool isDoubleClick){
		if(args == null){
			args = CreateUIElementEventArgs();
		}
		if(MouseClick != null){
			args.CurrentTarget = this;
			MouseClick(args);
		}
		if(isDoubleClick && MouseDoubleClick != null){
			args.CurrentTarget = this;
			MouseDoubleClick(args);
		}
		if(Parent != null && !args.Cancel){
			Parent.DispatchClick(args, isDoubleClick);
		}
		return true;
	}
	
	/// <summary>
	/// A second click within DOUBLE_CLICK_SECONDS of the first counts as a double. For example,
	/// clicks at 1.0 and 1.2 with a 0.3 window give a gap of 0.2. lastClickTime is then reset to -1
	/// and lockClick blocks detection for one more window, so a quick third click does not pair
	/// with the second.
	/// </summary>
	private bool IsDoubleClick(){
		if(disableDoubleClicks){
			return false;
		}
		if(lastClickTime > 0 && (Time.time - lastClickTime) < DOUBLE_CLICK_SECONDS){
			lastClickTime = -1;
			StartCoroutine(lockClick());
			return true;
		}else{
			lastClickTime = Time.time;
			return false;
		}
	}
	
	private IEnumerator lockClick(){
		disableDoubleClicks = true;
		yield return new WaitForSeconds(DOUBLE_CLICK_SECONDS);
		disableDoubleClicks = false;
	}
}
