/*
 * Listens on registration for scroll-position requests and part-sold events, and stops listening
 * on removal. A scroll request resets the draggable panel to a relative position, and a sale
 * rebuilds the tree view. FixedUpdate refreshes an owned/maximum count label only when the part
 * count changes or the label is empty.
 */
using System;
using System.Runtime.CompilerServices;
using strange.extensions.mediation.impl;
using Twitch;
using UnityEngine;

public partial class InventoryMediator : Mediator
{
	public InventoryMediator()
	{
		// -1 never equals a real count, so the first FixedUpdate writes the label.
		this.lastItemCount = -1;
	}

	public override void OnRegister()
	{
		base.OnRegister();
		this.InventorySetScrollBarSignal.AddListener(new Action<float>(this.SetScrollBarLocation));
		this.AvatarPartSoldSignal.AddListener(new Action(this.UpdateInventoryTree));
		// Records the Items child's local position once, at registration.
		this.view.ItemsPositionWhenExpanded = GameObjectUtilities.FindChildRecursive(this.view.transform, "Items").transform.localPosition;
		if (Application.isEditor)
		{
			// In the editor the scroll wheel moves the panel by a smaller fixed factor.
			this.view.DraggablePanel.scrollWheelFactor = 0.04f;
		}
	}

	public override void OnRemove()
	{
		base.OnRemove();
		this.InventorySetScrollBarSignal.RemoveListener(new Action<float>(this.SetScrollBarLocation));
		this.AvatarPartSoldSignal.RemoveListener(new Action(this.UpdateInventoryTree));
	}

	private void SetScrollBarLocation(float pxScroll)
	{
		this.view.DraggablePanel.relativePositionOnReset = new Vector2(0f, pxScroll);
		this.view.DraggablePanel.ResetPosition();
	}

	public void FixedUpdate()
	{
		int num = ProfileManager.Profile.Avatar.PartsByIndex.Count;
		// An empty label forces a rewrite even when the count is unchanged.
		if (this.view.ShowInventorySize && (num != this.lastItemCount || this.view.InventorySizeLabel.text == string.Empty))
		{
			// For example, 12 parts with a maximum of 50 shows "(12/50)".
			this.view.InventorySizeLabel.text = string.Format("({0}/{1})", num, ProfileManager.Profile.Avatar.MaxParts);
			this.lastItemCount = num;
		}
	}

	private void CategoryChanged(Enum primaryFilter, Enum secondaryFilter)
	{
	}

	private void OnCategoryClick(Enum primaryFilter, Enum secondaryFilter)
	{
	}

	private void UpdateInventoryTree()
	{
		this.view.TreeView.UpdateTreeView();
	}
}
