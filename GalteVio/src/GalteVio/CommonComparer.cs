using System;
using System.Collections.Generic;

namespace GalteVio
{
    public class CommonComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> _equalityComparer;

        public CommonComparer(Func<T, T, bool> equalityComparer)
        {
            _equalityComparer = equalityComparer;
        }

        public bool Equals(T first, T second)
        {
            return _equalityComparer(first, second);
        }

        public int GetHashCode(T value)
        {
            // Only the lambda knows which values are equal, so all values share one hash and
            // Distinct or a dictionary always asks Equals.
            return 0;
        }
    }
}
