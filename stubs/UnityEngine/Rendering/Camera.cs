// Stands in for UnityEngine.Camera: a record of orthographicSize. Nothing is rendered or projected.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }
}
