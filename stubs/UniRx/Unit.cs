// Stand-in for UniRx's Unit and UniRx.Tuple<T1,T2> (the parts the game calls).
// Does not provide the other tuple arities or Equals/ToString overrides.
using System;

namespace UniRx
{
    /// <summary>A value carrying no information (UniRx's own, not System.Reactive.Unit).</summary>
    [Serializable]
    public struct Unit : IEquatable<Unit>
    {
        public static Unit Default { get { return default(Unit); } }
        public bool Equals(Unit other) { return true; }
    }

    /// <summary>A pair of values (UniRx's struct tuple).</summary>
    [Serializable]
    public struct Tuple<T1, T2>
    {
        public T1 Item1;
        public T2 Item2;

        public Tuple(T1 item1, T2 item2)
        {
            Item1 = item1;
            Item2 = item2;
        }
    }
}
