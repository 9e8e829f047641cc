// Stands in for UnityEngine.ForceMode2D: Force (spread over one fixed step, divided by mass) or
// Impulse (instant change of momentum). Does not do: anything by itself; Rigidbody2D reads it.
namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1,
    }
}
