// Stand-in for Unity's UI: canvas, text layout, UnityEngine.UI graphics and controls, UnityEvent (engine not available here).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		[SerializeField] List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() { foreach (var c in calls.ToArray()) c(); }
	}
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { m_Name = name; }
	}

	public sealed class Canvas : Behaviour { }

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true, blocksRaycasts = true;
	}

	public struct UILineInfo
	{
		public int startCharIdx;
	}

	public struct TextGenerationSettings
	{
		public Font font;
		public int fontSize;
		public TextAnchor textAnchor;
		public Vector2 generationExtents;
	}

	// Lines break at '\n' only: there are no font metrics here.
	public sealed class TextGenerator
	{
		readonly List<UILineInfo> l = new List<UILineInfo>();
		public TextGenerator() { }
		public TextGenerator(int initialCapacity) { }
		public IList<UILineInfo> lines => l;
		public int lineCount => l.Count;
		/// <summary>
		/// The settings are ignored and the result is always true. Unity lays the text out by font
		/// and extents.
		/// </summary>
		public bool Populate(string str, TextGenerationSettings settings)
		{
			l.Clear();
			l.Add(new UILineInfo());
			for (int i = 0; i < (str ?? "").Length; i++)
				if (str[i] == '\n') l.Add(new UILineInfo { startCharIdx = i + 1 });
			return true;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : EventSystems.UIBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Text : Graphic
	{
		[SerializeField] internal string m_Text = "";
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font;
		public int fontSize = 14;
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public TextGenerationSettings GetGenerationSettings(Vector2 extents)
			=> new TextGenerationSettings { font = font, fontSize = fontSize, textAnchor = alignment, generationExtents = extents };
	}

	public class Image : Graphic
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1f;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class RawImage : Graphic
	{
		[SerializeField] Texture m_Texture;
		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
	}

	public class Selectable : EventSystems.UIBehaviour
	{
		internal static Selectable current;
		[SerializeField] bool m_Interactable = true;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public virtual void Select()
		{
			if (current is InputField f && !ReferenceEquals(f, this)) f.focused = false;
			current = this;
		}
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class InputField : Selectable
	{
		[SerializeField] string m_Text = "";
		internal bool focused;
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public bool isFocused => focused && on;
		public void ActivateInputField() => Select();
		public void DeactivateInputField() => focused = false;
		public override void Select() { base.Select(); focused = true; }
		internal override void EngineDisable() => focused = false;
	}
}
