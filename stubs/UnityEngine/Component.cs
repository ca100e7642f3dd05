// Stand-in for Unity's Component and Behaviour (UnityEngine): the link to the GameObject, the GetComponent
// family; Behaviour.enabled sends OnEnable/OnDisable to a MonoBehaviour when it toggles while active.

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.rectTransform; } }
        internal override string GetName() { return (object)go == null ? base.GetName() : go.name; }
        internal override void SetName(string value) { if ((object)go == null) base.SetName(value); else go.name = value; }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if ((object)mb == null || destroyed || !mb.awoken || !go.activeInHierarchy) return;
                if (value) World.SendEnable(mb); else World.SendDisable(mb);
            }
        }
        internal bool enabledRaw { get { return isEnabled; } set { isEnabled = value; } }

        public bool isActiveAndEnabled { get { return isEnabled && !destroyed && go.activeInHierarchy; } }
    }
}
