// Replacement for the Zenject dependency-injection library: signals in the Zenject 4.x shape
// (Signal<TDerived>, with one or two parameters) and factories, as the game's code uses them.
using System;
using System.Collections.Generic;

namespace Zenject {
	public interface ISignal { }

	/// <summary>Listeners are called in the order they listened; one listening twice is called twice.</summary>
	public abstract class Signal<TDerived> : ISignal {
		readonly List<Action> listeners = new List<Action>();
		public void Listen(Action listener) { listeners.Add(listener); }
		public void Unlisten(Action listener) { listeners.Remove(listener); }
		public void Fire() { foreach (var l in listeners.ToArray()) l(); }
	}

	public abstract class Signal<TDerived, TParam1> : ISignal {
		readonly List<Action<TParam1>> listeners = new List<Action<TParam1>>();
		public void Listen(Action<TParam1> listener) { listeners.Add(listener); }
		public void Unlisten(Action<TParam1> listener) { listeners.Remove(listener); }
		public void Fire(TParam1 p1) { foreach (var l in listeners.ToArray()) l(p1); }
	}

	public abstract class Signal<TDerived, TParam1, TParam2> : ISignal {
		readonly List<Action<TParam1, TParam2>> listeners = new List<Action<TParam1, TParam2>>();
		public void Listen(Action<TParam1, TParam2> listener) { listeners.Add(listener); }
		public void Unlisten(Action<TParam1, TParam2> listener) { listeners.Remove(listener); }
		public void Fire(TParam1 p1, TParam2 p2) { foreach (var l in listeners.ToArray()) l(p1, p2); }
	}

	public interface IFactory { }
	public interface IFactory<TValue> : IFactory { TValue Create(); }

	/// <summary>Bound by BindFactory; Create() builds a new TValue through the container that made the factory.</summary>
	public class Factory<TValue> : IFactory<TValue> {
		[Inject] DiContainer container;
		public virtual TValue Create() {
			if (container == null) throw new ZenjectException("Factory<" + DiContainer.Name(typeof(TValue)) + "> was not made by a container: bind it with BindFactory.");
			return container.Instantiate<TValue>();
		}
	}
}
