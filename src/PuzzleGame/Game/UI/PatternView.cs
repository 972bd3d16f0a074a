/*
 * Empty component with no fields or behavior of its own.
 */
using UnityEngine;

namespace PuzzleGame.Game.UI
{
	public class PatternView : MonoBehaviour
	{
	
	}
}
