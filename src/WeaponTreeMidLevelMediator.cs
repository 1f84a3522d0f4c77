/*
 * Rebuilds the mid-level weapon tree each time node data arrives. It clears the old nodes and
 * lines, fills the header and wallet fields, then creates node prefabs from the VO tree, anchoring
 * each to its predecessor and drawing a connecting line. Children with NodeId below 10 extend a
 * horizontal chain through CreateNode, which recurses with the same split. Children with NodeId 10
 * or above hang in a vertical chain through CreateChildNode, where all descendants stay vertical.
 * Buttons are wired at creation; their handlers dispatch signals keyed by the stored WeaponID and
 * the clicked node's NodeId.
 */
using UnityEngine;
using System.Collections;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using IxroNix;
using Twitch.DataContracts.Profile;
using System;
using Twitch;

public partial class WeaponTreeMidLevelMediator : Mediator
{
    public override void OnRegister()
    {
        // Subscribed on register and removed in OnRemove, so a removed mediator no longer rebuilds
        // the tree.
        WeaponTreeMidLevelDataUpdatedSignal.AddListener(UpdateData);
        
        UIEventListener.Get(view.SellButton.gameObject).onClick += OnSell;
        UIEventListener.Get(view.WeaponNode).onClick += OnWeaponNodeClick;
        UIEventListener.Get(view.WeaponNode).onHover += OnWeaponNodeHover;
        UIEventListener.Get(view.ConvertOXPButton.gameObject).onClick += OnConvertOXP;

        // The hover highlight stays hidden until OnWeaponNodeHover reports the pointer entering.
        NGUITools.SetActive(view.HoverState, false);
    }

    public override void OnRemove()
    {
        WeaponTreeMidLevelDataUpdatedSignal.RemoveListener(UpdateData);
    }

    private void UpdateWalletInfo()
    {
        Currency currency = ProfileManager.Profile.Currency;
        view.GXPValue.text = currency.GXP.ToString();
        view.OXPValue.text = currency.OXP.ToString();
        view.CoinValue.text = currency.Coins.ToString();
        // The total adds the weapon's WXP to the profile's GXP; for example, WXP 120 and GXP 30
        // show 150. WXP is only set in UpdateData, so the total reflects the last weapon loaded.
        view.TotalValue.text = (WXP + currency.GXP).ToString();
    }

    private void UpdateData(WeaponTreeWeaponNodeVO vo)
    {
        // Updates that arrive while this object is inactive are ignored, which is why the mediator
        // activates the mid level before requesting its data.
        if (gameObject.activeSelf)
        {
            // Without clearing, the new nodes and lines would be added next to the previous
            // weapon's tree.
            Clear();
            WeaponID = vo.ID;

            var weapon = ProfileManager.Profile.Weapons.ByID[WeaponID];
            
            view.SellButton.gameObject.SetActive(false);
            view.SellButtonText.gameObject.SetActive(false);
            SetEquippedState(WeaponID);

            view.WeaponName.text = vo.Name;
            // Enum.Parse throws ArgumentException unless LocStrings has a member named "Weapon_"
            // plus the category, e.g. a category X must have Weapon_X.
            view.WeaponCategory.text = LocDataManager.GetString((LocStrings) Enum.Parse(typeof (LocStrings), "Weapon_" + vo.WeaponCategory));
            view.WXPValue.text = vo.WXP.ToString();
            view.BackText.text = LocDataManager.GetString(LocStrings.WeaponTree_BackTo) + vo.Name.ToUpper();
            // Stored before UpdateWalletInfo, which reads it for the total.
            WXP = vo.WXP;
            view.LoadImage(vo.imgUrl);
            UpdateWalletInfo();
            
            if (vo.Head != null)
            {
                // The head node is anchored right of WeaponBorder at relative offset 0.9, with a
                // horizontal line of count 0. The rest of the tree grows recursively from its
                // children.
                var node = CreateNode(vo.Head, view.WeaponBorder, true, 0.9f);
                CreateLine(node, view.WeaponBorder, WeaponNodeTypes.Mod, true, 0);
            }

            NGUITools.SetActive(view.HoverState, false);

            // Waits until the end of the frame before announcing that nodes were updated, so
            // listeners run after this frame's node creation.
            StartCoroutine(TestWeaponTreeTutorialFix());
        }
    }

