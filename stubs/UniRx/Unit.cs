// Stand-in for UniRx's Unit and UniRx.Tuple<T1,T2> (the parts the game calls).
// Does not provide the other tuple arities or UniRx's tuple comparers.
using System;
using System.Collections.Generic;

namespace UniRx
{
    /// <summary>A value carrying no information (UniRx's own, not System.Reactive.Unit).</summary>
    [Serializable]
    public struct Unit : IEquatable<Unit>
    {
        public static Unit Default { get { return default(Unit); } }
        public bool Equals(Unit other) { return true; }
        public override bool Equals(object obj) { return obj is Unit; }
        public override int GetHashCode() { return 0; }
        public override string ToString() { return "()"; }
    }

    /// <summary>A pair of values (UniRx's struct tuple).</summary>
    [Serializable]
    public struct Tuple<T1, T2> : IEquatable<Tuple<T1, T2>>
    {
        public T1 Item1;
        public T2 Item2;

        public Tuple(T1 item1, T2 item2)
        {
            Item1 = item1;
            Item2 = item2;
        }

        public bool Equals(Tuple<T1, T2> other)
        {
            return EqualityComparer<T1>.Default.Equals(Item1, other.Item1) && EqualityComparer<T2>.Default.Equals(Item2, other.Item2);
        }

        public override bool Equals(object obj) { return obj is Tuple<T1, T2> t && Equals(t); }
        public override int GetHashCode() { return HashCode.Combine(Item1, Item2); }
        public override string ToString() { return "(" + Item1 + ", " + Item2 + ")"; }
    }
}
