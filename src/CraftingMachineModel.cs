/*
 * Holds what sits in the crafting machine (a base part, a sacrifice part and two lucky-charm
 * flags) and answers whether a part index is loaded or a slot is still free.
 */
using Twitch.DataContracts.Profile;

public class CraftingMachineModel 
{
    public AvatarPart BasePart;
    public AvatarPart SacrificePart;
    public bool HasLuckyCharmOne;
    public bool HasLuckyCharmTwo;
    
    public bool IsPartInMachine(int avatarPartIndex)
    {
        if (BasePart != null && BasePart.Index == avatarPartIndex) { return true; }
        if (SacrificePart != null && SacrificePart.Index == avatarPartIndex) { return true; }
        return false;
    }
    
    /// <summary>
    /// True while either slot is empty; false only when both are filled.
    /// </summary>
    public bool CanRecieveParts { 
        get { 
            if (BasePart == null || SacrificePart == null) { return true; } 
            return false;
            
        } 
    }
    
    public void Reset()
    {
        BasePart = null;
        SacrificePart = null;
        HasLuckyCharmOne = false;
        HasLuckyCharmTwo = false;
    }
}
