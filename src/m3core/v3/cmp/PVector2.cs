/*
 * Mutable pair of integer coordinates i and j with value semantics: Equals, GetHashCode and the ==
 * and != operators compare both components, while + and - build new instances component by
 * component. The static properties and Clone return fresh objects, so changing one through
 * setValue never alters a value held elsewhere.
 */
using UnityEngine;

namespace m3core.v3.cmp
{
    public class PVector2
    {
        public int i;
        public int j;

        public PVector2() { }
        public PVector2(int i, int j) { this.i = i; this.j = j; }
        /// <summary>
        /// A null source leaves both fields at their default of 0, the same as the parameterless
        /// constructor.
        /// </summary>
        public PVector2(PVector2 vect) { if (vect == null) { return; } i = vect.i; j = vect.j; }

        public static PVector2 zero { get { return new PVector2(0, 0); } }
        /// <summary>
        /// Built anew on every access, giving (-1, -1).
        /// </summary>
        public static PVector2 nan { get { return new PVector2(-1, -1); } }

        public static PVector2 create(int i, int j)
        {
            return new PVector2(i, j);
        }

        public void setValue(int i, int j) { this.i = i; this.j = j; }
        public void setValue(PVector2 vector)
        {
            // Null input is ignored and keeps the current values.
            if (vector == null) { return; }
            i = vector.i; j = vector.j;
        }

        public bool equalsPosition(int i,int j)
        {
            return this.i == i && this.j == j;
        }

        public override int GetHashCode()
        {
            // An int's hash is its own value, so this is i + j; equal vectors always give equal
            // sums, as Equals requires.
            return i.GetHashCode() + j.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (obj == this) { return true; }
            if (!(obj is PVector2)) { return false; }
            PVector2 p = (PVector2)obj;
            return p.i == i && p.j == j;
        }
        public override string ToString()
        {
            return "PVector2 (" + i + ", " + j + ")";
        }
        public PVector2 Clone()
        {
            return new PVector2(i, j);
        }
        public static PVector2 operator +(PVector2 a, PVector2 b)
        {
            // A null operand yields null rather than throwing.
            if (a == null || b == null) { return null; }
            PVector2 p = new PVector2(a.i + b.i, a.j + b.j);
            return p;
        }
        public static PVector2 operator -(PVector2 a, PVector2 b)
        {
            if (a == null || b == null) { return null; }
            PVector2 p = new PVector2(a.i - b.i, a.j - b.j);
            return p;
        }
        public static bool operator >(PVector2 a, PVector2 b)
        {
            // True when either component is larger, so (1, 5) > (2, 3) and (2, 3) > (1, 5) both
            // hold.
            return a.i > b.i || a.j > b.j;
        }
        public static bool operator <(PVector2 a, PVector2 b)
        {
            return a.i < b.i || a.j < b.j;
        }
        public static bool operator >=(PVector2 a, PVector2 b)
        {
            return a.i >= b.i || a.j >= b.j;
        }
        public static bool operator <=(PVector2 a, PVector2 b)
        {
            return a.i <= b.i || a.j <= b.j;
        }
        public static bool operator ==(PVector2 a, PVector2 b)
        {
            // ReferenceEquals avoids calling this operator again; two nulls are equal, and a null
            // left side against a non-null right side is not.
            if (System.Object.ReferenceEquals(a, null))
            {
                return System.Object.ReferenceEquals(b, null);
            }

            return a.Equals(b);
        }

        public static bool operator !=(PVector2 a, PVector2 b)
        {
            return !(a == b);
        }

    }
}
