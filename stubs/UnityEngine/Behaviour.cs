// Stand-in for UnityEngine.Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool enabledSelf = true;

        public bool enabled
        {
            get { return enabledSelf; }
            set
            {
                if (enabledSelf == value) return;
                enabledSelf = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.Live && gameObject.activeInHierarchy)
                    Engine.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }
}
