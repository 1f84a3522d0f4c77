/*
 * Client-side front end for account actions such as settings, profile flags, avatar parts, weapons
 * and their mods and nodes, PWNs, skills, crates, boosters, redeem codes, friends and ignores, and
 * cheat reports. Each method checks its arguments against the global catalog in
 * Twitch.GlobalGameData.Data and the locally cached Profile, then builds a request contract and
 * hands it to HomeServerManager.Instance.CallOpRequest with the matching OpCode. Server replies
 * come back through a delegate that forwards the ReturnCode, and sometimes a decoded response, to
 * the caller's optional callback. Profile must be loaded before most methods run, since they read
 * it without a null check.
 */
using System;
using ExitGames.Client.Photon;
using UnityEngine;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;
using Twitch.DataContracts.HomeServer;

/// <summary>
/// Holds the cached player state as static fields and exposes static request helpers. When a local
/// check fails, a method logs an error and returns without calling the caller's callback, so a
/// caller waiting on that callback never hears back.
/// </summary>
public static class ProfileManager
{
  /// <summary>
  /// Cached profile of the signed-in player. It starts as null and is never assigned in this class.
  /// Every method that reads Profile.Avatar, Weapons, PWNs or Skills throws a
  /// NullReferenceException until another part of the program sets it.
  /// </summary>
  public static Twitch.DataContracts.Profile.PlayerProfile Profile  = null;

  /// <summary>
  /// Defaults to false and is never written in this class, so whatever sets it lives elsewhere.
  /// </summary>
  public static bool IsAdmin = false;
  /// <summary>
  /// Cached friends list, left unassigned here. The friend and ignore methods below do not update
  /// it after the server replies.
  /// </summary>
  public static Twitch.DataContracts.HomeServer.FriendsList FriendsList;

  // set to false after the first time player goes to the settings in the resort
  public static bool            GoToSettingsFirstTimeStart = false;

  /// <summary>
  /// Sends the whole Profile.Settings object as it currently stands, so callers must change
  /// Profile.Settings before calling. The server's ReturnCode is passed on, and the operation
  /// response is dropped.
  /// </summary>
  public static void SaveSettings(Action<ReturnCode> callback = null)
  {
    var request = new SaveSettingsRequest();
    // The settings object is assigned, not cloned, so any change made to Profile.Settings before
    // the request is serialized is also sent.
    request.Settings = Profile.Settings;

    HomeServerManager.Instance.CallOpRequest(OpCode.SaveSettings, request, delegate(ReturnCode returnCode, OperationResponse operationResponse)
    {
      if (callback != null)
        callback(returnCode);
    });
  }

  /// <summary>
  /// Sets a named flag on the server-side profile, with the value sent as a string. The local
  /// Profile is not updated here.
  /// </summary>
  public static void SetProfileFlag(string flagName, string flagValue, Action<ReturnCode> callback = null)
  {
    var request = new SetProfileFlagRequest();
    request.Name = flagName;
    request.Value = flagValue;

    HomeServerManager.Instance.CallOpRequest(OpCode.SetProfileFlag, request, delegate(ReturnCode returnCode, OperationResponse operationResponse)
    {
      if (callback != null)
        callback(returnCode);
    });
  }

  /// <summary>
  /// Turns the integer into a string with int.ToString(), so 5 is sent as "5".
  /// </summary>
  public static void SetProfileFlag(string flagName, int flagValue, Action<ReturnCode> callback = null)
  {
    SetProfileFlag(flagName, flagValue.ToString(), callback);
  }

  /// <summary>
  /// bool.ToString() yields "True" or "False" with a capital first letter, so whoever reads the
  /// flag must compare against those exact strings.
  /// </summary>
  public static void SetProfileFlag(string flagName, bool flagValue, Action<ReturnCode> callback = null)
  {
    SetProfileFlag(flagName, flagValue.ToString(), callback);
  }
  
  /// <summary>
  /// Buys an avatar part by catalog id and asks the server to equip it at once. A null or empty id,
  /// or one missing from AvatarPartsByID, is rejected locally. Whether the player already owns the
  /// part is not checked here.
  /// </summary>
  public static void BuyAvatarPart(string avatarPartId, Action<ReturnCode> callback)
  {
    if (string.IsNullOrEmpty(avatarPartId) || !Twitch.GlobalGameData.Data.AvatarPartsByID.ContainsKey(avatarPartId))
    {
      Debug.LogError("Invalid avatar part id: " + avatarPartId);
      return;
    }

    var request = new BuyAvatarPartRequest();
    request.AvatarPartID = avatarPartId;
    // EquipNow is hard-wired to true, so a part bought through this method is always requested as
    // equipped.
    request.EquipNow     = true;
    
    HomeServerManager.Instance.CallOpRequest(OpCode.BuyAvatarPart, request, (returnCode, operationResponse) => {
      if (callback != null)
        callback(returnCode);
    });
  }
  
