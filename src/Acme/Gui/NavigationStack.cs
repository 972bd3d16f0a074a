/*
 * Keeps a root window and a stack of windows opened above it. Push hides the window underneath,
 * while PushOver only stops its input so it stays visible. Pop hides and unloads the top window
 * and then shows the new top, or the root when the stack is empty. The back signal is routed to
 * Pop. A root must be set before Push or Pop, because both use it when the stack is empty.
 */
using System;
using System.Collections.Generic;

using Zenject;

namespace Acme.Gui
{
	public class NavigationStack : IInitializable, IDisposable
	{
		private IWindowController root;
		private IWindowController top;
		private readonly NavigationSignal.OnBack onBack;
		private readonly Stack<IWindowController> stack = new Stack<IWindowController>();

		[Inject]
		public NavigationStack(NavigationSignal.SetRoot setRoot, NavigationSignal.OnBack onBack)
		{
			// The back signal is subscribed in Initialize and released in Dispose.
			setRoot.Listen(SetRoot);
			this.onBack = onBack;
		}

		private void SetRoot(IWindowController controller)
		{
			root = controller;
			// Setting a new root unloads every stacked window and shows the new root.
			PopRoot();
		}
		
		public void Initialize()
		{
			onBack.Listen(Pop);
		}
		
		public void Dispose()
		{
			onBack.Unlisten(Pop);
		}

		public void Pop()
		{
			PopStack();

			// With an empty stack, including a back press while already on the root, only the root
			// is shown again.
			if (stack.Count == 0)
			{
				top = null;
				root.Show();
			}
			else
			{
				top = stack.Peek();
				top.Show();
			}
		}

		public void Push(IWindowController controller)
		{
			if (stack.Count == 0)
				root.Hide();
			else
				top.Hide();
			PushStack(controller);
		}
		
		public void PushOver(IWindowController controller)
		{
			if (stack.Count == 0)
				root.Unlisten();
			else
				top.Unlisten();
			// The window below is not hidden, so a pop-up stays drawn over it.
			PushStack(controller);
		}

		public void PopRoot()
		{
			while (stack.Count > 0)
				PopStack();
			top = null;
			root.Show();
		}

		private void PopStack()
		{
			// Returning here on an empty stack lets Pop and PopRoot call this without first
			// checking the count.
			if (stack.Count == 0) return;

			IWindowController lastController = stack.Pop();
			lastController.Hide();
			lastController.Unload();
		}

		private void PushStack(IWindowController controller)
		{
			stack.Push(controller);
			top = controller;
			top.Show();
		}
	}
}
