// Stand-in for UnityEngine's BoxCollider: it holds its size. Nothing casts
// rays at it; a click comes as SendMessage("OnClick") (see stubs/NGUI).
namespace UnityEngine
{
    public class BoxCollider : Component
    {
        public Vector3 size = Vector3.zero;
    }
}
