public partial class SettingsPanelRowData
{
	public string Label;

	public SettingsPanelRowType Type;

	public SettingsPanelRowData(string label, SettingsPanelRowType type)
	{
		Label = label;
		Type = type;
	}

	/// <summary>
	/// Subclasses call this first, then keep a typed copy of the row.
	/// </summary>
	public virtual void RegisterRow(UI_SettingsPanelRow row)
	{
		Row = row;
	}

	public virtual void UnRegisterRow()
	{
		Row = null;
	}

	/// <summary>
	/// Rows without editable values report no change and do nothing on Save or Revert.
	/// </summary>
	public virtual bool IsChanged
	{
		get
		{
			return false;
		}
	}

	public virtual void Save()
	{
	}

	public virtual void Revert()
	{
	}
}