  /// <summary>
  /// Avatar parts the player owns are addressed by their index in Profile.Avatar.PartsByIndex, not
  /// by catalog id. An index missing from that map is rejected before any request is sent.
  /// </summary>
  public static void EquipAvatarPart(int avatarPartIndex, Action<ReturnCode> callback = null)
  {
    if (!ProfileManager.Profile.Avatar.PartsByIndex.ContainsKey(avatarPartIndex))
    {
      Debug.LogError("User does not have an avatar part at index: " + avatarPartIndex);
      return;
    }
    var request = new EquipAvatarPartRequest();
    request.AvatarPartIndex = avatarPartIndex;

    // When the caller passes no callback, null is handed on as the response handler instead of a
    // wrapper that would check for null.
    Action<Twitch.DataContracts.ReturnCode, OperationResponse> callbackParam = null;

    if (callback != null)
    {
      callbackParam = delegate(ReturnCode returnCode, OperationResponse operationResponse)
      {
        callback(returnCode);
      };
    }

    HomeServerManager.Instance.CallOpRequest(OpCode.EquipAvatarPart, request, callbackParam);
  }
  
  /// <summary>
  /// Crafts by combining two owned parts, given by their inventory indices. The first index goes in
  /// as AvatarPartAIndex and the second as AvatarPartBIndex. Both indices must be present in
  /// PartsByIndex. The lucky charm count and protection flag are passed through to the server
  /// without any range check.
  /// </summary>
  public static void CraftAvatar(int baseAvatarPartIndex, int modifierAvatarPartIndex, int numLuckyCharms, bool useProtection, Action<ReturnCode, CraftAvatarResponse> callback)
  {
    if (!ProfileManager.Profile.Avatar.PartsByIndex.ContainsKey(baseAvatarPartIndex))
    {
      Debug.LogError("User does not have an avatar part at index: " + baseAvatarPartIndex);
      return;
    }
    if (!ProfileManager.Profile.Avatar.PartsByIndex.ContainsKey(modifierAvatarPartIndex))
    {
      Debug.LogError("User does not have an avatar part at index: " + modifierAvatarPartIndex);
      return;
    }
    var request = new CraftAvatarRequest();
    request.AvatarPartAIndex = baseAvatarPartIndex;
    request.AvatarPartBIndex = modifierAvatarPartIndex;
    request.NumLuckyCharms   = numLuckyCharms;
    request.UseProtection    = useProtection;
    
    Action<Twitch.DataContracts.ReturnCode, OperationResponse> callbackParam = null;

    if (callback != null)
    {
      // A CraftAvatarResponse is decoded from the reply parameters only on ReturnCode.OK. On any
      // other code the callback gets null as its second argument, so callers must check the code
      // before using the response.
      callbackParam = delegate(ReturnCode returnCode, OperationResponse operationResponse)
      {
        CraftAvatarResponse response = null;
        
        if (returnCode == ReturnCode.OK)
        {
          // Crafting replies are decoded with DataContract.FromParams, while the crate, redeem and
          // retention replies below use CompactDataContract. The decoder has to match how the
          // server encodes each reply.
          response = DataContract.FromParams<CraftAvatarResponse>(operationResponse.Parameters);
        }
        
        callback(returnCode, response);
      };
    }

    HomeServerManager.Instance.CallOpRequest(OpCode.CraftAvatar, request, callbackParam);
  }
  
  /// <summary>
  /// Tutorial version of CraftAvatar with the same ownership checks and the same response handling.
  /// It sends OpCode.CraftAvatarTutorial and never sets NumLuckyCharms or UseProtection, so those
  /// fields keep whatever values the request object starts with.
  /// </summary>
  public static void CraftAvatarTutorial(int baseAvatarPartIndex, int modifierAvatarPartIndex, Action<ReturnCode, CraftAvatarResponse> callback)
  {
    if (!ProfileManager.Profile.Avatar.PartsByIndex.ContainsKey(baseAvatarPartIndex))
    {
      Debug.LogError("User does not have an avatar part at index: " + baseAvatarPartIndex);
      return;
    }
    if (!ProfileManager.Profile.Avatar.PartsByIndex.ContainsKey(modifierAvatarPartIndex))
    {
      Debug.LogError("User does not have an avatar part at index: " + modifierAvatarPartIndex);
      return;
    }
    var request = new CraftAvatarRequest();
    request.AvatarPartAIndex = baseAvatarPartIndex;
    request.AvatarPartBIndex = modifierAvatarPartIndex;
    Action<Twitch.DataContracts.ReturnCode, OperationResponse> callbackParam = null;

    if (callback != null)
    {
      callbackParam = delegate(ReturnCode returnCode, OperationResponse operationResponse)
      {
        CraftAvatarResponse response = null;
        
        if (returnCode == ReturnCode.OK)
        {
          response = DataContract.FromParams<CraftAvatarResponse>(operationResponse.Parameters);
        }
        
        callback(returnCode, response);
      };
    }

    HomeServerManager.Instance.CallOpRequest(OpCode.CraftAvatarTutorial, request, callbackParam);
  }

