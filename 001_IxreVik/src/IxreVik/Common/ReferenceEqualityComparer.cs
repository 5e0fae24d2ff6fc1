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
            // null hashes to 0.
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return obj.GetHashCode();
            }
        }
    }
}
