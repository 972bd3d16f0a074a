using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Acme.Common
{
	/// <summary>
	/// Runs coroutines for plain classes, one step per Tick: nested enumerators run inside their
	/// parent, and a WWW is waited for until it is done.
	/// </summary>
	public class AsyncProcessor
	{
		private readonly List<Stack<IEnumerator>> _running = new List<Stack<IEnumerator>>();

		public bool IsRunning
		{
			get { return _running.Count > 0; }
		}

		public void Process(IEnumerator routine)
		{
			var stack = new Stack<IEnumerator>();
			stack.Push(routine);
			_running.Add(stack);
		}

		public void Tick()
		{
			foreach (var stack in _running.ToArray())
			{
				if (!Step(stack))
					_running.Remove(stack);
			}
		}

		private static bool Step(Stack<IEnumerator> stack)
		{
			while (stack.Count > 0)
			{
				var top = stack.Peek();
				var www = top.Current as WWW;
				if (www != null && !www.isDone)
					return true;
				if (!top.MoveNext())
				{
					stack.Pop();
					continue;
				}
				var nested = top.Current as IEnumerator;
				if (nested == null)
					return true;
				stack.Push(nested);
			}
			return false;
		}
	}
}
