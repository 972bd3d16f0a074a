/*
 * Copies the text that the sibling TextLocalization sends into the sibling UILabel.
 * RequireComponent makes sure both components are present.
 */
using UnityEngine;

namespace Acme.Localization.Components
{
	[RequireComponent(typeof(UILabel))]
	[RequireComponent(typeof(TextLocalization))]
	public sealed class UiLabelLocalization : MonoBehaviour 
	{
		private UILabel label;
		
		private void OnEnable()
		{
			label = GetComponent<UILabel>();
			// TextLocalization keeps a single listener, so enabling the object again replaces this
			// listener instead of adding another.
			GetComponent<TextLocalization>().Listen(Refresh);
		}

		private void Refresh(string value) 
		{
			label.text = value;
		}
	}
}
