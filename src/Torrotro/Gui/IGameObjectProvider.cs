using UnityEngine;

namespace Torrotro.Gui
{
	public interface IGameObjectProvider
	{
		bool IsDirty { get; }
		bool HasNext();
		GameObject Next();
	}
}
