/*
 * Sets the coming-soon image name that SkillsMediator loads for this view.
 */
using Twitch;
using UnityEngine;

public partial class Skills : Navigable
{
    public Skills()
    {
        ComingSoonImageName = "UI_SkillTree_ComingSoon.png";
    }
}
