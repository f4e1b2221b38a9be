// Stand-in for Unity's UI (UnityEngine.UI): a Button whose onClick the scene wires and the `press`
// command invokes, and the Image that shows its sprite.
using System;

namespace UnityEngine.UI {
	public class Button : Behaviour {
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public Image image;

		public class ButtonClickedEvent {
			Action calls;
			public void AddListener(Action call) => calls += call;
			public void Invoke() => calls?.Invoke();
		}
	}

	public class Image : Behaviour {
		public Sprite sprite;
	}
}
