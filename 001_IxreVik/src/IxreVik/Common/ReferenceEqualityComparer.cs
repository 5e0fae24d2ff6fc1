using System.Collections.Generic;

namespace IxreVik.Common
{
    public class ReferenceEqualityComparer : EqualityComparer<object>
    {
        public override bool Equals(object x, object y)
        {
            // The operands are typed object, so == compares references and ignores overloaded
            // equality. null equals only null.
            return x == y;
        }

        public override int GetHashCode(object obj)
        {
            // Hashes by reference, as Equals compares, so an object's own GetHashCode is never
            // called. null hashes to 0.
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
