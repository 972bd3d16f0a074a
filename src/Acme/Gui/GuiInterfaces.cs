using UnityEngine;

namespace Acme.Gui
{
    public interface IWindowController
    {
        void Show();
        void Hide();
        void Listen();
        void Unlisten();
        void Unload();
    }

    public interface IWindowView
    {
    }

    public interface IViewComponent
    {
        void Attach(GameObject parent);
        void Detach();
    }
}