  /// <summary>
  /// Selling is keyed by catalog id, while equipping and crafting use inventory indices. Ownership
  /// is confirmed by scanning the owned parts for a matching Id. The id is not checked against the
  /// global catalog.
  /// </summary>
  public static void SellAvatarPart(string partId, Action<ReturnCode> callback)
  {
    Twitch.DataContracts.Profile.AvatarPart part = null;
    
    // The loop does not break, so when several owned parts share the id, the last one visited is
    // kept. Only whether a match exists matters, because just the id is sent.
    foreach (var pair in ProfileManager.Profile.Avatar.PartsByIndex)
    {
      if (pair.Value.Id == partId)
      {
        part = pair.Value;
      }
    }
    
    if (part == null)
    {
      Debug.LogError("User doesnt own avPart id: " + partId);
      return;
    }

    var request = new SellAvatarPartRequest();
    request.avatarPartID = partId;

    HomeServerManager.Instance.CallOpRequest(OpCode.SellAvatarPart, request, delegate(ReturnCode returnCode, OperationResponse operationResponse) {
        if (callback != null)
          callback(returnCode);
    });
  }   

  /// <summary>
  /// Buys a weapon that is in WeaponsByID and not yet owned, and asks the server to equip it at
  /// once. Buying one the player already owns is refused locally.
  /// </summary>
  public static void BuyWeapon(string weaponId, Action<ReturnCode> callback)
  {
    if (string.IsNullOrEmpty(weaponId) || !Twitch.GlobalGameData.Data.WeaponsByID.ContainsKey(weaponId))
    {
      Debug.LogError("Invalid weapon id: " + weaponId);
      return;
    }
    
    var ownedWeapon = ProfileManager.Profile.Weapons.GetOwnedWeapon(weaponId);
    
    if (ownedWeapon != null)
    {
      Debug.LogError("User already owns weapon id: " + weaponId);
      return;
    }
    
    var request = new BuyWeaponRequest();
    request.WeaponID = weaponId;
    request.EquipNow = true;
    
    HomeServerManager.Instance.CallOpRequest(OpCode.BuyWeapon, request, delegate(ReturnCode returnCode, OperationResponse operationResponse) {
      if (callback != null)
        callback(returnCode);
    });
  }
  
  /// <summary>
  /// Equips a weapon only if it exists in the catalog and GetOwnedWeapon finds it in the player's
  /// inventory.
  /// </summary>
  public static void EquipWeapon(string weaponId, Action<ReturnCode> callback = null)
  {
    if (string.IsNullOrEmpty(weaponId) || !Twitch.GlobalGameData.Data.WeaponsByID.ContainsKey(weaponId))
    {
      Debug.LogError("Attempt to equip invalid weapon id: " + weaponId);
      return;
    }

    Twitch.DataContracts.Profile.Weapon ownedWeapon = ProfileManager.Profile.Weapons.GetOwnedWeapon(weaponId);
    
    if (ownedWeapon == null)
    {
      Debug.LogError("User does not own weapon id: " + weaponId);
      return;
    }

     var request = new EquipWeaponRequest();
    request.WeaponID = weaponId;
    
    HomeServerManager.Instance.CallOpRequest(OpCode.EquipWeapon, request, delegate(ReturnCode returnCode, OperationResponse operationResponse) {
      if (callback != null)
        callback(returnCode);
    });
  }
  
  /// <summary>
  /// Requests research of a node on an owned weapon. Any entry for nodeId in ownedWeapon.Nodes
  /// counts as already researched, whether or not that node is unlocked.
  /// </summary>
  public static void ResearchWeaponNode(string weaponId, short nodeId, Action<ReturnCode> callback)
  {
    if (string.IsNullOrEmpty(weaponId) || !Twitch.GlobalGameData.Data.WeaponsByID.ContainsKey(weaponId))
    {
      Debug.LogError("Invalid weapon id: " + weaponId);
      return;
    }
    
    var ownedWeapon = ProfileManager.Profile.Weapons.GetOwnedWeapon(weaponId);
    
    if (ownedWeapon == null)
    {
      Debug.LogError("User doesnt own weapon id: " + weaponId);
      return;
    }

    // existingNode is only needed for the TryGetValue call. Its value is not used.
    WeaponNode existingNode;
    if (ownedWeapon.Nodes.TryGetValue(nodeId, out existingNode))
    {
      Debug.LogError("User already has researched weapon node id: " + weaponId);
      return;
    }

    var request = new ResearchWeaponNodeRequest();
    request.WeaponID = weaponId;
    request.NodeID   = nodeId;
    
    HomeServerManager.Instance.CallOpRequest(OpCode.ResearchWeaponNode, request, delegate(ReturnCode returnCode, OperationResponse operationResponse) {
      if (callback != null)
        callback(returnCode);
    });
  }
  
