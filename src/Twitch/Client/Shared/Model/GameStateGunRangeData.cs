/*
 * Carries an optional weapon definition that is null by default. GoToGameState routes the object
 * to the handler's GoToGunRange method.
 */
using UnityEngine;
namespace Twitch.Client.Shared.Model
{
    public class GameStateGunRangeData : IGameStateData
    {
        public WeaponDefinition WeaponDef;

        public GameStateGunRangeData(WeaponDefinition weaponDef=null)
        {
            WeaponDef = weaponDef;
        }

        public void GoToGameState(IGameStateDataHandler handler)
        {
            handler.GoToGunRange(this);
        }
    }
}
