/*
 * Runs the tower-defence home base as a trigger volume. Start copies HP into currentHP and shows
 * it on the HUD. Each AiBot that enters is killed and costs one point, and the HUD and a damage
 * sound update on every hit. The first time the points fall below one, the round is set to a
 * 30-second GameOver state and marked as lost, and a coroutine sends that state again 30 seconds
 * later.
 */
using System.Collections;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using UnityEngine;
using ZALDATEC;

public partial class Ai_TdEndZone : MonoBehaviour
{
    public void OnDrawGizmosSelected()
    {
        // Drawing in local space makes the unit cube follow the object's position, rotation and
        // scale.
        Gizmos.matrix = transform.localToWorldMatrix;
        
        if (InstantKill == true)
        {
            Gizmos.color = new Color(0.6f, 0.2f, 0, 1);
        }
        else
        {
            Gizmos.color = new Color(1, 0.8F, 0, 1);
        }
        Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
    }

    private void Start()
    {
        currentHP = HP;
        PrefabSingletonBehaviour<SessionUIRoot>.Instance.HUD.SetHomeBaseInfo(currentHP, HP);
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.GetComponent<AiBot>() != null)
        {
            coll.GetComponent<AiBot>().BotPlayer.KillBotBySystem("TdEndZone");
            // Each bot counts as one point, whatever it is.
            currentHP--;
            
            // Without hasTriggered, every later bot would end the round again.
            if (currentHP < 1 && !hasTriggered)
            {
                RoundState roundState = new RoundState();
                roundState.NewState = RoundState.StateEnum.GameOver;
                roundState.StateDuration = 30f;
                roundState.SecondsRemaining = 30f;
                TdAiGameSession aiSession = GameSession.Instance as TdAiGameSession;
                aiSession.IsVictorious = false;
                aiSession.AiSetGameRoundState(roundState);
                AiSceneManager.Instance.EndRoundRoutine();
                StartCoroutine(CountDownEndScreen());
                hasTriggered = true;
            }
            
            // Runs on every hit, even after game over, so currentHP can drop below zero.
            PrefabSingletonBehaviour<SessionUIRoot>.Instance.WaveHomeBaseDamaged(currentHP, HP);
            SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(GlobalResources.GetGlobalResources().Sounds.WaveGameModeBaseDamaged, WorldAudioManager.AudioSourceType.GUI, Camera.main.transform);
        }
    }

    private IEnumerator CountDownEndScreen()
    {
        // Waits for the full 30 seconds set as the GameOver duration.
        yield return new WaitForSeconds(30.0f);
        
        RoundState roundState = new RoundState();
        roundState.NewState = RoundState.StateEnum.GameOver;
        roundState.StateDuration = 30f;
        roundState.SecondsRemaining = 30f;
        TdAiGameSession aiSession = GameSession.Instance as TdAiGameSession;
        aiSession.AiSetGameRoundState(roundState);
    }
}
