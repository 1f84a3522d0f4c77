/*
 * Sets the dialog's default description width and its prefab path.
 */
using Twitch;
using UnityEngine;

public partial class ExploreMapDialog : BaseView
{
	public ExploreMapDialog()
	{
		this.DescriptionWidth = 250f;
	}

	static ExploreMapDialog()
	{
		ExploreMapDialog.PREFAB_PATH = "Prefabs/UI/ExploreMapDialog";
	}
}
