/*
 * Has the same fields and defaults as the AI match payload: a weapon definition, a map name and a
 * bot flag. GoToGameState routes this type to the handler's GoToTdAIMatch instead.
 */
using UnityEngine;
namespace Twitch.Client.Shared.Model
{
    public class GameStateTdAIMatchData : IGameStateData
    {
        public WeaponDefinition WeaponDef;
        public string SelectedMap;
        public bool UseBots;
        public GameStateTdAIMatchData(WeaponDefinition weaponDef=null, string selectedMap =null, bool useBots = false)
        {
            WeaponDef = weaponDef;
            SelectedMap = selectedMap;
            UseBots = useBots;
        }

        public void GoToGameState(IGameStateDataHandler handler)
        {
            handler.GoToTdAIMatch(this);
        }
    }
}