  /// <summary>
  /// Requests unlocking a node on an owned weapon. Unlike ResearchWeaponNode, it refuses only when
  /// the node exists and Unlocked is true. A node that is missing from Nodes, or present but
  /// locked, passes the local check, and the server decides the outcome.
  /// </summary>
  public static void UnlockWeaponNode(string weaponId, short nodeId, Action<ReturnCode> callback)
  {
    if (string.IsNullOrEmpty(weaponId) || !Twitch.GlobalGameData.Data.WeaponsByID.ContainsKey(weaponId))
    {
      Debug.LogError("Invalid weapon id: " + weaponId);
      return;
    }
    
    var ownedWeapon = ProfileManager.Profile.Weapons.GetOwnedWeapon(weaponId);
    
    if (ownedWeapon == null)
    {
      Debug.LogError("User doesnt own weapon id: " + weaponId);
      return;
    }

    WeaponNode existingNode;
    if (ownedWeapon.Nodes.TryGetValue(nodeId, out existingNode) && existingNode.Unlocked)
    {
      Debug.LogError("User already has unlocked weapon node id: " + weaponId);
      return;
    }

    var request = new UnlockWeaponNodeRequest();
    request.WeaponID = weaponId;
    request.NodeID   = nodeId;
    
    HomeServerManager.Instance.CallOpRequest(OpCode.UnlockWeaponNode, request, delegate(ReturnCode returnCode, OperationResponse operationResponse) {
      if (callback != null)
        callback(returnCode);
    });
  }
  
  /// <summary>
  /// Buys a mod for a weapon and asks the server to attach it at once. The weapon definition is
  /// fetched with TryGetValue so its Mods table can be checked for modId. Whether the player owns
  /// the weapon is not checked here.
  /// </summary>
  public static void BuyWeaponMod(string weaponId, string modId, Action<ReturnCode> callback)
  {
    WeaponDefinition weaponDef;
    
    if (string.IsNullOrEmpty(weaponId) || !Twitch.GlobalGameData.Data.WeaponsByID.TryGetValue(weaponId, out weaponDef))
    {
      Debug.LogError("Invalid weapon id: " + weaponId);
      return;
    }
    
    if (!weaponDef.Mods.ContainsKey(modId))
    {
      Debug.LogError("Invalid mod id: " + modId);
      return;
    }
    
    var request = new BuyWeaponModRequest();
    request.WeaponID    = weaponId;
    request.WeaponModID = modId;
    request.EquipNow    = true;
    
    HomeServerManager.Instance.CallOpRequest(OpCode.BuyWeaponMod, request, delegate(ReturnCode returnCode, OperationResponse operationResponse) {
      if (callback != null)
        callback(returnCode);
    });
  }

  /// <summary>
  /// Attaches a mod to an owned weapon. Only the weapon is checked locally, and weaponModId is sent
  /// as given, so the server's return code is the only judgement on the mod.
  /// </summary>
  public static void AttachWeaponMod(string weaponId, string weaponModId, Action<ReturnCode> callback = null)
  {
    if (string.IsNullOrEmpty(weaponId) || !Twitch.GlobalGameData.Data.WeaponsByID.ContainsKey(weaponId))
    {
      Debug.LogError("Invalid weapon id: " + weaponId);
      return;
    }
    
    var ownedWeapon = ProfileManager.Profile.Weapons.GetOwnedWeapon(weaponId);
    
    if (ownedWeapon == null)
    {
      Debug.LogError("User doesnt own weapon id: " + weaponId);
      return;
    }

    var request = new AttachWeaponModRequest();
    request.WeaponID    = weaponId;
    request.WeaponModID = weaponModId;
    
    HomeServerManager.Instance.CallOpRequest(OpCode.AttachWeaponMod, request, (returnCode, operationResponse) => {
      if (callback != null)
        callback(returnCode);
    });
  }
  
  /// <summary>
  /// Removes a mod by category, not by mod id, so the category decides which attached mod is taken
  /// off. Only the weapon id and ownership are checked locally.
  /// </summary>
  public static void UnattachWeaponMod(string weaponId, WeaponModCategory modCategory, Action<ReturnCode> callback)
  {
    if (string.IsNullOrEmpty(weaponId) || !Twitch.GlobalGameData.Data.WeaponsByID.ContainsKey(weaponId))
    {
      Debug.LogError("Invalid weapon id: " + weaponId);
      return;
    }
    
    var ownedWeapon = ProfileManager.Profile.Weapons.GetOwnedWeapon(weaponId);
    
    if (ownedWeapon == null)
    {
      Debug.LogError("User doesnt own weapon id: " + weaponId);
      return;
    }

    var request = new UnattachWeaponModRequest();
    request.WeaponID  = weaponId;
    request.ModCategory = modCategory;

    HomeServerManager.Instance.CallOpRequest(OpCode.UnattachWeaponMod, request, (returnCode, operationResponse) => {
      if (callback != null)
        callback(returnCode);
    });
  }
  
