using System;
using System.Collections.Generic;

namespace Common.Tools.Collections.List
{
    /// <summary>
    /// Growable array whose buffer and size are open, so hot loops can walk the buffer directly.
    /// Entries at or past size are not live.
    /// </summary>
    public class BetterList<T>
    {
        #region Fields

        public T[] buffer;
        public int size;

        #endregion

        #region Properties

        public T this[int index]
        {
            get
            {
                return buffer[index];
            }
        }

        #endregion

        #region API methods

        public void Add(T item)
        {
            if (buffer == null || size == buffer.Length)
            {
                AllocateMore();
            }

            buffer[size++] = item;
        }

        /// <summary>
        /// Removes the first equal item and keeps the order of the rest.
        /// </summary>
        public bool Remove(T item)
        {
            int index = IndexOf(item);
            if (index < 0)
            {
                return false;
            }

            RemoveAt(index);
            return true;
        }

        /// <summary>
        /// Returns the removed item, or the default value when the index is out of range.
        /// </summary>
        public T RemoveAt(int index)
        {
            if (buffer == null || index < 0 || index >= size)
            {
                return default(T);
            }

            T item = buffer[index];
            size--;
            Array.Copy(buffer, index + 1, buffer, index, size - index);
            buffer[size] = default(T);
            return item;
        }

        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        /// <summary>
        /// Removes and returns the last item, or the default value when the list is empty.
        /// </summary>
        public T Pop()
        {
            if (size == 0)
            {
                return default(T);
            }

            T item = buffer[--size];
            buffer[size] = default(T);
            return item;
        }

        /// <summary>
        /// Empties the list and keeps the buffer for reuse.
        /// </summary>
        public void Clear()
        {
            if (buffer != null)
            {
                Array.Clear(buffer, 0, size);
            }

            size = 0;
        }

        /// <summary>
        /// Empties the list and drops the buffer; the list stays usable.
        /// </summary>
        public void Release()
        {
            buffer = null;
            size = 0;
        }

        #endregion

        #region Methods

        private int IndexOf(T item)
        {
            if (buffer == null)
            {
                return -1;
            }

            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < size; i++)
            {
                if (comparer.Equals(buffer[i], item))
                {
                    return i;
                }
            }

            return -1;
        }

        private void AllocateMore()
        {
            T[] newBuffer = new T[buffer == null ? 32 : buffer.Length * 2];
            if (buffer != null && size > 0)
            {
                Array.Copy(buffer, newBuffer, size);
            }

            buffer = newBuffer;
        }

        #endregion
    }
}
