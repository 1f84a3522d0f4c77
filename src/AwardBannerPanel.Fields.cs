using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;
using IxroNix;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class AwardBannerPanel
{
	public AudioItem rewardSound;
	public GameObject duplicateObject;
}
