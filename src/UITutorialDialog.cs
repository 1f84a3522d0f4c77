/*
 * A tutorial overlay popup that shows a text box with an optional OK button and highlights UI
 * targets by cloning them into TargetsPanel, with optional arrows pointing at them. UpdateData
 * sets text and layout, then AddTarget clones each target listed in data.Targets. Clicks on a
 * clone are forwarded to the original object's handlers and, for step targets, to
 * OnTutorialTargetClick, which clears clones and arrows, closes the popup through PopupSignal and
 * calls data.ContinueTutorialCallback. Show and Hide move the text box on or off screen by a pixel
 * offset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Twitch;

public partial class UITutorialDialog : BasePopup, IPopup
{
	
	public UITutorialDialog()
    {
		// Arrows and ClonedTargets track everything AddTarget creates, so Clear can destroy it
		// all.
		Arrows = new List<UITutorialArrow > ();
		ClonedTargets = new List<GameObject> ();
		WhitespacePadding = 45f;
		OkButtonShowingSize = 60f;
		OkButtonMissingSize = 10f;
    }

	//------ OVERRIDDEN METHODS

	public override void Accept ()
	{
		base.Accept ();
	}
	
	public override void Decline ()
	{
		base.Decline ();
	}

	public override void UpdateData (IPopupData newData)
	{
		base.UpdateData (newData);
		
		data = (UITutorialDialogData)newData;

        // The text box is disabled entirely when there is no body text.
        NGUITools.SetEnabled(DialogAnchor.gameObject, !string.IsNullOrEmpty(data.BodyText));
		Text.text = data.BodyText;
		Text.WrapText (455f);

		bool hasOkButton = !string.IsNullOrEmpty(data.OkButtonText);
		NGUITools.SetEnabled(OkButton,hasOkButton);
		if(hasOkButton)
		{
			OkButton.SetText(data.OkButtonText, true);
		}

		// The text area gives up 60 units at the bottom when the OK button shows, otherwise 10.
		TextCentererStretch.relativeSizeAdjust.y = hasOkButton ? -OkButtonShowingSize : -OkButtonMissingSize;

		float newHeight = Math.Max(Text.height+(hasOkButton ? OkButtonShowingSize : OkButtonMissingSize)+WhitespacePadding, 118f);

		DialogAnchor.relativeOffset = data.DialogAnchorRelativeOffset;

		if(!string.IsNullOrEmpty(data.OkButtonText))
		{
			// The handler is removed before it is added, so a reused dialog calls it once per click.
			UIEventListener okListener = UIEventListener.Get(OkButton.gameObject);
			okListener.onClick -= OnTutorialTargetClick;
			okListener.onClick += OnTutorialTargetClick;
		}
		else
		{
			// Without OK text the whole listener component is destroyed, dropping every click
			// handler on the button.
			UIEventListener listener = OkButton.GetComponent<UIEventListener>();
			if(listener != null)
			{
				UnityEngine.Object.Destroy(listener);
			}
		}

		// Targets are added after the text layout is set.
		foreach(UITutorialRegisterTargetVO vo in data.Targets) 
		{
			AddTarget(vo);
		}
	}

	private void OnTutorialTargetClick (GameObject go)
	{
		UIEventListener okButtonListener = OkButton.GetComponent<UIEventListener>();
		// A click on the hidden OK button removes its listener and returns without advancing the
		// tutorial.
		if(string.IsNullOrEmpty(data.OkButtonText) && go == OkButton.gameObject)
		{
			//We clicked the Ok Button with no data's OkButtonText. Cause its invisible and we don't want this handler any more after the first click.
			if(okButtonListener != null)
			{
				UnityEngine.Object.DestroyImmediate(okButtonListener);
			}
			return;
		}

		// Unsubscribing from the clicked object keeps a later click on it from advancing the
		// tutorial again.
		UIEventListener.Get(go).onClick -= OnTutorialTargetClick;

		Clear();
		
		PopupSignal.Dispatch( new UITutorialDialogData(), false );

		if(data.ContinueTutorialCallback != null) 
		{
			data.ContinueTutorialCallback();
		} 
		else 
		{
			Debug.LogError("FTUE: Clicked tutorial Target but Callback was null step: " + data.Step);
		}
	}


	// ---------------------------------TARGET--------------------------------
	public void AddTarget (UITutorialRegisterTargetVO vo)
	{
		GameObject targetToClone = null;
		
		// Container targets are searched by type and name inside the container; otherwise the
		// arrow target itself is cloned; a vo with neither is logged and skipped.
		if(vo.Container != null)
		{
			targetToClone = GetTargetFromContainer(vo.Container,data.ContainerTargetType,data.ContainerTargetName);
		}
		else if(vo.ArrowTarget != null)
		{
			targetToClone = vo.ArrowTarget;
		}
		else
		{
			Debug.LogError("Could not find a tutorial target to clone in vo with tutorial step: " + vo.TutorialStep + " vo.Arrowtarget: " + vo.ArrowTarget);
			return;
		}
		
		//clone this guy so it exists in the tutorialDialogBox
		UITutorialTargetComponent[] comps = targetToClone.GetComponents<UITutorialTargetComponent>();
		// These components are turned off on the original before Instantiate, so the clone is
		// created with them off as well.
		foreach(UITutorialTargetComponent comp in comps)
		{
			comp.enabled = false; // disable all these components to not mess up clone.
		}
		
		GameObject targetClone = UnityEngine.Object.Instantiate(targetToClone) as GameObject;
		ClonedTargets.Add(targetClone);
		
		UITutorialTargetComponent targetClonedComponent = targetClone.GetComponent<UITutorialTargetComponent>();
		//enable the highlight if the component has one.
		if(targetClonedComponent != null && targetClonedComponent.HighlightObject != null)
		{
			ToggleHighlightObject(targetClonedComponent.HighlightObject,true);
		}
		
		targetClone.transform.parent = TargetsPanel.transform;
		
		// The original's world position is converted into TargetsPanel space so the clone sits
		// exactly over the original.
		Vector3 posLocalOfOldParent = TargetsPanel.transform.InverseTransformPoint(targetToClone.transform.position);
		UIPanel panel = null;
		
		
		UIWidget[] widgets = targetClone.GetComponentsInChildren<UIWidget>();
		foreach(UIWidget clone in widgets) 
		{
			panel = clone.panel;
			// Each widget is reassigned to the panel found from its new transform, so it draws as
			// part of the tutorial panel rather than its old one.
			clone.panel = UIPanel.Find(clone.transform);
			clone.ParentHasChanged();
		}
		
		// The clone is placed at z -50 in the panel's space and at unit scale, regardless of the
		// original's scale.
		targetClone.transform.localPosition = new Vector3(posLocalOfOldParent.x, posLocalOfOldParent.y, -50f);
		targetClone.transform.localScale = Vector3.one;
		
		UIWidget widgetContainer = vo.ArrowWidgetContainer;

		// The arrow anchors to the vo's own widget, else to a widget named in data inside the
		// clone for container targets.
		if(widgetContainer == null && vo.Container != null)
		{
			widgetContainer = GetWidgetContainer(targetClone, data.ContainerArrowWidgetContainerName);
		}
		
		//-------------ARROW-----------------------
		if(vo.ArrowDirection != UITutorialArrowDirection.NONE)
		{
			PlaceArrow(widgetContainer, vo.ArrowDirection,vo.ArrowText,vo.ShowArrow);
		}

		//-------------CLICKABLE------------
		GameObject originalClickObject = targetToClone;
		GameObject cloneClickTarget = targetClone;

		// When an internal click target is named, the same-named child is used in both clone and
		// original so the forwarded handlers match.
		if (!string.IsNullOrEmpty(data.ContainerInternalClickTargetName))
		{
			cloneClickTarget = GameObjectUtilities.FindChildRecursive(targetClone.transform, data.ContainerInternalClickTargetName).gameObject;

			if (cloneClickTarget == null)
			{
				Debug.LogError("Could not find click target named: " + data.ContainerInternalClickTargetName + " within container: " + targetClone);
				
			}
			originalClickObject = GameObjectUtilities.FindChildRecursive(targetToClone.transform, data.ContainerInternalClickTargetName).gameObject;
		}

		//if this is a container perhaps our target is the container and we need a call to the
		//operation specified in data
		if (!data.SkipDefaultClickActions)
		{
			// The original's current onClick delegate is added to the clone's, so clicking the
			// clone performs the same action; handlers added to the original later are not
			// included.
			UIEventListener.Get(cloneClickTarget).onClick += UIEventListener.Get(originalClickObject).onClick;
		}
		
		if(vo.IsStepClickTarget) 
		{
			// Step click targets also advance the tutorial.
			UIEventListener.Get(cloneClickTarget).onClick += OnTutorialTargetClick;
		}
	}

	
	private void PlaceArrow(UIWidget widgetContainer, UITutorialArrowDirection dir, Twitch.LocStrings locString, bool showArrow)
	{
		// The arrow is parented to TargetsPanel and recorded in Arrows so RemoveArrows can destroy
		// it.
		UITutorialArrow arrow = GameObjectUtilities.CreatePrefab<UITutorialArrow> ("Prefabs/UI/Tutorial/UITutorialArrow", TargetsPanel.transform);
		
		// Text is shown only when a string other than NONE is given.
		bool hasText = !string.Equals(LocStrings.NONE, locString);

		if(hasText)
		{
			arrow.SetText(LocDataManager.GetString(locString)); 
		}
		arrow.EnableText(hasText);
		
		arrow.Anchor.widgetContainer = widgetContainer;

		arrow.SetPosition(dir, showArrow);
		
		Arrows.Add(arrow);
	}
	
	//--------------INSTANCE METHODS
	
	private void ToggleHighlightObject(GameObject go, bool toShow)
	{
		
		if(go != null) 
		{
			NGUITools.SetEnabled(go, toShow);
		}
	}

	private GameObject GetTargetFromContainer(GameObject container, System.Type type, string containerTargetName)
	{
		GameObject targetToClone = null;

		// Returns the first child component of the given type whose object name matches, or null
		// when none does.
		foreach(Component comp in container.GetComponentsInChildren(type))
		{
			if(comp.name == containerTargetName)
			{
				targetToClone = comp.gameObject;
				break;
			}
		}

		return targetToClone;
	}

	private UIWidget GetWidgetContainer(GameObject container, string widgetContainerName)
	{
		UIWidget result = null;
		
		// Returns the first child widget with the given name, or null.
		foreach(UIWidget widget in container.GetComponentsInChildren<UIWidget>())
		{
			if(widget.name == widgetContainerName)
			{
				result = widget;
				break;
			}
		}
		
		return result;

	}

	//--------PUBLIC---------
	public override void Show()
	{
		base.Show();

		// Move the dialog on screen (relative anchor to a position)
		// relative offset pixel adjust is toggled between 0 and 4000 to show/hide it.
		DialogAnchor.relativeOffsetPixelAdjust.x = 0f;
		// ManualUpdate applies the new offset at once.
		Anchor.ManualUpdate();
	}
	
	public override void Hide()
	{
		base.Hide();
		
		// Move the dialog off screen (relative anchor to an offset from position)
		DialogAnchor.relativeOffsetPixelAdjust.x = 4000f;
		Anchor.ManualUpdate();
	}
	
	public void Clear () 
	{
		// Targets are removed before arrows; both lists are replaced with empty ones.
		RemoveTargets ();
		RemoveArrows ();
	}
	
	// ------------------------TARGET MOVING AND REMOVING
	
	private void RemoveTargets () 
	{
		// Highlights are turned off on the original objects named in the vos, and the clones are
		// destroyed separately.
		foreach(UITutorialRegisterTargetVO vo in data.Targets) 
		{
			RemoveTarget(vo);
		}
		foreach(GameObject targetClone in ClonedTargets) 
		{
			UnityEngine.Object.Destroy(targetClone);
		}
		ClonedTargets = new List<GameObject>();
	}
	
	private void RemoveArrows () 
	{
		foreach (UITutorialArrow arrow in Arrows) 
		{
			UnityEngine.Object.Destroy (arrow.gameObject);
		}
		Arrows = new List<UITutorialArrow>();
	}
	
	private void RemoveTarget(UITutorialRegisterTargetVO vo) 
	{
		ToggleHighlightObject(vo.HighlightObject, false);
				
		// A vo found through a container may have no ArrowTarget, and then there is nothing to reset here.
		if(vo.ArrowTarget == null)
		{
			return;
		}
		UIWidget[] widgets = vo.ArrowTarget.GetComponentsInChildren<UIWidget>();
		foreach(UIWidget clone in widgets) 
		{
			// Widgets under the original target re-resolve their panel from their own transform.
			clone.panel = UIPanel.Find(clone.transform);
		}
	}
}
