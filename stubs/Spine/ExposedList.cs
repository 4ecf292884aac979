// Stands in for Spine's Spine.ExposedList<T> (the Spine runtime is not here): a list whose backing array is open.
using System;

namespace Spine
{
    public class ExposedList<T>
    {
        public T[] Items = new T[1];
        public int Count;

        internal void EnsureCount(int count)
        {
            if (Items.Length < count)
            {
                Array.Resize(ref Items, count);
            }
            if (Count < count)
            {
                Count = count;
            }
        }
    }
}