  /// <summary>
  /// Repair, like sell, takes the weapon id and relies on the same catalog and ownership checks as
  /// equip.
  /// </summary>
  public static void RepairWeapon(string weaponId, Action<ReturnCode> callback)
  {
    if (string.IsNullOrEmpty(weaponId) || !Twitch.GlobalGameData.Data.WeaponsByID.ContainsKey(weaponId))
    {
      Debug.LogError("Invalid weapon id: " + weaponId);
      return;
    }
    
    var ownedWeapon = ProfileManager.Profile.Weapons.GetOwnedWeapon(weaponId);
    
    if (ownedWeapon == null)
    {
      Debug.LogError("User doesnt own weapon id: " + weaponId);
      return;
    }

    var request = new RepairWeaponRequest();
    request.WeaponID = weaponId;
    
    HomeServerManager.Instance.CallOpRequest(OpCode.RepairWeapon, request, delegate(ReturnCode returnCode, OperationResponse operationResponse) {
      if (callback != null)
        callback(returnCode);
    });
  }
  
  /// <summary>
  /// Only ownership is checked. The catalog lookup is skipped, so an id that GetOwnedWeapon
  /// recognizes is enough to send the request.
  /// </summary>
  public static void SellWeapon(string weaponId, Action<ReturnCode> callback)
  {
    var ownedWeapon = ProfileManager.Profile.Weapons.GetOwnedWeapon(weaponId);
    
    if (ownedWeapon == null)
    {
      Debug.LogError("User doesnt own weapon id: " + weaponId);
      return;
    }

    var request = new SellWeaponRequest();
    request.WeaponID = weaponId;
    
    HomeServerManager.Instance.CallOpRequest(OpCode.SellWeapon, request, delegate(ReturnCode returnCode, OperationResponse operationResponse) {
      if (callback != null)
        callback(returnCode);
    });
  }
  
  
  
  /// <summary>
  /// PWN ids are checked against PwnsByID, and ownership against Profile.PWNs.ByID. Buying a PWN
  /// the player already owns is refused locally.
  /// </summary>
  public static void BuyPWN(string pwnId, Action<ReturnCode> callback)
  {
    if (string.IsNullOrEmpty(pwnId) || !Twitch.GlobalGameData.Data.PwnsByID.ContainsKey(pwnId))
    {
      Debug.LogError("Invalid PWN id: " + pwnId);
      return;
    }
    
    if (ProfileManager.Profile.PWNs.ByID.ContainsKey(pwnId))
    {
      Debug.LogError("User already owns PWN id: " + pwnId);
      return;
    }
    
    var request = new BuyPWNRequest();
    request.PWNID = pwnId;
    
    HomeServerManager.Instance.CallOpRequest(OpCode.BuyPWN, request, delegate(ReturnCode returnCode, OperationResponse operationResponse) {
      if (callback != null)
        callback(returnCode);
    });
  }
  
  /// <summary>
  /// Puts an owned PWN into a loadout slot. The slot index is not range-checked here, so an index
  /// out of range reaches the server as is.
  /// </summary>
  public static void EquipPWN(string pwnId, int loadoutSlotIndex, Action<ReturnCode> callback = null)
  {
    if (string.IsNullOrEmpty(pwnId) || !Twitch.GlobalGameData.Data.PwnsByID.ContainsKey(pwnId))
    {
      Debug.LogError("Attempt to equip invalid pwn id: " + pwnId);
      return;
    }
    
    if (!ProfileManager.Profile.PWNs.ByID.ContainsKey(pwnId))
    {
      Debug.LogError("User does not own pwn id: " + pwnId);
      return;
    }

    var request = new EquipPWNRequest();
    request.PWNID            = pwnId;
    request.LoadoutSlotIndex = loadoutSlotIndex;
    
    HomeServerManager.Instance.CallOpRequest(OpCode.EquipPWN, request, delegate(ReturnCode returnCode, OperationResponse operationResponse) {
      if (callback != null)
        callback(returnCode);
    });
  }

  /// <summary>
  /// Chooses which loadout slot's PWN is active, with no local checks of any kind.
  /// </summary>
  public static void SetActivePWN(int loadoutSlotIndex, Action<ReturnCode> callback = null)
  {
    var request = new SetActivePWNRequest();
    request.LoadoutSlotIndex = loadoutSlotIndex;

    HomeServerManager.Instance.CallOpRequest(OpCode.SetActivePWN, request, delegate(ReturnCode returnCode, OperationResponse operationResponse) {
      if (callback != null)
        callback(returnCode);
    });
  }
  
