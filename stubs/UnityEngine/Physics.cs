// Stand-in for UnityEngine's colliders: a BoxCollider holds its centre and size. Nothing casts
// rays at it; a click comes as SendMessage("OnClick") (see stubs/NGUI).
namespace UnityEngine
{
    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.zero;
    }
}
