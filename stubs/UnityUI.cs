// Stand-in for Unity's uGUI (namespaces UnityEngine.UI and UnityEngine.Events): Button with its click
// event, Text and Slider, written from the game's calls. This is not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> Listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => Listeners.Add(call);
		public void Invoke()
		{
			foreach (UnityAction call in Listeners.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : EventSystems.UIBehaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		readonly ButtonClickedEvent OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick => OnClick;
	}

	public class Text : EventSystems.UIBehaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Slider : EventSystems.UIBehaviour
	{
		public float value;
	}
}
