/*
 * Drives a three-screen weapon tree: a top-level category view, a per-weapon mid-level tree and a
 * detail view, all created as prefabs under the view on register, with one shown at a time.
 * Ordinary weapon picks go from the top level to the mid level and then to detail. Premium, melee
 * and grenade picks jump straight to detail. Each path swaps its own Back handler onto the detail
 * view's button so Back returns to where the user came from. WeaponID is the shared state: every
 * load records it, and OnDetailLevelBack reads it to choose a return path.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Twitch;
using System;

public partial class WeaponTreeMediator : Mediator
{
    public override void OnRegister()
    {
        view.HighLevel = GameObjectUtilities.CreatePrefab<WeaponTreeHighLevel>("Prefabs/UI/WeaponTree/WeaponTreeHighLevel", view.transform);
        view.MidLevel = GameObjectUtilities.CreatePrefab<WeaponTreeMidLevel>("Prefabs/UI/WeaponTree/WeaponTreeMidLevel", view.transform);
        view.DetailLevel = GameObjectUtilities.CreatePrefab<WeaponTreeDetailLevel>("Prefabs/UI/WeaponTree/WeaponTreeDetailLevel", view.transform);

        view.MidLevel.AttemptRegister();
        view.DetailLevel.AttemptRegister();

        view.HighLevel.WeaponSelectedSignal.AddListener(HighLevelWeaponSelect);
        view.HighLevel.PremiumWeaponSelectedSignal.AddListener(HighLevelPremiumWeaponSelect);
        view.HighLevel.GrenadeSelectedSignal.AddListener(HighLevelGrenadeWeaponSelect);
        view.HighLevel.MeleeSelectedSignal.AddListener(HighLevelMeleeWeaponSelect);
        // The mid-level Back button always returns to the top level.
        UIEventListener.Get(view.MidLevel.BackButton.gameObject).onClick += LoadHighLevel;
        // Only the top level starts visible; the other two screens stay hidden until a selection
        // loads them.
        NGUITools.SetActive(view.MidLevel.gameObject, false);
        NGUITools.SetActive(view.DetailLevel.gameObject, false);
        view.MidLevel.MidLevelWeaponSelectedSignal.AddListener(MidLevelWeaponSelected);
        // OnDetailLevelBack is the starting Back handler; each selection handler below detaches it
        // and attaches the handler for its own path.
        UIEventListener.Get(view.DetailLevel.BackButton.gameObject).onClick += OnDetailLevelBack;
        UIEventListener.Get(view.DetailLevel.EquipWeaponButton.gameObject).onClick += OnDetailLevelEquipWeapon;
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    private void OnWeaponSold(String weaponId)
    {
        LoadHighLevel(null);
    }

    private void HighLevelWeaponSelect(string ID)
    {
        // Removing before adding keeps exactly one subscription, because += on a delegate would
        // otherwise register the handler again and make one click fire it twice.
        UIEventListener.Get(view.DetailLevel.BackButton.gameObject).onClick -= OnDetailLevelBack;
        UIEventListener.Get(view.DetailLevel.BackButton.gameObject).onClick += OnDetailLevelBack;
        LoadMidLevel(ID);
    }

    private void HighLevelPremiumWeaponSelect(string ID)
    {
        UIEventListener.Get(view.DetailLevel.BackButton.gameObject).onClick -= OnDetailLevelBack;
        // Back from premium, melee or grenade detail goes to the top level, since these weapons
        // skip the mid level.
        UIEventListener.Get(view.DetailLevel.BackButton.gameObject).onClick += OnDetailLevelBackPremium;
        MainMenuCameraSignal.Dispatch(MainMenuCamera.WEAPON_PREVIEW);
        view.DetailLevel.FromWeaponTree = true;
        WeaponID = ID;
        LoadDetailLevel(ID);
    }
    
    private void HighLevelMeleeWeaponSelect(string ID)
    {
        UIEventListener.Get(view.DetailLevel.BackButton.gameObject).onClick -= OnDetailLevelBack;
        UIEventListener.Get(view.DetailLevel.BackButton.gameObject).onClick += OnDetailLevelBackMelee;
        MainMenuCameraSignal.Dispatch(MainMenuCamera.WEAPON_PREVIEW);
        view.DetailLevel.FromWeaponTree = true;
        WeaponID = ID;
        LoadDetailLevel(ID);
    }

    private void HighLevelGrenadeWeaponSelect(string ID)
    {
        UIEventListener.Get(view.DetailLevel.BackButton.gameObject).onClick -= OnDetailLevelBack;
        UIEventListener.Get(view.DetailLevel.BackButton.gameObject).onClick += OnDetailLevelBackGrenade;
        MainMenuCameraSignal.Dispatch(MainMenuCamera.WEAPON_PREVIEW);
        view.DetailLevel.FromWeaponTree = true;
        WeaponID = ID;
        LoadDetailLevel(ID);
    }
    
    private void MidLevelWeaponSelected(string ID)
    {
        // Reached from a click in the mid-level tree, so Back uses OnDetailLevelBack and returns
        // to that tree.
        UIEventListener.Get(view.DetailLevel.BackButton.gameObject).onClick -= OnDetailLevelBack;
        UIEventListener.Get(view.DetailLevel.BackButton.gameObject).onClick += OnDetailLevelBack;
        MainMenuCameraSignal.Dispatch(MainMenuCamera.WEAPON_PREVIEW);
        LoadDetailLevel(ID);
    }

    private void LoadHighLevel(GameObject go)
    {
        NGUITools.SetActive(view.MidLevel.gameObject, false);
        NGUITools.SetActive(view.HighLevel.gameObject, true);
        NGUITools.SetActive(view.DetailLevel.gameObject, false);
        MainMenuCameraSignal.Dispatch(MainMenuCamera.WEAPON_TREE);
        // Requests data for whichever category slot is selected, so the top level refreshes the
        // category the user left.
        WeaponTreeRequestHighLevelDataSignal.Dispatch(view.HighLevel.SelectedCategory.Slot);
    }

    private void OnDetailLevelBack(GameObject go)
    {
        // The handler detaches itself; the next selection attaches a fresh one.
        UIEventListener.Get(view.DetailLevel.BackButton.gameObject).onClick -= OnDetailLevelBack;
        // Melee and grenade weapons route to their top-level handlers instead of the mid level.
        // The handlers are called with null because they do not use their argument.
        if (GlobalGameData.Data.WeaponsByID[WeaponID].Category == WeaponCategory.MELEE) {
            OnDetailLevelBackMelee(null);
            return;
        } else if (GlobalGameData.Data.WeaponsByID[WeaponID].Category == WeaponCategory.GRENADE) {
            OnDetailLevelBackGrenade(null);
            return;
        }

        MainMenuCameraSignal.Dispatch(MainMenuCamera.WEAPON_TREE);
        LoadMidLevel(WeaponID);
    }

    private void OnDetailLevelBackPremium(GameObject go)
    {
        UIEventListener.Get(view.DetailLevel.BackButton.gameObject).onClick -= OnDetailLevelBackPremium;
        LoadHighLevel(null);
    }

    private void OnDetailLevelBackGrenade(GameObject go)
    {
        UIEventListener.Get(view.DetailLevel.BackButton.gameObject).onClick -= OnDetailLevelBackGrenade;
        LoadHighLevel(null);
    }

    private void OnDetailLevelEquipWeapon(GameObject go)
    {
        // Requests fresh top-level data for the selected slot while the detail screen stays open.
        WeaponTreeRequestHighLevelDataSignal.Dispatch(view.HighLevel.SelectedCategory.Slot);
    }

    private void OnDetailLevelBackMelee(GameObject go)
    {
        UIEventListener.Get(view.DetailLevel.BackButton.gameObject).onClick -= OnDetailLevelBackMelee;
        // Requests Melee slot data explicitly. LoadHighLevel then requests data again for the
        // selected category slot.
        WeaponTreeRequestHighLevelDataSignal.Dispatch(WeaponSlots.Melee);
        LoadHighLevel(null);
    }

    private void LoadMidLevel(string ID)
    {
        WeaponID = ID;
        NGUITools.SetActive(view.HighLevel.gameObject, false);
        NGUITools.SetActive(view.MidLevel.gameObject, true);
        NGUITools.SetActive(view.DetailLevel.gameObject, false);
        // Activation must come first: the mid-level mediator's UpdateData drops data while its
        // game object is inactive.
        WeaponTreeRequestMidLevelDataSignal.Dispatch(ID);
    }

    private void LoadDetailLevel(string ID)
    {
        WeaponID = ID;
        NGUITools.SetActive(view.HighLevel.gameObject, false);
        NGUITools.SetActive(view.MidLevel.gameObject, false);
        NGUITools.SetActive(view.DetailLevel.gameObject, true);
        view.DetailLevel.FromWeaponTree = true;
        WeaponTreeRequestDetailLevelDataSignal.Dispatch(ID);
    }
}
