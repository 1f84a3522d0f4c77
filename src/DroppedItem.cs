/*
 * Client-side object for an item the server has dropped into the world. The static factory picks a
 * prefab from the item type, instantiates it at the server position, parents it under the
 * session's dropped-item container and binds it to its server id. After that, server action tables
 * passed to ProcessActions trigger the drop and pickup sounds. GameSession and ServerId are set
 * only through BindToServerObject, so they keep their default values until the instance is bound.
 */
using System;
using System.Collections;
using UnityEngine;
using Twitch;
using Twitch.DataContracts.GameServer;

[AddComponentMenu("Valvafen/Server Objects/DroppedItems/DroppedItem")]
public partial class DroppedItem : MonoBehaviour 
{
    //
    // Properties
    //
    public int ServerId { get; private set; }   
    public GameSession GameSession { get; private set; }
    public bool IsDynamic { get; private set; }

    //
    // Unity Methods
    //
    #region MonoBehaviour /////////////////////////////////////////////////////


    public virtual void Awake()
    {

    }

    public virtual void OnDestroy()
    {
    }

    public virtual void Update()
    {

    }
    #endregion


    //
    // Methods
    //
    #region public /////////////////////////////////////////////////////////

    public void BindToServerObject(GameSession gameSession, CreateDroppedItem createData)
    {
        // Binding stores the session and the server id from the create message; position is
        // already applied by the factory at instantiation.
        GameSession = gameSession;
        ServerId = createData.Id;
    }

    public virtual void ProcessActions(Hashtable actions)
    {
        // A null table is ignored, so callers may pass actions without checking them first.
        if (actions == null)
        {
            return;
        }

        foreach (DictionaryEntry action in actions)
        {
            // Keys must be boxed ServerToDroppedItemActions values and Sound values must be boxed
            // CommonEffects, since these casts unbox them; codes other than Sound fall through the
            // switch and are ignored.
            var code = (ServerToDroppedItemActions)action.Key;
            switch (code)
            {
                case ServerToDroppedItemActions.Sound:
                    PlaySound((CommonEffects)action.Value);
                    break;
            }

        }
    }

    public void PlaySound(CommonEffects effect)
    {
        switch (effect)
        {
            case CommonEffects.Drop:
                // The drop sound plays at the item's own position, while the pickup sound below is
                // attached to the main camera so it is heard at the listener; with no main camera
                // the pickup sound is skipped.
                WorldAudioManager.Instance.PlayAudio(ItemDroppedSound.GetComponent<AudioSource>().clip, WorldAudioManager.AudioSourceType.Pickup, this.transform.position);
                break;

            case CommonEffects.Pickup:
                if (Camera.main != null)
                {
                    WorldAudioManager.Instance.PlayAudio(ItemPickedUpSound.GetComponent<AudioSource>().clip, WorldAudioManager.AudioSourceType.Pickup, Camera.main.transform);
                }
                break;
        }
    }


    public static DroppedItem CreateDroppedItem(GameSession gameSession, CreateDroppedItem createData)
    {
        GameObject prefab = null;

        switch (createData.ItemType)
        {
            case DroppedItemTypes.Coin:
                {
                    prefab = (GameObject)ResourceBundle.Load("Prefabs/Server Objects/DroppedItems/DroppedItemCoin");
                }
                break;

            case DroppedItemTypes.Generic:
                {
                    prefab = (GameObject)ResourceBundle.Load("Prefabs/Server Objects/DroppedItems/DroppedItemGeneric");
                }
                break;
            case DroppedItemTypes.BigGift:
                {   
                    // Each gift size has two prefabs chosen with even odds: a
                    // UnityEngine.Random.value of 0.5 or more picks variant 1, and anything lower
                    // picks variant 2.
                    if(UnityEngine.Random.value >= 0.5f)
                        prefab = (GameObject)ResourceBundle.Load("Prefabs/Server Objects/DroppedItems/Drop-BigGift1");
                    else
                        prefab = (GameObject)ResourceBundle.Load("Prefabs/Server Objects/DroppedItems/Drop-BigGift2");
                }
                break;
            case DroppedItemTypes.SmallGift:
                {
                    if(UnityEngine.Random.value >= 0.5f)
                       prefab = (GameObject)ResourceBundle.Load("Prefabs/Server Objects/DroppedItems/Drop-SmallGift1");
                    else
                        prefab = (GameObject)ResourceBundle.Load("Prefabs/Server Objects/DroppedItems/Drop-SmallGift2");   
                }
                break;
            default:
                {
                    Debug.LogWarning( "CreateDroppedItem received with unhandled type: " + createData.ItemType );
                    // Unknown types log a warning and return null before anything is instantiated,
                    // so callers must handle a null result.
                    return (null);
                }
        }

        GameObject obj = (GameObject)GameObject.Instantiate(prefab, createData.Position.ToUnityVector(), Quaternion.identity);

        DroppedItem dropItem = obj.GetComponent<DroppedItem>();
        // The prefab must carry a DroppedItem component, since the result of GetComponent is used
        // here without a check; parenting is done before binding.
        dropItem.transform.parent = gameSession.DroppedItemContainer.transform;
        dropItem.BindToServerObject(gameSession, createData);
 
        return (dropItem);
    }

    #endregion
}
