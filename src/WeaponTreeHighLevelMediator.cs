/*
 * Builds and drives a weapon tree screen with four category tabs. Clicking a tab requests tree
 * data for that slot, and the data handler clears the old layout and places node prefabs and
 * connector lines on a grid. Columns come from tier anchor positions and rows from a per-category
 * table or from recursion through child nodes. NodesByTier indexes the placed nodes by tier until
 * the next Reset. Buy, research and purchase events either update nodes in place or request the
 * data again, which rebuilds the grid.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using strange.extensions.mediation.impl;

public partial class WeaponTreeHighLevelMediator : Mediator {

	public WeaponTreeHighLevelMediator() {
		NodesByTier = new Dictionary<int, List<WeaponTreeHighLevelNode>>();
		elementSize = Vector3.zero;
		elementCenter = Vector3.zero;
	}

	public override void OnRegister() {
		WeaponTreeDataUpdatedSignal.AddListener(OnWeaponTreeData);
		UIEventListener.Get(view.Primary.gameObject).onClick += OnCategoryClick;
		UIEventListener.Get(view.Secondary.gameObject).onClick += OnCategoryClick;
		UIEventListener.Get(view.Melee.gameObject).onClick += OnCategoryClick;
		UIEventListener.Get(view.Grenade.gameObject).onClick += OnCategoryClick;
		UIEventListener.Get(view.Primary.gameObject).onHover += OnCategoryHover;
		UIEventListener.Get(view.Secondary.gameObject).onHover += OnCategoryHover;
		UIEventListener.Get(view.Melee.gameObject).onHover += OnCategoryHover;
		UIEventListener.Get(view.Grenade.gameObject).onHover += OnCategoryHover;
		NGUITools.SetActive(view.Primary.HoverState, false);
		NGUITools.SetActive(view.Secondary.HoverState, false);
		NGUITools.SetActive(view.Melee.HoverState, false);
		NGUITools.SetActive(view.Grenade.HoverState, false);
		NGUITools.SetActive(view.Primary.SelectedState, false);
		NGUITools.SetActive(view.Secondary.SelectedState, false);
		NGUITools.SetActive(view.Melee.SelectedState, false);
		NGUITools.SetActive(view.Grenade.SelectedState, false);
		view.Primary.LocalizedTreeText = LocDataManager.GetString(Twitch.LocStrings.BASICWEAPONS);
		view.Secondary.LocalizedTreeText = LocDataManager.GetString(Twitch.LocStrings.BASICWEAPONS);
		view.Melee.LocalizedTreeText = LocDataManager.GetString(Twitch.LocStrings.BASICWEAPONS);
		view.Grenade.LocalizedTreeText = LocDataManager.GetString(Twitch.LocStrings.BASICWEAPONS);
		// The anchors and stretches are updated here so that the background scale and tier
		// positions read below are current.
		view.Background.GetComponent<UIStretch>().ManualUpdate();
		view.Background.GetComponent<UIAnchor>().ManualUpdate();
		view.TierOne.transform.parent.GetComponent<UIAnchor>().ManualUpdate();
		view.TierOne.GetComponent<UIAnchor>().ManualUpdate();
		view.TierTwo.GetComponent<UIAnchor>().ManualUpdate();
		view.TierThree.GetComponent<UIAnchor>().ManualUpdate();
		view.TierFour.GetComponent<UIAnchor>().ManualUpdate();
		view.TierFive.GetComponent<UIAnchor>().ManualUpdate();
		view.TierSix.GetComponent<UIAnchor>().ManualUpdate();
		view.TierSeven.GetComponent<UIAnchor>().ManualUpdate();
		view.TierEight.GetComponent<UIAnchor>().ManualUpdate();
		elementSize = view.Background.transform.localScale;
		// Splits the background width into eight columns less MARGIN; for example, a background
		// 800 wide gives elements 100 minus MARGIN wide, 0.55 of that high, with elementCenter at
		// half of each.
		elementSize.x = elementSize.x / 8f - MARGIN;
		elementSize.y = elementSize.x * 0.55f;
		elementCenter = elementSize * 0.50f;
		// Placed after elementSize is computed, because this click requests the tree data whose
		// handler lays out nodes using elementSize.
		OnCategoryClick(view.Primary.gameObject);
		WeaponPurchasedSignal.AddListener(OnWeaponPurchase);
		view.RefreshSignal.AddListener(Refresh);
	}

	public override void OnRemove() {
		WeaponNodeResearchedSignal.RemoveListener(OnWeaponResearched);
		WeaponTreeDataUpdatedSignal.RemoveListener(OnWeaponTreeData);
		WeaponPurchasedSignal.RemoveListener(OnWeaponPurchase);
	}

	/// <summary>
	/// Clears every selected state, then re-clicks the current category, which selects it again and
	/// requests its data once more.
	/// </summary>
	private void Refresh() {
		NGUITools.SetActive(view.Primary.SelectedState, false);
		NGUITools.SetActive(view.Secondary.SelectedState, false);
		NGUITools.SetActive(view.Melee.SelectedState, false);
		NGUITools.SetActive(view.Grenade.SelectedState, false);
		OnCategoryClick(view.SelectedCategory.gameObject);
	}

	/// <summary>
	/// Deselects the previous tab before selecting the new one, then asks for the slot's tree; the
	/// reply arrives in OnWeaponTreeData.
	/// </summary>
	public void OnCategoryClick(GameObject go) {
		if( view.SelectedCategory ) {
			view.SelectedCategory.Select(false);
		}
		view.SelectedCategory = go.GetComponent<WeaponTreeHighLevelCategory>();
		view.SelectedCategory.Select(true);
		view.TreeText.text = view.SelectedCategory.LocalizedTreeText;
		WeaponTreeRequestDataSignal.Dispatch(view.SelectedCategory.Slot);
	}

	public void OnCategoryHover(GameObject go, bool toShow) {
		WeaponTreeHighLevelCategory cat = go.GetComponent<WeaponTreeHighLevelCategory>();
		// The selected tab never shows the hover highlight.
		if( cat != null && cat != view.SelectedCategory) {
			NGUITools.SetActive(cat.HoverState, toShow);
		}
	}

	private void OnWeaponTreeData(List<WeaponTreeWeaponNodeVO> trees, List<WeaponTreeWeaponNodeVO> premiums) {
		// The sort puts trees with the most children first, so they receive the lowest counter
		// value and the leftmost column in their category.
		trees = trees.OrderByDescending(o => o.NumChildren()).ToList();

		Reset();
		int[] counters = new int[8];
		for( int i = 0; i < counters.Length; i++) {
			counters[i] = 0;
		}

		// BuildNodeView takes row by ref and may advance it, so it is set back to 0 before each
		// tree.
		int row = 0;

		foreach( WeaponTreeWeaponNodeVO vo in trees ) {
			switch( vo.WeaponCategory ) {
				case "AR":
					// Each category keeps its own counter, used as the column tier; the third AR
					// tree, for example, is placed at tier 3. Unlisted categories are skipped.
					counters[0]++;
					row = 0;
					BuildNodeView(vo, ref row, counters[0]);
					break;
				case "SniperRifle":
					counters[1]++;
					row = 0;
					BuildNodeView(vo, ref row, counters[1]);
					break;
				case "Pistol":
					counters[2]++;
					row = 0;
					BuildNodeView(vo, ref row, counters[2]);
					break;
				case "SMG":
					counters[3]++;
					row = 0;
					BuildNodeView(vo, ref row, counters[3]);
					break;
				case "Shotgun":
					counters[4]++;
					row = 0;
					BuildNodeView(vo, ref row, counters[4]);
					break;
				case "MELEE":
					counters[5]++;
					row = 0;
					BuildNodeView(vo, ref row, counters[5]);
					break;
				case "GRENADES":
					counters[6]++;
					row = 0;
					BuildNodeView(vo, ref row, counters[6]);
					break;
				case "Heavy":
					counters[7]++;
					row = 0;
					BuildNodeView(vo, ref row, counters[7]);
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// For GRENADES and MELEE the column comes from the node's own tier and children are built
	/// recursively. For other categories the row comes from the category and the column from
	/// newTier, and children get lines but no nodes. Row is shared by ref, so a recursive subtree
	/// pushes later siblings further down.
	/// </summary>
	private WeaponTreeHighLevelNode BuildNodeView(WeaponTreeWeaponNodeVO vo, ref int row, int newTier) {
		float x = 0;
		if( vo.WeaponCategory == "GRENADES" || vo.WeaponCategory == "MELEE" ) {
			x = GetXLocationByTier(vo.tier);
		} else {
			row = GetYLocationByWeaponSlot(vo.WeaponCategory);
			x = GetXLocationByTier(newTier);
		}
		WeaponTreeHighLevelNode node = GameObjectUtilities.CreatePrefab<WeaponTreeHighLevelNode>("Prefabs/UI/WeaponTree/WeaponTreeHighLevelNode", view.Tiles.transform);
		node.ID = vo.ID;
		node.setActive(vo.activated, vo.researchable, vo.buyable, vo.premium, vo.cost, elementSize);
		// Rows stack downward, each one elementSize.y plus MARGIN lower; row 2 sits at -2 times
		// that step.
		node.gameObject.transform.localPosition = new Vector3(x, row * -(elementSize.y + MARGIN), 0);
		node.LoadImage(vo.imgUrl);
		node.name = vo.Name;
		node.Row = row;
		node.BuyButtonClickedSignal.AddListener(BuyWeapon);
		node.ResearchButtonClickedSignal.AddListener(ResearchWeapon);
		node.NodeId = vo.WeaponNodeId;
		node.ParentWeaponNodeId = vo.ParentWeaponNodeId;
		SetEquippedVO(node);
		int lineRow = row;
		for(int i = 0; i < vo.Children.Count; i++) {
			// The first child stays on the current row and each later child moves one row below
			// wherever the previous subtree left row.
			row = row + (i > 0 ? 1 : 0);

			WeaponTreeLine line = null;
			// A child on the parent's row needs only a horizontal line. Otherwise a vertical line
			// runs down from the parent's row, for example one step long when rowsToCross is 1,
			// and a horizontal line joins it on the child's row.
			if( row == lineRow ) {
				line = GameObjectUtilities.CreatePrefab<WeaponTreeHorizontalLine>("Prefabs/UI/WeaponTree/WeaponTreeHorizontalLine", view.Lines.transform);
				line.SetPosition(x + elementCenter.x, row * -(elementSize.y + MARGIN) - elementCenter.y);
				line.UpdateColor(vo.Children[i].researchable);
			} else {
				int rowsToCross = row - lineRow;
				line = GameObjectUtilities.CreatePrefab<WeaponTreeVerticalLine>("Prefabs/UI/WeaponTree/WeaponTreeVerticalLine", view.Lines.transform);
				line.SetPosition(x + elementCenter.x, lineRow * -(elementSize.y + MARGIN) - elementCenter.y);
				line.Resize(rowsToCross * (elementSize.y + MARGIN));
				line.UpdateColor(vo.Children[i].researchable);

				line = GameObjectUtilities.CreatePrefab<WeaponTreeHorizontalLine>("Prefabs/UI/WeaponTree/WeaponTreeHorizontalLine", view.Lines.transform);
				line.SetPosition(x + elementCenter.x, row * -(elementSize.y + MARGIN) - elementCenter.y);
				line.UpdateColor(vo.Children[i].researchable);
			}
			if( vo.WeaponCategory == "GRENADES" || vo.WeaponCategory == "MELEE" ) {
				BuildNodeView(vo.Children[i], ref row, 0);
			}
		}

		// Nodes are indexed by vo.tier, not by the column tier used for placement.
		List<WeaponTreeHighLevelNode> list = GetNodesForTier(vo.tier);
		list.Add(node);
		// Activated non-premium nodes get click selection, and inactive nodes lose their button
		// sounds. The premium branch below then replaces the click handler, because = overwrites
		// the earlier assignment.
		if( vo.activated ) {
			UIEventListener.Get(node.gameObject).onHover = OnHover;
			if( vo.premium == false ) {
				UIEventListener.Get(node.gameObject).onClick = OnClick;
			}
		} else {
			UIButtonSound[] sounds = node.GetComponents<UIButtonSound>();
			for( int i = 0; i < sounds.Length; i++ ) {
				sounds[i].enabled = false;
			}
		}

		if( vo.premium ) {
			UIEventListener.Get(node.gameObject).onHover = OnHover;
			UIEventListener.Get(node.gameObject).onClick = OnPremiumClick;
		}

		return node;
	}

	private void SetEquippedVO(WeaponTreeHighLevelNode vo) {
		// The node counts as equipped when its ID matches any of the four loadout slots.
		if( vo.ID == ProfileManager.Profile.Weapons.Loadout.PrimaryWeaponID ||
			vo.ID == ProfileManager.Profile.Weapons.Loadout.SecondaryWeaponID ||
			vo.ID == ProfileManager.Profile.Weapons.Loadout.MeleeWeaponID ||
			vo.ID == ProfileManager.Profile.Weapons.Loadout.GrenadeWeaponID ) {
			vo.SetEquippedState(true);
		} else {
			vo.SetEquippedState(false);
		}
	}

	private void OnHover(GameObject go, bool toShow) {
		WeaponTreeHighLevelNode node = go.GetComponent<WeaponTreeHighLevelNode>();
		if( node ) {
			NGUITools.SetActive(node.HoverState, toShow);
		}
	}

	private void OnClick(GameObject go) {
		WeaponTreeHighLevelNode node = go.GetComponent<WeaponTreeHighLevelNode>();
		// With neither Melee nor Grenade selected, a click only dispatches the weapon selection.
		// In those two tabs the ID is stored on the model and dispatched only when AllowManage is
		// set.
		if(view.Melee.Selected == false && view.Grenade.Selected == false) {
			if( node ) {
				view.WeaponSelectedSignal.Dispatch(node.ID);
			}
		} else if(view.Melee.Selected == true ) {
			if( WeaponTreeModel.AllowManage ) {
				WeaponTreeModel.ID = node.ID;
				view.MeleeSelectedSignal.Dispatch(node.ID);
			}
		} else if(view.Grenade.Selected == true ) {
			if( WeaponTreeModel.AllowManage ) {
				WeaponTreeModel.ID = node.ID;
				view.GrenadeSelectedSignal.Dispatch(node.ID);
			}
		}
	}

	private void OnPremiumClick(GameObject go) {
		WeaponTreeHighLevelNode node = go.GetComponent<WeaponTreeHighLevelNode>();
		if( node ) {
			view.PremiumWeaponSelectedSignal.Dispatch(node.ID);
		}
	}

	/// <summary>
	/// Creates and stores an empty list the first time a tier is asked for, so callers never
	/// receive null.
	/// </summary>
	private List<WeaponTreeHighLevelNode> GetNodesForTier( int tier) {
		List<WeaponTreeHighLevelNode> nodes;
		NodesByTier.TryGetValue(tier, out nodes);
		if( nodes == null ) {
			nodes = new List<WeaponTreeHighLevelNode>();
			NodesByTier.Add(tier, nodes);
		}
		return nodes;
	}

	private float GetXLocationByTier( int tier) {
		switch( tier ) {
			case 1:
			return view.TierOne.transform.localPosition.x;
			case 2:
			return view.TierTwo.transform.localPosition.x;
			case 3:
			return view.TierThree.transform.localPosition.x;
			case 4:
			return view.TierFour.transform.localPosition.x;
			case 5:
			return view.TierFive.transform.localPosition.x;
			case 6:
			return view.TierSix.transform.localPosition.x;
			case 7:
			return view.TierSeven.transform.localPosition.x;
			case 8:
			return view.TierEight.transform.localPosition.x;
			default:
			// Tiers above 8 wrap around by subtracting 8, so tier 10 lands in the tier 2 column.
			return GetXLocationByTier(tier - 8);
		}
	}

	/// <summary>
	/// Returns the largest Row among all placed nodes, or 0 when none are placed.
	/// </summary>
	private int MaxDepth() {
		int num = 0;
		foreach( List<WeaponTreeHighLevelNode> list in NodesByTier.Values ) {
			foreach( WeaponTreeHighLevelNode node in list ) {
				if( node.Row > num ) {
					num = node.Row;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Gives the fixed row for each non-recursive category; unlisted strings fall to row 0.
	/// </summary>
	private int GetYLocationByWeaponSlot(string slot) {
		switch( slot ) {
			case "AR":
				return 0;
			case "SniperRifle":
				return 1;
			case "Pistol":
				return 0;
			case "SMG":
				return 1;
			case "Shotgun":
				return 2;
			case "Heavy":
				return 3;
			case "MELEE":
				return 0;
			case "GRENADES":
				return 0;
			default:
				return 0;
		}
	}

	/// <summary>
	/// Like MaxDepth but limited to one tier; an unseen tier gets an empty list registered and
	/// returns 0.
	/// </summary>
	private int MaxDepthOfTier( int tier ) {
		int num = 0;
		List<WeaponTreeHighLevelNode> list = GetNodesForTier(tier);
		foreach( WeaponTreeHighLevelNode node in list ) {
			if( node.Row > num ) {
				num = node.Row;
			}
		}
		return num;
	}

	/// <summary>
	/// childCount is read once, and the loop can keep indexing because Unity's Destroy takes effect
	/// at the end of the frame. Only children with a node component are removed, while every line
	/// is removed.
	/// </summary>
	private void Reset() {
		int numChildren = view.Tiles.gameObject.transform.childCount;
		for( int i = 0; i < numChildren; ++i ) {
			GameObject child = view.Tiles.gameObject.transform.GetChild(i).gameObject;
			WeaponTreeHighLevelNode node = child.GetComponent<WeaponTreeHighLevelNode>();
			if( node ) {
				GameObject.Destroy(child);
			}
		}
		GameObjectUtilities.DestroyAllChildren(view.Lines, true);
		NodesByTier = new Dictionary<int, List<WeaponTreeHighLevelNode>>();
	}

	private void BuyWeapon( string id) {
		BuyWeaponSignal.Dispatch(id);
	}

	private void ResearchWeapon( string weaponId, short nodeId) {
		// Subscribes before dispatching so the result is not missed; OnWeaponResearched removes
		// the subscription again.
		WeaponNodeResearchedSignal.AddListener(OnWeaponResearched);
		ResearchWeaponNodeSignal.Dispatch(weaponId, nodeId, true);
	}

	private void OnWeaponPurchase( string id) {
		if( gameObject.activeSelf ) {
			int numChildren = view.Tiles.gameObject.transform.childCount;
			for( int i = 0; i < numChildren; ++i ) {
				GameObject child = view.Tiles.gameObject.transform.GetChild(i).gameObject;
				WeaponTreeHighLevelNode node = child.GetComponent<WeaponTreeHighLevelNode>();
				// Unlocks the matching node in place as owned. The cost shown comes from the
				// global weapon data inside setActive, not from the 0 passed here.
				if( node && node.ID.Equals(id) ) {
					if (id.StartsWith("weap_me"))
					{
						SteamAchivementHandler.Instance.SetAchivementByName(SteamAchivementHandler.SteamAchivementNames.ACHIV_BUY_MELEE);
					}
					node.setActive(true, true, true, node.Premium, 0, elementSize);
					UIEventListener.Get(node.gameObject).onHover = OnHover;
					if( node.Premium == false ) {
						UIEventListener.Get(node.gameObject).onClick = OnClick;
					} else {
						UIEventListener.Get(node.gameObject).onClick = OnPremiumClick;
					}
				}
			}
		}
		// Runs even when the object is inactive, re-requesting the current category's data.
		Refresh();
	}

	private void OnWeaponResearched( string id) {
		WeaponNodeResearchedSignal.RemoveListener(OnWeaponResearched);
		if (gameObject.activeSelf) {
			// Requests the data again so the tree is rebuilt with the researched node.
			WeaponTreeRequestDataSignal.Dispatch(view.SelectedCategory.Slot);
		}
	}
}
