// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): the images, texts and buttons
// that src/ and the example use; a button's click calls the listeners the scene added.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);

		public void Invoke()
		{
			foreach (var call in calls)
			{
				call();
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
	}

	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Button : MonoBehaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}