    private IEnumerator TestWeaponTreeTutorialFix()
    {
        yield return new WaitForEndOfFrame();
        WeaponTreeMidLevelNodesUpdatedSignal.Dispatch();
    }

    private void SetEquippedState(string id)
    {
        // A weapon counts as equipped if its ID fills any of the four loadout slots.
        if (id == ProfileManager.Profile.Weapons.Loadout.PrimaryWeaponID ||
            id == ProfileManager.Profile.Weapons.Loadout.SecondaryWeaponID ||
            id == ProfileManager.Profile.Weapons.Loadout.MeleeWeaponID ||
            id == ProfileManager.Profile.Weapons.Loadout.GrenadeWeaponID
        )
        {
            NGUITools.SetActive(view.EquippedState, true);
        }
        else
        {
            NGUITools.SetActive(view.EquippedState, false);
        }
    }

    private WeaponTreeMidLevelNode CreateNode(WeaponTreeMidLevelNodeVO vo, UIWidget widgetContainer, bool horizontalOrVertical, float offset)
    {
        // The prefab is chosen by NodeType. An unknown type logs an error and returns null, and
        // none of its children are built.
        WeaponTreeMidLevelNode node = null;
        if (vo.NodeType.Equals(WeaponNodeTypes.Level))
        {
            node = GameObjectUtilities.CreatePrefab<WeaponTreeMidLevelNodeLevel>("Prefabs/UI/WeaponTree/WeaponTreeMidLevelNodeLevel", view.Nodes.transform);
        }
        else if (vo.NodeType.Equals(WeaponNodeTypes.Mod))
        {
            node = GameObjectUtilities.CreatePrefab<WeaponTreeMidLevelNodeMod>("Prefabs/UI/WeaponTree/WeaponTreeMidLevelNodeMod", view.Nodes.transform);
        }
        else if (vo.NodeType.Equals(WeaponNodeTypes.Weapon))
        {
            node = GameObjectUtilities.CreatePrefab<WeaponTreeMidLevelNodeWeapon>("Prefabs/UI/WeaponTree/WeaponTreeMidLevelNodeWeapon", view.Nodes.transform);
        }
        else
        {
            Debug.LogError("Unknown or null Weapon Node Type: " + vo.NodeType);
        }
        if (node != null)
        {
            node.NodeType = vo.NodeType;
            node.NodeId = vo.NodeId;
            node.UpdateData(vo);
            UIAnchor anchor = node.GetComponent<UIAnchor>();
            anchor.widgetContainer = widgetContainer;
            // true anchors along x (to the right), false along y (vertically); the other axis is
            // zeroed.
            anchor.relativeOffset.x = horizontalOrVertical ? offset : 0;
            anchor.relativeOffset.y = horizontalOrVertical ? 0 : offset;
            
            // Unpurchased nodes get OnResearch when they can still be researched, or OnUnlock once
            // researched; nodes with neither flag get no buy handler. Purchased weapon nodes
            // instead react to clicks on the whole node.
            if (!vo.Purchased)
            {
                if(vo.Researchable && !vo.Researched)
                {
                    UIEventListener.Get(node.BuyButton.gameObject).onClick += OnResearch;
                }
                else if(vo.Researched)
                {
                    UIEventListener.Get(node.BuyButton.gameObject).onClick += OnUnlock;
                }                     
            }
            else if (vo.NodeType.Equals(WeaponNodeTypes.Weapon))
            {
                UIEventListener.Get(node.gameObject).onClick += OnClickWeapon;
            }
            // Two chains are tracked independently, each with its last widget, node and node type:
            // horizontal (exterior) and vertical (interior).
            int len = vo.Children.Count;
            UIWidget previousWidget = node.BoundsWidget;
            WeaponTreeMidLevelNode previousExteriorNode = node;
            WeaponNodeTypes exteriorPreviousNodeType = node.NodeType;
            UIWidget previousInteriorWidget = node.BoundsWidget;
            WeaponTreeMidLevelNode previousInteriorNode = node;
            WeaponNodeTypes interiorPreviousNodeType = node.NodeType;
            int exteriorCount = 0;
            int interiorCount = 0;
            for (int i = 0; i < len; i++)
            {
                
                WeaponTreeMidLevelNodeVO childVO = vo.Children[i];
                if (childVO != null)
                {
                    // NodeId decides the chain: 10 and above go below the parent in a column,
                    // below 10 continue the row to the right.
                    if (childVO.NodeId >= 10)
                    {
                        // The offset uses the type of the previous node in this chain, so the
                        // previous type is updated only afterwards.
                        float nextInterOffset = GetNextOffset(false, true, childVO.NodeType, interiorPreviousNodeType, interiorCount);
                        interiorPreviousNodeType = childVO.NodeType;
                        WeaponTreeMidLevelNode interiorNode = CreateChildNode(childVO, previousInteriorWidget, false, nextInterOffset);
                        interiorCount++;
                        // Border is faded to alpha 0 on unpurchased nodes (see the node's
                        // UpdateData), so the line starts from AlphaBackground there.
                        UIWidget prevWidget = previousInteriorNode.Purchased ? previousInteriorNode.Border : previousInteriorNode.AlphaBackground;
                        CreateLine(interiorNode, prevWidget, previousInteriorNode.NodeType, false, interiorCount);
                        previousInteriorWidget = interiorNode.BoundsWidget;
                        previousInteriorNode = interiorNode;
                    }
                    else if(childVO.NodeId < 10)
                    {
                        float nextExtOffset = GetNextOffset(true, false, childVO.NodeType, exteriorPreviousNodeType, exteriorCount);
                        exteriorPreviousNodeType = childVO.NodeType;
                        // Recursing through CreateNode lets an exterior child split its own
                        // children into row and column again.
                        WeaponTreeMidLevelNode exteriorNode = CreateNode(childVO, previousWidget, true, nextExtOffset);
                        UIWidget prevBorder = previousExteriorNode.Purchased ? previousExteriorNode.Border : previousExteriorNode.AlphaBackground;
                        CreateLine(exteriorNode, prevBorder, previousExteriorNode.NodeType, true, exteriorCount);
                        previousWidget = exteriorNode.BoundsWidget;
                        previousExteriorNode = exteriorNode;
                        exteriorPreviousNodeType = exteriorNode.NodeType;
                    }
                }
            }
            return node;
        }
        return null;
    }

    

