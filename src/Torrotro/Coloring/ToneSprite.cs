/*
 * Clickable NGUI sprite for one tone that reports its stored index to a shared callback when
 * clicked. Initialize must run before SetSprite or SetColor, since it fetches the UISprite they
 * use.
 */
using System;
using Acme.Utils;
using UnityEngine;

namespace Torrotro.Coloring
{
    public class ToneSprite : MonoBehaviour
    {
        private UISprite _sprite;
        private int _index;
        private Action<int> _callback;

        public void Initialize(int index, Action<int> callback)
        {
            _sprite = GetComponent<UISprite>();
            _sprite.ResizeCollider();
            _index = index;
            _callback = callback;
            UIEventListenerHelper.ListenClick(gameObject, OnClick);
        }

        private void OnClick()
        {
            _callback(_index);
        }

        public void SetSprite(string spriteName)
        {
            _sprite.spriteName = spriteName;
        }

        public void SetColor(Color color)
        {
            _sprite.color = color;
        }
    }
}
