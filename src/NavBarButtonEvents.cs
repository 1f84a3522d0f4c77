/*
 * Adds nav bar extras to a button: a hover object shown while hovered and enabled, a disabled
 * object shown while disabled, and a new-item badge. The badge is used only on the Loadout and
 * Shop buttons. It is shown when the notification manager reports unviewed items, and the
 * listeners added at that point hide it and unsubscribe once nothing is left unviewed.
 */
using UnityEngine;
using Twitch;
using UI;

public partial class NavBarButtonEvents : UIButton
{
    void Start () 
    {
        if(hoverObject != null)
            NGUITools.SetActive(hoverObject, false);

        var myType = GetComponent<NavBarButton>().NavigableType;

        // The Home button keeps its disabled object as the scene left it at start.
        if(disabledObject != null && myType != NavigableType.Home)
            NGUITools.SetActive(disabledObject, false);
        
        if(newStateObject != null)
        {
            if (myType == NavigableType.Loadout) {
                // Listeners are attached only while the badge is shown; any of the three item
                // groups can report all viewed.
                if (SingletonBehaviour<NewItemNotificationManager>.Instance.ExistsUnviewedInLoadout()) {
                    SingletonBehaviour<NewItemNotificationManager>.Instance.AvatarParts.OnAllLocalViewed.AddListener(OnLocalViewedUpdate);
                    SingletonBehaviour<NewItemNotificationManager>.Instance.Weapons.OnAllLocalViewed.AddListener(OnLocalViewedUpdate);
                    SingletonBehaviour<NewItemNotificationManager>.Instance.Pwns.OnAllLocalViewed.AddListener(OnLocalViewedUpdate);

                    NGUITools.SetActive(newStateObject, true);
                }
                else {
                    NGUITools.SetActive(newStateObject, false);
                }
            }
            else if (myType == NavigableType.Shop) {
                if (SingletonBehaviour<NewItemNotificationManager>.Instance.ExistsUnviewedInShop()) {
                    SingletonBehaviour<NewItemNotificationManager>.Instance.ShopAll.OnUpdatedLocalViewed.AddListener(OnLocalViewedUpdateShop);

                    NGUITools.SetActive(newStateObject, true);
                }
                else {
                    NGUITools.SetActive(newStateObject, false);
                }
            }
        }
    }

    private void OnLocalViewedUpdate() {
        // Fires when any one group is all viewed; the badge stays until the whole loadout is
        // viewed.
        if (!SingletonBehaviour<NewItemNotificationManager>.Instance.ExistsUnviewedInLoadout()) {
            SingletonBehaviour<NewItemNotificationManager>.Instance.AvatarParts.OnAllLocalViewed.RemoveListener(OnLocalViewedUpdate);
            SingletonBehaviour<NewItemNotificationManager>.Instance.Weapons.OnAllLocalViewed.RemoveListener(OnLocalViewedUpdate);
            SingletonBehaviour<NewItemNotificationManager>.Instance.Pwns.OnAllLocalViewed.RemoveListener(OnLocalViewedUpdate);

            NGUITools.SetActive(newStateObject, false);
        }
    }

    private void OnLocalViewedUpdateShop(string id) {
        // Runs on each shop item viewed and hides the badge only when no shop item is left
        // unviewed.
        if (!SingletonBehaviour<NewItemNotificationManager>.Instance.ExistsUnviewedInShop()) {
            SingletonBehaviour<NewItemNotificationManager>.Instance.ShopAll.OnUpdatedLocalViewed.RemoveListener(OnLocalViewedUpdateShop);            

            NGUITools.SetActive(newStateObject, false);
        }
    }

    private void OnDestroy() {
        // Detaches the loadout listeners so the singleton manager holds no callbacks to this
        // destroyed button.
        SingletonBehaviour<NewItemNotificationManager>.Instance.AvatarParts.OnAllLocalViewed.RemoveListener(OnLocalViewedUpdate);
        SingletonBehaviour<NewItemNotificationManager>.Instance.Weapons.OnAllLocalViewed.RemoveListener(OnLocalViewedUpdate);
        SingletonBehaviour<NewItemNotificationManager>.Instance.Pwns.OnAllLocalViewed.RemoveListener(OnLocalViewedUpdate);
    }

    public override void OnHover (bool isOver)
    {
        base.OnHover(isOver);

        if(hoverObject != null)
            NGUITools.SetActive(hoverObject, isOver && isEnabled);
    }

    public override void UpdateColor (bool shouldBeEnabled, bool immediate)
    {
        base.UpdateColor(shouldBeEnabled, immediate);
        
        // Follows the enabled state passed to the colour update and is shown only when the button
        // is disabled.
        if(disabledObject != null)
            NGUITools.SetActive(disabledObject, !shouldBeEnabled);
    }
}
