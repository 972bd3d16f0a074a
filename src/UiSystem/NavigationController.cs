/*
 * Stack-based screen navigation over a fixed root controller. Push fully hides the current top
 * before showing the new controller, while PushPopUp only calls BeforeHide so the view underneath
 * stays on screen. Both then show the new top and call AddedToStack. Pop hides and unloads the top
 * and shows whatever is beneath, the root included, and ToRoot does this for every entry. Back
 * sends OnBack to the top or to the root, and each constructor overwrites the static instance that
 * the obsolete static wrappers use.
 */
using System;
using System.Collections.Generic;
using PuzzleGame.Game.UI;

namespace UiSystem
{
    public class NavigationController
    {
        #region Fields

        /// <summary>
        /// The root is never pushed, popped or unloaded, so it remains the bottom screen for the
        /// controller's whole life.
        /// </summary>
        private readonly ViewControllerBase _root;
        /// <summary>
        /// Mirrors the stack's top entry and is null whenever the stack is empty, which is why
        /// callers test the count before using it.
        /// </summary>
        private ViewControllerBase _top;
        private Stack<ViewControllerBase> _stack = new Stack<ViewControllerBase>();

        [Obsolete]
        private static NavigationController _instance;

        #endregion

        #region Constructors and Destructors

        public NavigationController(ViewControllerBase controller)
        {
            _instance = this;
            _root = controller;
            _root.NavigationController = this;
            // The root is shown as soon as the controller is built, so a new controller
            // immediately displays its root view.
            _root.Show();
        }

        ~NavigationController()
        {
            _stack.Clear();
            _stack = null;
        }

        #endregion

        #region Methods
        public void Back()
        {
            if (_stack.Count == 0)
            {
                _root.OnBack();
            }
            else
            {
                _top.OnBack();
            }
        }

        public void Pop()
        {
            // On an empty stack PopStack does nothing, so Pop just shows the root again.
            PopStack();
            if (_stack.Count == 0)
            {
                _top = null;
                _root.Show();
            }
            else
            {
                _top = _stack.Peek();
                // The uncovered controller is shown again whether it was covered by a full Push or
                // only by a popup.
                _top.Show();
            }
        }

        public void Push(ViewControllerBase controller)
        {
            controller.NavigationController = this;
            if (_stack.Count == 0)
            {
                _root.Hide();
            }
            else
            {
                _top.Hide();
            }
            PushToStack(controller);
        }

        public void PushPopUp(ViewControllerBase controller)
        {
            controller.NavigationController = this;
            if (_stack.Count != 0)
            {
                _top.BeforeHide();
            }
            else
            {
                // Only the root's BeforeHide runs here, so the root stays visible behind the
                // popup.
                _root.BeforeHide();
            }
            PushToStack(controller);
        }

        public void ToRoot()
        {
            while (_stack.Count > 0)
            {
                // Each entry is hidden and unloaded from the top down, and the root is shown only
                // once, at the end.
                PopStack();
            }
            _top = null;
            _root.Show();
        }

        private void PopStack()
        {
            if (_stack.Count == 0)
            {
                return;
            }
            ViewControllerBase controller = _stack.Pop();
            controller.Hide();
            controller.Unload();
        }
        private void PushToStack(ViewControllerBase controller)
        {
            _stack.Push(controller);
            _top = controller;
            // Show runs before AddedToStack, so a controller is already shown when its one-time
            // setup runs.
            _top.Show();
            _top.AddedToStack();
        }

        [Obsolete]
        public static void PushViewStatic(ViewControllerBase controller)
        {
            // Acts on whichever NavigationController was constructed last and throws if none has
            // been constructed.
            _instance.Push(controller);
        }

        [Obsolete]
        public static void PopViewStatic()
        {
            _instance.Pop();
        }

        [Obsolete]
        public static void PushPopUpStatic(ViewControllerBase controller)
        {
            _instance.PushPopUp(controller);
        }

        [Obsolete]
        public static void ToRootStatic()
        {
            _instance.ToRoot();
        }
        #endregion
    }
}
