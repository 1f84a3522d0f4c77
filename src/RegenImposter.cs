/*
 * Plays the regen sound when the server sends a PlaySound action naming the RegenUsed effect.
 * Every action still goes to the base Imposter handling first, and other effects are ignored.
 */
using Twitch;
using static Twitch.DataContracts.GameServer.ServerToImposter;
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Imposters/Regen Imposter")]
public partial class RegenImposter : Imposter
{
    protected override void OnImposterUpdateAction(ActionItem action)
    {
        base.OnImposterUpdateAction(action);

        switch (action.Code)
        {
            case ActionCodes.PlaySound:
                {
                    // The cast relies on every action with the PlaySound code being a PlaySound
                    // instance.
                    PlaySound sound = action as PlaySound;
                    PlaySound(sound.SoundEffect);
                }
                break;
        }
    }

    public void PlaySound(CommonEffects effect)
    {
        switch (effect)
        {
            case CommonEffects.RegenUsed:
                AudioItem.Create(RegenUsedSound, transform);
                break;
            default:
                break;
        }
    }
}
