// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and scene manager
// (UnityEngine.SceneManagement): the members the game's scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : Behaviour
	{
		/// <summary>
		/// A plain field in this stub, so setting it runs no code. In Unity, interactable is a
		/// property whose setter also refreshes the control's visual state.
		/// </summary>
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;

		// Setting a new value raises onValueChanged, as in Unity.
		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class InputField : Selectable
	{
		public string text = "";
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		internal static string active = "";
		internal static string pending;

		// Takes effect at the end of the frame, as in Unity.
		public static void LoadScene(string name) { pending = name; }
		public static Scene GetActiveScene() { return new Scene { name = active }; }
	}
}
