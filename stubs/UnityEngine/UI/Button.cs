// Stand-in for Unity's UI Button (UnityEngine.UI): a Selectable with an onClick event. The scenes'
// onClick wiring is played by the host's `tap` command, which calls the handler itself.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