  /// <summary>
  /// Skills use Int16 ids and are owned once they appear in Profile.Skills.Unlocked. An id missing
  /// from SkillsByID, or one already unlocked, is refused.
  /// </summary>
  public static void BuySkill(Int16 skillId, Action<ReturnCode> callback)
  {
    if (!Twitch.GlobalGameData.Data.SkillsByID.ContainsKey(skillId))
    {
      Debug.LogError("Invalid Skill id: " + skillId);
      return;
    }
    
    if (ProfileManager.Profile.Skills.Unlocked.Contains(skillId))
    {
      Debug.LogError("User already owns Skill id: " + skillId);
      return;
    }
    
    var request = new BuySkillRequest();
    request.SkillId = skillId;

    HomeServerManager.Instance.CallOpRequest(OpCode.BuySkill, request, delegate(ReturnCode returnCode, OperationResponse operationResponse) {
      if (callback != null)
        callback(returnCode);
    });
  }

  /// <summary>
  /// Only checks that the skill is unlocked. The id is not looked up in the skill catalog, and the
  /// slot index is not checked.
  /// </summary>
  public static void EquipSkill(Int16 skillId, int loadoutSlotIndex, Action<ReturnCode> callback)
  {
    if (!ProfileManager.Profile.Skills.Unlocked.Contains(skillId))
    {
      Debug.LogError("User does not own skill id: " + skillId);
      return;
    }

    var request = new EquipSkillRequest();
    request.SkillId          = skillId;
    request.LoadoutSlotIndex = loadoutSlotIndex;

    HomeServerManager.Instance.CallOpRequest(OpCode.EquipSkill, request, delegate(ReturnCode returnCode, OperationResponse operationResponse) {
      if (callback != null)
        callback(returnCode);
    });
  }
  
  /// <summary>
  /// Buys a crate from CratesByID. There is no ownership check, so the same crate can be bought
  /// again. On ReturnCode.OK the reply is decoded into a BuyCrateResponse. On any other code the
  /// callback gets null.
  /// </summary>
  public static void BuyCrate(string crateId, Action<ReturnCode, BuyCrateResponse> callback)
  {
    if (string.IsNullOrEmpty(crateId) || !Twitch.GlobalGameData.Data.CratesByID.ContainsKey(crateId))
    {
      Debug.LogError("Invalid crate id: " + crateId);
      return;
    }
    
    var request = new BuyCrateRequest();
    request.CrateID = crateId;
    
    Action<Twitch.DataContracts.ReturnCode, OperationResponse> callbackParam = null;

    if (callback != null)
    {
      callbackParam = delegate(ReturnCode returnCode, OperationResponse operationResponse) {
        
        BuyCrateResponse response = null;
        
        if (returnCode == ReturnCode.OK)
        {
          response = CompactDataContract.FromParams<BuyCrateResponse>(operationResponse.Parameters);
        }
        
        callback(returnCode, response);
      };
    }
    
    HomeServerManager.Instance.CallOpRequest(OpCode.BuyCrate, request, callbackParam);
  }
  
  /// <summary>
  /// Boosters have no ownership check either, so repeat purchases reach the server.
  /// </summary>
  public static void BuyBooster(string boosterId, Action<ReturnCode> callback)
  {
    if (string.IsNullOrEmpty(boosterId) || !Twitch.GlobalGameData.Data.BoostersByID.ContainsKey(boosterId))
    {
      Debug.LogError("Invalid booster id: " + boosterId);
      return;
    }
    
    var request = new BuyBoosterRequest();
    request.BoosterID = boosterId;
    
    HomeServerManager.Instance.CallOpRequest(OpCode.BuyBooster, request, (returnCode, operationResponse) => {
      if (callback != null)
        callback(returnCode);
    });
  }

  /// <summary>
  /// The amount is sent unchecked. Zero, negative or excessive values are left for the server to
  /// reject, and the local Profile is not adjusted.
  /// </summary>
  public static void ConvertOXPToGXP(int oxpToConvert, Action<ReturnCode> callback)
  {
    var request = new ConvertOXPToGXPRequest();
    request.OXPToConvert = oxpToConvert;

    HomeServerManager.Instance.CallOpRequest(OpCode.ConvertOXPToGXP, request, delegate(ReturnCode returnCode, OperationResponse operationResponse) {
      if (callback != null)
        callback(returnCode);
    });
  }

  /// <summary>
  /// Routes a marketplace definition to the matching Buy method by its runtime type. The tests are
  /// separate ifs, not an else-if chain. A null item fails every `is` test. So does an item of a
  /// type not listed here, and then no request is sent and the callback is never called.
  /// </summary>
  public static void BuyItem(MarketplaceItemDefinition item, Action<ReturnCode> callback)
  {
    if (item is AvatarPartDefinition)
    {
      BuyAvatarPart(item.Id, callback);
    }
    
    if (item is PwnDefinition)
    {
      BuyPWN(item.Id, callback);
    }
    
    if (item is BoosterDefinition)
    {
      BuyBooster(item.Id, callback);
    }
    
    if (item is WeaponDefinition)
    {
      BuyWeapon(item.Id, callback);
    }
    
    if (item is WeaponModDefinition)
    {
      // A mod is bought through its parent weapon: mod.WeaponId becomes the weapon and item.Id the
      // mod. For example, a mod "m1" on weapon "w1" calls BuyWeaponMod("w1", "m1", callback).
      var mod = (WeaponModDefinition)item;
      BuyWeaponMod(mod.WeaponId, item.Id, callback);
    }
  }

