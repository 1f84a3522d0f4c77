// Stand-in for UnityEngine.UI Selectable, Button, Toggle, Slider, Scrollbar and InputField (engine): interactive uGUI
// widgets. A click (OnPointerClick, which the Player's `click` calls) acts only when the widget is active and
// interactable (its CanvasGroups allowing): a Button invokes onClick, a Toggle flips. An InputField keeps its text,
// takes focus when clicked or selected, and ends editing (onEndEdit) on Return/Enter or when deselected.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		bool m_Interactable = true;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public Graphic targetGraphic { get; set; }

		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
				{
					if (!g.enabled) continue;
					if (!g.interactable) return false;
					if (g.ignoreParentGroups) return true;
				}
			}
			return true;
		}

		public virtual void Select()
		{
			EventSystem es = EventSystem.current;
			if (es == null || es.alreadySelecting) return;
			es.SetSelectedGameObject(gameObject);
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
			if (!IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		bool m_IsOn;
		public ToggleEvent onValueChanged = new ToggleEvent();

		public bool isOn
		{
			get { return m_IsOn; }
			set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		float m_Value, m_Min, m_Max = 1f;
		public SliderEvent onValueChanged = new SliderEvent();

		public bool wholeNumbers { get; set; }
		public float minValue { get { return m_Min; } set { m_Min = value; Set(m_Value); } }
		public float maxValue { get { return m_Max; } set { m_Max = value; Set(m_Value); } }
		public float value { get { return m_Value; } set { Set(value); } }
		public float normalizedValue
		{
			get { return Mathf.Approximately(m_Min, m_Max) ? 0f : Mathf.InverseLerp(m_Min, m_Max, m_Value); }
			set { Set(Mathf.Lerp(m_Min, m_Max, value)); }
		}

		void Set(float v)
		{
			v = Mathf.Clamp(v, Math.Min(m_Min, m_Max), Math.Max(m_Min, m_Max));
			if (wholeNumbers) v = Mathf.Round(v);
			if (m_Value == v) return;
			m_Value = v;
			onValueChanged.Invoke(v);
		}
	}

	public class Scrollbar : Selectable
	{
		[Serializable]
		public class ScrollEvent : UnityEvent<float> { }

		float m_Value;
		public ScrollEvent onValueChanged = new ScrollEvent();

		public float size { get; set; } = 0.2f;
		public float value
		{
			get { return m_Value; }
			set { float v = Mathf.Clamp01(value); if (m_Value == v) return; m_Value = v; onValueChanged.Invoke(v); }
		}
	}

	public class InputField : Selectable, IPointerClickHandler, ISelectHandler, IDeselectHandler
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		string m_Text = "";
		bool m_Focused;
		SubmitEvent m_OnEndEdit = new SubmitEvent();
		OnChangeEvent m_OnValueChanged = new OnChangeEvent();

		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public Text textComponent { get; set; }
		public Graphic placeholder { get; set; }
		public int characterLimit { get; set; }
		public bool isFocused { get { return m_Focused; } }
		public int caretPosition { get; set; }

		public string text
		{
			get { return m_Text; }
			set
			{
				string v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (m_Text == v) return;
				m_Text = v;
				caretPosition = v.Length;
				if (textComponent != null) textComponent.text = v;
				m_OnValueChanged.Invoke(v);
			}
		}

		/// <summary>
		/// Focus takes effect at once here. Unity's ActivateInputField only requests it, and
		/// isFocused turns true on the next LateUpdate.
		/// </summary>
		public void ActivateInputField()
		{
			if (!IsActive() || !IsInteractable()) return;
			m_Focused = true;
			caretPosition = m_Text.Length;
		}
		public void DeactivateInputField()
		{
			if (!m_Focused) return;
			m_Focused = false;
			m_OnEndEdit.Invoke(m_Text);
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
			ActivateInputField();
		}
		public virtual void OnSelect(BaseEventData eventData) { ActivateInputField(); }
		public virtual void OnDeselect(BaseEventData eventData) { DeactivateInputField(); }

		protected virtual void LateUpdate()
		{
			if (m_Focused && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))) DeactivateInputField();
		}
	}
}
