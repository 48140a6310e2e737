/*
 * Holds a report's elements as one ordered list of IDocumentElement and offers list-style access
 * to it. Elements stay in the order they were added or inserted, and the class is serializable
 * along with that list.
 */
using System;
using System.Collections;

namespace CustomReport
{
    [Serializable]
    public class ReportDocument
    {
        /// <summary>
        /// Untyped ArrayList, but every way in takes an IDocumentElement, so the cast in the
        /// indexer cannot fail.
        /// </summary>
        ArrayList _elements = new ArrayList();

        public int Count
        {
            get
            {
                return _elements.Count;
            }
        }

        public IDocumentElement this[int index]
        {
            get
            {
                // An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the
                // ArrayList.
                return (IDocumentElement)_elements[index];
            }
            set
            {
                _elements[index] = value;
            }
        }

        public void Add(IDocumentElement item)
        {
            _elements.Add(item);
        }

        public void Clear()
        {
            _elements.Clear();
        }

        /// <summary>
        /// Matches with Equals, which the element classes do not override, so only the same
        /// instance is found.
        /// </summary>
        public bool Contains(IDocumentElement item)
        {
            return _elements.Contains(item);
        }

        public void RemoveAt(int index)
        {
            _elements.RemoveAt(index);
        }

        /// <summary>
        /// Insert the item at specified index.
        /// </summary>
        /// <param name="Index">Position at which to insert the value.</param>
        /// <param name="item">The value to insert.</param>
        public void Insert(int Index, IDocumentElement item)
        {
            _elements.Insert(Index, item);
        }
    }
}