  /// <summary>
  /// Uses the CallOpRequest overload that takes no request object. The callback receives the raw
  /// OperationResponse, and the ReturnCode is dropped, so callers must read success from the
  /// response itself.
  /// </summary>
  public static void GetStats(Action<OperationResponse> callback)
  {
    HomeServerManager.Instance.CallOpRequest(OpCode.GetStats, delegate(ReturnCode returnCode, OperationResponse operationResponse)
    {
      if (callback != null)
        callback(operationResponse);
    });
  }

  /// <summary>
  /// The redeem code is sent as given, with no local check. On ReturnCode.OK the reply is decoded
  /// with CompactDataContract. Otherwise the callback gets null.
  /// </summary>
  public static void UseRedeemCode(string redeemCode, Action<ReturnCode, UseRedeemCodeResponse> callback)
  {
    var request = new UseRedeemCodeRequest();
    request.RedeemCode = redeemCode;

    Action<ReturnCode, OperationResponse>  callbackParam = null;

    if (callback != null)
    {
      callbackParam = delegate(ReturnCode returnCode, OperationResponse operationResponse)
      {
        UseRedeemCodeResponse response = null;
        if (returnCode == ReturnCode.OK)
        {
          response = CompactDataContract.FromParams<UseRedeemCodeResponse>(operationResponse.Parameters);
        }

        callback(returnCode, response);
      };
    }

    HomeServerManager.Instance.CallOpRequest(OpCode.UseRedeemCode, request, callbackParam);
  }

  /// <summary>
  /// Sends no request object, only the opcode. The retention award details come back decoded only
  /// on ReturnCode.OK.
  /// </summary>
  public static void CheckRetentionAwards(Action<ReturnCode, CheckRetentionAwardsResponse> callback)
  {
    Action<ReturnCode, OperationResponse> callbackParam = null;

    if (callback != null)
    {
      callbackParam = delegate(ReturnCode returnCode, OperationResponse operationResponse)
      {
        CheckRetentionAwardsResponse response = null;
        if (returnCode == ReturnCode.OK)
        {
          response = CompactDataContract.FromParams<CheckRetentionAwardsResponse>(operationResponse.Parameters);
        }

        callback(returnCode, response);
      };
    }

    HomeServerManager.Instance.CallOpRequest(OpCode.CheckRetentionAwards, callbackParam);
  }

  /// <summary>
  /// Does nothing unless a HomeServerManager instance exists and HomeServerManager.IsConnected is
  /// true. In that case the local name is not changed either.
  /// </summary>
  public static void UpdateAccountName(string newAccountName)
  {
    if(HomeServerManager.Instance != null && HomeServerManager.IsConnected)
      {
      Debug.Log("Sending update account name request");
      var request = new UpdateAccountNameRequest();
      request.newAccountName = newAccountName;
      // The cached name is overwritten before the server answers. With no callback passed, a
      // rejection by the server is never seen here, and the local copy can differ from the server.
      ProfileManager.Profile.AccountName = newAccountName; // update the local copy
      HomeServerManager.Instance.CallOpRequest(OpCode.UpdateAccountName, request, null);
      }
  }
  

  /// <summary>
  /// Maps an anti-cheat state change onto the server's EACStateType and reports it without waiting
  /// for a reply. Three states have their own mapping, and any other state is sent as
  /// EACStateType.Invalid together with the message.
  /// </summary>
  public static void ReportEACTriggered(EasyAntiCheat.Client.StateChangeType type, string msg)
  {
    Debug.LogFormat("Sending EAC report ({0}, {1})", type, msg);
    ReportCheatEACRequest request   = new ReportCheatEACRequest();

    EACStateType stateType;
    switch(type)
    {
      case(EasyAntiCheat.Client.StateChangeType.ClientOfflineInitHeartbeatFailure):
      stateType = EACStateType.OfflineInitHeartbeatFailure;
      break;

      case(EasyAntiCheat.Client.StateChangeType.IntegrityCheckFailure):
      stateType = EACStateType.IntegrityCheckFailure;
      break;
      
      case(EasyAntiCheat.Client.StateChangeType.ClientErrorStarting):
      stateType = EACStateType.ClientErrorStarting;
      break;

      default :
      stateType = EACStateType.Invalid;
      break;
    }
    request.type = stateType;
    request.message = msg;
    HomeServerManager.Instance.CallOpRequest(OpCode.ReportCheatEAC, request, null);
    // Services the Photon peer right away so the queued report is sent now rather than on the next
    // regular service tick.
    HomeServerManager.Client.Peer.Service();

    // Blocks the calling thread for 500 ms. On Unity's main thread this freezes the game for half
    // a second each time a report is sent.
    System.Threading.Thread.Sleep(500);
  }

