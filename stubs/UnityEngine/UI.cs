// Stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): images, texts
// and buttons whose onClick the host runs.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Text : Component
	{
		public string text;
	}

	public struct SpriteState
	{
		public Sprite highlightedSprite, pressedSprite, disabledSprite;
	}

	public class Button : Component, IPointerClickHandler
	{
		public SpriteState spriteState;
		public UnityEvent onClick = new UnityEvent();

		/// <summary>
		/// Takes no event data and invokes onClick with no check, unlike Unity's Button, which acts
		/// only when it is active and interactable.
		/// </summary>
		public void OnPointerClick()
		{
			onClick.Invoke();
		}
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<Action> calls = new List<Action>();

		public void AddListener(Action call)
		{
			calls.Add(call);
		}

		public void Invoke()
		{
			foreach (Action call in calls) call();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IPointerClickHandler
	{
		void OnPointerClick();
	}
}