    /// <summary>
    /// Same setup as CreateNode, but every child, whatever its NodeId, is placed vertically under
    /// the previous child. Lines start from the previous node's Border.
    /// </summary>
    private WeaponTreeMidLevelNode CreateChildNode(WeaponTreeMidLevelNodeVO vo, UIWidget widgetContainer, bool horizontalOrVertical, float offset)
    {
        WeaponTreeMidLevelNode node = null;
        if (vo.NodeType.Equals(WeaponNodeTypes.Level))
        {
            node = GameObjectUtilities.CreatePrefab<WeaponTreeMidLevelNodeLevel>("Prefabs/UI/WeaponTree/WeaponTreeMidLevelNodeLevel", view.Nodes.transform);
        }
        else if (vo.NodeType.Equals(WeaponNodeTypes.Mod))
        {
            node = GameObjectUtilities.CreatePrefab<WeaponTreeMidLevelNodeMod>("Prefabs/UI/WeaponTree/WeaponTreeMidLevelNodeMod", view.Nodes.transform);
        }
        else if (vo.NodeType.Equals(WeaponNodeTypes.Weapon))
        {
            node = GameObjectUtilities.CreatePrefab<WeaponTreeMidLevelNodeWeapon>("Prefabs/UI/WeaponTree/WeaponTreeMidLevelNodeWeapon", view.Nodes.transform);
        }
        else
        {
            Debug.LogError("Unknown or null Weapon Node Type: " + vo.NodeType);
        }
        if (node != null)
        {
            node.NodeType = vo.NodeType;
            node.NodeId = vo.NodeId;
            node.UpdateData(vo);
            UIAnchor anchor = node.GetComponent<UIAnchor>();
            anchor.widgetContainer = widgetContainer;
            anchor.relativeOffset.x = horizontalOrVertical ? offset : 0;
            anchor.relativeOffset.y = horizontalOrVertical ? 0 : offset;

            
            if (!vo.Purchased)
            {
                if(vo.Researchable && !vo.Researched)
                {
                    UIEventListener.Get(node.BuyButton.gameObject).onClick += OnResearch;
                }
                else if(vo.Researched)
                {
                    UIEventListener.Get(node.BuyButton.gameObject).onClick += OnUnlock;
                }                     
            }
            else if (vo.NodeType.Equals(WeaponNodeTypes.Weapon))
            {
                UIEventListener.Get(node.gameObject).onClick += OnClickWeapon;
            }
            int len = vo.Children.Count;
            UIWidget previousWidget = node.BoundsWidget;
            WeaponTreeMidLevelNode previousNode = node;
            WeaponNodeTypes prevType = node.NodeType;
            for (int i = 0; i < len; i++)
            {
                int verticalCount = 0;
                WeaponTreeMidLevelNodeVO childVO = vo.Children[i];
                if (childVO != null )
                {
                        float offsetNext = GetNextOffset(false, true, childVO.NodeType, prevType, verticalCount);
                        prevType = childVO.NodeType;
                        WeaponTreeMidLevelNode child = CreateChildNode(childVO, previousWidget, false, offsetNext);
                        UIWidget previousBorder = child.BoundsWidget;
                        UIWidget prevBorder = previousNode.Border;
                        CreateLine(child, prevBorder, previousNode.NodeType, false, verticalCount);
                        // The next child anchors to this child's bounds, stacking the column
                        // downward.
                        previousWidget = previousBorder;
                        previousNode = child;
                        verticalCount++;
                }
            }
            return node;
        }
        return null;
    }

