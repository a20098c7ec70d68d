// Stand-in for Unity's UnityEngine.UI (the engine is not on this machine): Text, Image, Button, Toggle,
// ToggleGroup and InputField keep what is set and fire their events; nothing is drawn. A user's click is
// the pointer handler Unity's EventSystem would call (OnPointerClick): it acts only on an active,
// enabled and interactable control, while setting a value from code (isOn, text) always acts.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		string m_Text = "";
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		float m_FillAmount = 1f;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public virtual bool IsInteractable() { return interactable; }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable()) onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();
		bool m_IsOn;
		ToggleGroup m_Group;

		/// <summary>Fires onValueChanged when the value changes; in a group, turning one on turns the others off,
		/// and the last one on stays on unless the group allows switching off.</summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				if (InLiveGroup() && !value && !m_Group.allowSwitchOff && !m_Group.AnyOtherOn(this)) return;
				m_IsOn = value;
				if (value && InLiveGroup()) m_Group.TurnOthersOff(this);
				onValueChanged.Invoke(m_IsOn);
			}
		}

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group) m_Group.m_Toggles.Remove(this);
				m_Group = value;
				Join();
				if (m_IsOn && InLiveGroup()) m_Group.TurnOthersOff(this);
			}
		}

		bool InLiveGroup() { return m_Group && m_Group.isActiveAndEnabled && IsActive(); }
		void Join() { if (m_Group && IsActive() && !m_Group.m_Toggles.Contains(this)) m_Group.m_Toggles.Add(this); }
		void OnEnable() { Join(); }
		void OnDisable() { if (m_Group) m_Group.m_Toggles.Remove(this); }

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable()) isOn = !isOn;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;
		[NonSerialized] internal List<Toggle> m_Toggles = new List<Toggle>();

		internal bool AnyOtherOn(Toggle toggle) { return m_Toggles.Exists(t => t != toggle && t.isOn); }
		internal void TurnOthersOff(Toggle toggle)
		{
			foreach (Toggle t in m_Toggles.ToArray()) if (t != toggle) t.isOn = false;
		}
	}

	public class InputField : Selectable
	{
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		[Serializable] public class SubmitEvent : UnityEvent<string> { }

		/// <summary>The Text that shows what is typed.</summary>
		public Text textComponent;
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		/// <summary>Fired when the user ends editing (the player calls onEndEdit.Invoke(text) after typing).</summary>
		public SubmitEvent onEndEdit = new SubmitEvent();
		string m_Text = "";

		public string text
		{
			get { return m_Text; }
			set
			{
				value = value ?? "";
				if (m_Text == value) return;
				m_Text = value;
				if (textComponent) textComponent.text = m_Text;
				onValueChanged.Invoke(m_Text);
			}
		}
	}
}
