/*
 * A ScriptableObject, created through the Coloring/Bundle menu, that records a bundle's sku,
 * collection, mesh name and count.
 */
using UnityEngine;

namespace Torrotro.Coloring.Assets {
	[CreateAssetMenu(menuName = "Coloring/Bundle")]
	public class Bundle : ScriptableObject {
		[SerializeField] public string   sku;
		[SerializeField] public string   collection;
		[SerializeField] public string   mesh;
		[SerializeField] public int      count;
	}
}
