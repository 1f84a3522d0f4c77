/*
 * Hides its hover state on Start; UpdateData writes only the category argument into SlotLabel and
 * leaves its other arguments unused.
 */
using strange.extensions.mediation.impl;
using Twitch;
using UnityEngine;

public partial class OverviewAvatarPart : MonoBehaviour
{
    private void Start()
    {
        NGUITools.SetActive(this.HoverState, false);
    }

    public void UpdateData(Twitch.DataContracts.Profile.AvatarPart part, float lineLen, string category, string statCategory)
    {
        this.SlotLabel.text = category;
    }
}
