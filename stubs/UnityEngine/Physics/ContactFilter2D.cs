// Stands in for UnityEngine.ContactFilter2D: the filter the ContactFilter2D overloads of
// Physics2D.Raycast/CircleCast use. useLayerMask + layerMask keep only colliders on those layers;
// useTriggers false (the default) leaves trigger colliders out, as in Unity.
// Does not do: depth or normal-angle filtering (those fields do not exist here).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public LayerMask layerMask;

        public void SetLayerMask(LayerMask mask)
        {
            layerMask = mask;
            useLayerMask = true;
        }

        public bool IsFilteringLayerMask(GameObject obj) => useLayerMask && ((int)layerMask & (1 << obj.layer)) == 0;

        public bool IsFilteringTrigger(Collider2D collider) => !useTriggers && collider.isTrigger;

        internal bool Accepts(Collider2D collider) =>
            !IsFilteringTrigger(collider) && !IsFilteringLayerMask(collider.gameObject);
    }
}
