/*
 * Holds the shop's default item type, which is Weapon.
 */
using static ItemTileData;

public class ShopModel
{
    public ItemType DefaultLoadState = ItemType.Weapon;
}
