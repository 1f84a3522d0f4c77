namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Byte values follow declaration order from 0, so inserting a key renumbers every later one.
    /// </summary>
    public enum ParameterKey : byte
    {
        PlayerID,
        WeaponSlot,
        WeaponId,
        Team,
        FlagState,
        Velocity,
        AttachedObjectID,
        AttachPosition,
        AttachDirection,
        PrefabName,
        ProjectileType,
    }
}
