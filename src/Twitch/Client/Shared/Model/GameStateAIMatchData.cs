/*
 * Carries an optional weapon definition, map name and bot flag, all defaulting to null or false.
 * GoToGameState passes the object to the handler's GoToAIMatch, so the data type alone selects the
 * handler method.
 */
using UnityEngine;
namespace Twitch.Client.Shared.Model
{
    public class GameStateAIMatchData : IGameStateData
    {
        public WeaponDefinition WeaponDef;
        public string SelectedMap;
        public bool UseBots;

        public GameStateAIMatchData(WeaponDefinition weaponDef=null, string selectedMap =null, bool useBots = false)
        {
            WeaponDef = weaponDef;
            SelectedMap = selectedMap;
            UseBots = useBots;
        }

        public void GoToGameState(IGameStateDataHandler handler)
        {
            handler.GoToAIMatch(this);
        }
    }
}