    /// <summary>
    /// Creates a line under Lines, anchors it to the right side (horizontal) or bottom (vertical)
    /// of fromContainer, sizes it and colours it by whether the target node is researched.
    /// </summary>
    private void CreateLine(WeaponTreeMidLevelNode toNode, UIWidget fromContainer, WeaponNodeTypes prevNodeType, bool horizontal, int verticalCount)
    {
        WeaponTreeLine line = null;
        if (horizontal)
        {
            line = GameObjectUtilities.CreatePrefab<WeaponTreeHorizontalLine>("Prefabs/UI/WeaponTree/WeaponTreeHorizontalLine", view.Lines.transform);
        }
        else
        {
            line = GameObjectUtilities.CreatePrefab<WeaponTreeVerticalLine>("Prefabs/UI/WeaponTree/WeaponTreeVerticalLine", view.Lines.transform);
        }
        UIAnchor anchor = line.gameObject.AddComponent<UIAnchor>();
        // Keeps x and y and sets the local z to 0.1.
        anchor.transform.localPosition = new Vector3(anchor.transform.localPosition.x, anchor.transform.localPosition.y, 0.1f);
        anchor.widgetContainer = fromContainer;
        anchor.side = horizontal ? UIAnchor.Side.Right : UIAnchor.Side.Bottom;
        line.Resize(GetLineDistance(horizontal, prevNodeType, toNode.NodeType, verticalCount));
        line.UpdateColor(toNode.Researched);
    }

    private float GetLineDistance(bool horizontal, WeaponNodeTypes fromNode, WeaponNodeTypes toNode, int verticalCount)
    {
        // Every combination of direction, node types and count gets a length of 56.
        return 56;
    }

