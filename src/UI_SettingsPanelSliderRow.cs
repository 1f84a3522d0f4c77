/*
 * A settings row with an integer slider from 0 to the data's Max, plus a value label; slider moves
 * go to the data, which calls back into SetValueText. SettingsPanelVolumeRowData drives it for an
 * audio channel: it stores volume as 0 to 100 and applies it live to AudioItem and the mixer, with
 * Save writing it to ClientPrefs and Revert restoring the saved value.
 */
using System;
using UnityEngine;

public partial class UI_SettingsPanelSliderRow : UI_SettingsPanelRow
{
    public UI_SettingsPanelSliderRow()
    {
        ValueWidth = 130f; //max value text size
    }

    private void Awake()
    {
        Slider.OnValueChanged += onChanged;
    }

    private void Start()
    {
    }

    private void onChanged(UISlider sender)
    {
        if (SliderData != null)
            SliderData.UpdateValue((int)sender.Value);
    }

    public override void Apply(SettingsPanelRowData data)
    {
        base.Apply(data);

        SliderData = data as SettingsPanelSliderRowData;
        // Max + 1 steps gives one stop per integer; Max 100 gives 101 stops, 0 to 100.
        Slider.Steps = SliderData.Max + 1;
        Slider.SetRange(0f, (float)SliderData.Max, SliderData.CurrentValue);
    }

    public void SetValueText(string val)
    {
        ValueField.text = val;
        if (ValueField.UseColliderFit)
        {
            // Colliders that fit their text shrink to the collider; other fields shrink to
            // ValueWidth.
            ValueField.ShrinkFontToFitCollider();
        }
        else
        {
            ValueField.ShrinkFontToFit(ValueWidth, -1, -1);
        }

        if (SliderData.CurrentValue == SliderData.StartingValue)
            ValueField.color = ValueStartColor;
        else
            ValueField.color = ValueChangedColor;
    }

    private void LateUpdate()
    {
        if(!Slider.enabled)
        {
            // A disabled slider is held at the data's current value each frame.
            Slider.SetThumbHack(SliderData.CurrentValue);
        }
    }
}

public partial class SettingsPanelVolumeRowData : SettingsPanelSliderRowData
{
    public SettingsPanelVolumeRowData(string label, AudioItem.AudioItemType type, Func<bool> onChange)
        : base(label)
    {
        audioItemType = type;
        PrefName = AudioItem.ClientPrefNames[type];
        // A missing pref reads as full volume, 1, which becomes 100; stored 0.333 becomes 33 by
        // truncation.
        float savedVolume = ClientPrefs.GetFloat(PrefName, 1f);
        StartingValue = (int)(savedVolume * 100f);
        CurrentValue = StartingValue;
        Max = 100;
        OnChange = onChange;
    }

    public override void UpdateValue(int newValue)
    {
        int previousValue = CurrentValue;
        CurrentValue = newValue;
        (Row as UI_SettingsPanelSliderRow).SetValueText(CurrentValue.ToString());

        float volume = CurrentValue / 100f;
        AudioItem.SetVolume(audioItemType, volume);
        // AudioItem volume is set on every update, the mixer only when the value actually changed.
        if (previousValue != newValue)
            MasterMixerManager.SetAudioVolume(audioItemType, volume);

        if (OnChange != null)
            OnChange();
    }

    public override void Save()
    {
        StartingValue = CurrentValue;
        float volume = CurrentValue / 100f;
        // The pref is stored as 0 to 1 again, e.g. 75 is stored as 0.75, and the new value becomes
        // the baseline for the changed colour.
        ClientPrefs.SetFloat(PrefName, volume);
        AudioItem.SetVolume(audioItemType, volume);

        if (OnChange != null)
            OnChange();
    }

    public override void Revert()
    {
        // Revert restores audio, mixer, value and the slider row.
        CurrentValue = StartingValue;
        float volume = CurrentValue / 100f;
        AudioItem.SetVolume(audioItemType, volume);
        MasterMixerManager.SetAudioVolume(audioItemType, volume);
        UI_SettingsPanelSliderRow row = Row as UI_SettingsPanelSliderRow;
        if (row != null)
        {
            // Re-applying resets the slider's range and thumb to the restored value.
            row.Apply(this);
            row.SetValueText(CurrentValue.ToString());
        }
    }
}
