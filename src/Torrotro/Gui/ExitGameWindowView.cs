/*
 * A confirmation dialog whose accept and cancel buttons fire the injected exit-game signals. The
 * handlers are added during injection, and Close clears them before destroying the object.
 */
using Zenject;
using UnityEngine;

namespace Torrotro.Gui
{
	public class ExitGameWindowView : MonoBehaviour
	{
		[SerializeField]
		private UIButton accept;

		[SerializeField]
		private UIButton cancel;

		[Inject]
		public void Construct(ExitGameSignals exitGameSignals)
		{
			accept.onClick.Add(new EventDelegate(exitGameSignals.Accept.Fire));
			cancel.onClick.Add(new EventDelegate(exitGameSignals.Cancel.Fire));
		}

		public void Close()
		{
			accept.onClick.Clear();
			cancel.onClick.Clear();

			DestroyImmediate(gameObject);
		}
	}
}