    /// <summary>
    /// Horizontal offsets come from the count: 0 gives 0.7, 1 gives 1.4, 2 gives 1.9, 3 gives 2.65,
    /// and any other count gives 0.8. Vertical offsets start at -0.75.
    /// </summary>
    private float GetNextOffset(bool horizontal, bool otherVertical, WeaponNodeTypes type, WeaponNodeTypes prevType, int verticalCount)
    {
        float next = horizontal ? 0.8f : -0.75f;
        if (horizontal)
        {
            switch(verticalCount)
            {
                case 3:
                    next = 2.65f;
                    break;
                case 2:
                    next = 1.9f;
                    break;
                case 1:
                    next = 1.4f;
                    break;
                case 0:
                    next = 0.7f;
                    break;
            }
        }
        // This override applies in both directions whenever a Weapon follows a non-Weapon. For
        // example, a vertical Weapon after a Level at count 0 gets -2.65 instead of -0.75, and a
        // horizontal one at count 1 gets -1.9 instead of 1.4.
        if (type.Equals(WeaponNodeTypes.Weapon) && !prevType.Equals(WeaponNodeTypes.Weapon))
        {
            switch (verticalCount)
            {
                case 0:
                    next = -2.65f;
                    break;
                case 1:
                    next = -1.9f;
                    break;
                case 2:
                    next = -2.65f;
                    break;
                case 3:
                    next = -0.7f;
                    break;
            }
        }
        return next;
    }

    private void Clear()
    {
        GameObjectUtilities.DestroyAllChildren(view.Nodes);
        GameObjectUtilities.DestroyAllChildren(view.Lines);
    }

    private void OnSell(GameObject go)
    {
        SellWeaponSignal.Dispatch(WeaponID);
    }

    private void OnResearch(GameObject go)
    {
        // The listener sits on the BuyButton, so the node is found by walking up from the clicked
        // object.
        WeaponTreeMidLevelNode node = GameObjectUtilities.GetComponentInParents<WeaponTreeMidLevelNode>(go);
        ResearchWeaponNodeSignal.Dispatch(WeaponID, node.NodeId, true);
    }

    private void OnUnlock(GameObject go)
    {
        WeaponTreeMidLevelNode node = GameObjectUtilities.GetComponentInParents<WeaponTreeMidLevelNode>(go);
        // Weapon nodes buy the weapon by their own WeaponId; other node types unlock the node
        // inside the current weapon's tree.
        if (node.NodeType.Equals(WeaponNodeTypes.Weapon))
        {
            WeaponTreeMidLevelNodeWeapon weaponNode = (WeaponTreeMidLevelNodeWeapon) node;
            if (weaponNode.WeaponId == null)
            {
                // Throws before any purchase is dispatched.
                throw new Exception("Attempting to buy a weapon with a null ID from weaponId: " + weaponNode.WeaponId + " weaponNodeId; " + weaponNode.NodeId);
            }
            BuyWeaponSignal.Dispatch(weaponNode.WeaponId);
        }
        else
        {
            UnlockWeaponNodeSignal.Dispatch(WeaponID, node.NodeId, true);
        }
    }

    private void OnWeaponNodeClick(GameObject go)
    {
        // Clicking the main weapon node opens this tree's weapon in the detail screen through the
        // mid-level selection signal.
        view.MidLevelWeaponSelectedSignal.Dispatch(WeaponID);
    }

    private void OnWeaponNodeHover(GameObject go, bool toShow)
    {
        NGUITools.SetActive(view.HoverState, toShow);
    }

    private void OnConvertOXP(GameObject go)
    {
        // OnConvert is passed as the dialog's callback, so the wallet is refreshed once the
        // conversion dialog is dismissed, whatever the dismissal type.
        XpConversionDialogData data = new XpConversionDialogData(OnConvert);
        PopupSignal.Dispatch(data, true);
    }

    private void OnConvert(ConversionDialogDismissedType type)
    {
        UpdateWalletInfo();
    }

    private void OnClickWeapon(GameObject go)
    {
        // The listener is attached to the node's own game object, so GetComponent on the clicked
        // object finds it.
        WeaponTreeMidLevelNodeWeapon node = go.GetComponent<WeaponTreeMidLevelNodeWeapon>();
        if (node != null)
        {
            if (node.Purchased)
            {
                // Requests mid-level data for that weapon, so the tree rebuilds around it and
                // UpdateData records its ID.
                WeaponTreeRequestMidLevelDataSignal.Dispatch(node.WeaponId);
            }
        }
    }
}