  /// <summary>
  /// Maps the detector's hack type onto the server's CheatType, with unknown types becoming
  /// CheatType.Invalid. assemblyInjected defaults to null, so a time-hack report, for example,
  /// carries no assembly name. Unlike the anti-cheat report above, this one neither services the
  /// peer nor sleeps.
  /// </summary>
  public static void ReportCheatUsed(ACTkManager.HackType type, string assemblyInjected = null)
  {
    Debug.LogFormat("Sending cheat report ({0}, {1})", type, assemblyInjected);

    CheatType cheatType;
    switch(type)
    {
      case(ACTkManager.HackType.DLLInjection):
      cheatType = CheatType.DLLInjection;
      break;

      case(ACTkManager.HackType.TimeHack):
      cheatType = CheatType.TimeHack;
      break;

      case(ACTkManager.HackType.SpeedHack):
      cheatType = CheatType.SpeedHack;
      break;

      case(ACTkManager.HackType.WallHack):
      cheatType = CheatType.WallHack;
      break;

      default :
      cheatType = CheatType.Invalid;
      break;
    }

    ReportCheatRequest request   = new ReportCheatRequest();
    request.cheatType            = cheatType;
    request.assemblyName         = assemblyInjected;

    HomeServerManager.Instance.CallOpRequest(OpCode.ReportCheat, request, null);
  }
  
  /// <summary>
  /// Friends are identified by account Guid. Priority is a byte, so it ranges from 0 to 255.
  /// Nothing is validated locally, and FriendsList is left unchanged.
  /// </summary>
  public static void AddFriend(Guid friendId, string friendName, byte priority, string note, Action<ReturnCode> callback)
  {
    var request = new AddFriendRequest();
    request.AccountId   = friendId;
    request.AccountName = friendName;
    request.Note        = note;
    request.Priority    = priority;
    
    HomeServerManager.Instance.CallOpRequest(OpCode.AddFriend, request, delegate(ReturnCode returnCode, OperationResponse operationResponse) {
      if (callback != null)
        callback(returnCode);
    });
  }
  
  /// <summary>
  /// Updates only the priority and the note. The account name is not sent.
  /// </summary>
  public static void UpdateFriend (Guid friendId, byte priority, string note, Action<ReturnCode> callback)
  {
    var request = new UpdateFriendRequest();
    request.AccountId   = friendId;
    request.Note        = note;
    request.Priority    = priority;
    
    HomeServerManager.Instance.CallOpRequest(OpCode.UpdateFriend, request, delegate(ReturnCode returnCode, OperationResponse operationResponse) {
      if (callback != null)
        callback(returnCode);
    });
  }
  
  /// <summary>
  /// Sends only the Guid. Removing someone who is not a friend is left for the server to answer.
  /// </summary>
  public static void RemoveFriend(Guid friendId, Action<ReturnCode> callback)
  {
    var request = new RemoveFriendRequest();
    request.AccountId = friendId;
    
    HomeServerManager.Instance.CallOpRequest(OpCode.RemoveFriend, request, delegate(ReturnCode returnCode, OperationResponse operationResponse) {
      if (callback != null)
        callback(returnCode);
    });
  }
  
  /// <summary>
  /// Works like AddFriend, minus the priority, for the ignore list. The local FriendsList is not
  /// touched.
  /// </summary>
  public static void AddIgnore(Guid friendId, string friendName, string note, Action<ReturnCode> callback)
  {
    var request = new AddIgnoreRequest();
    request.AccountId   = friendId;
    request.AccountName = friendName;
    request.Note        = note;
    
    HomeServerManager.Instance.CallOpRequest(OpCode.AddIgnore, request, delegate(ReturnCode returnCode, OperationResponse operationResponse) {
      if (callback != null)
        callback(returnCode);
    });
  }
  
  /// <summary>
  /// Only the note of an ignored account can be changed, keyed by its Guid.
  /// </summary>
  public static void UpdateIgnore (Guid friendId, string note, Action<ReturnCode> callback)
  {
    var request = new UpdateIgnoreRequest();
    request.AccountId   = friendId;
    request.Note        = note;
    
    HomeServerManager.Instance.CallOpRequest(OpCode.UpdateIgnore, request, delegate(ReturnCode returnCode, OperationResponse operationResponse) {
      if (callback != null)
        callback(returnCode);
    });
  }
  
  /// <summary>
  /// Takes an account off the ignore list by Guid. The outcome arrives only through the callback's
  /// ReturnCode.
  /// </summary>
  public static void RemoveIgnore(Guid friendId, Action<ReturnCode> callback)
  {
    var request = new RemoveIgnoreRequest();
    request.AccountId = friendId;
    
    HomeServerManager.Instance.CallOpRequest(OpCode.RemoveIgnore, request, delegate(ReturnCode returnCode, OperationResponse operationResponse) {
      if (callback != null)
        callback(returnCode);
    });
  }
}
