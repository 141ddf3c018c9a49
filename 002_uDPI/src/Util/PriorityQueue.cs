/*
 * A binary min-heap kept inside an ObservableCollection. The item at index i has children at 2i+1
 * and 2i+2, and no child compares smaller than its parent. Enqueue appends the new item and sifts
 * it up. GetNextRequest removes the root and sifts the moved last item down. Each swap goes
 * through the collection's indexer, so observers of QueueItems see the intermediate states as
 * replace notifications.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace uDPI.Util
{
    public class PriorityQueue<T> where T : IComparable<T>
    {
        private ObservableCollection<T> _HandleCollection;
        public ObservableCollection<T> QueueItems { get { return _HandleCollection; } }

        public PriorityQueue()
        {
            this._HandleCollection = new ObservableCollection<T>();
        }

        public void Enqueue(T item)
        {
            // Null items are dropped without any notice.
            if (_HandleCollection == null || item == null)
                return;

            _HandleCollection.Add(item);
            int iCurrent = _HandleCollection.Count - 1;
            // Sift-up example: adding 1 to [3,5,8] gives [3,5,8,1]. The 1 then beats parent 5 at
            // index 1 and parent 3 at index 0, ending as [1,3,8,5].
            while (iCurrent > 0)
            {
                int ip = (iCurrent - 1) / 2;
                if (_HandleCollection[iCurrent].CompareTo(_HandleCollection[ip]) < 0)
                {
                    T changer = _HandleCollection[iCurrent];
                    _HandleCollection[iCurrent] = _HandleCollection[ip];
                    _HandleCollection[ip] = changer;
                }
                else
                {
                    return;
                }
                iCurrent = ip;
            }

        }

        /// <summary>
        /// Takes the top of the heap (the smallest item by CompareTo) and restores the heap;
        /// gives the default (null) when the queue is empty.
        /// </summary>
        public T GetNextRequest()
        {
            if (_HandleCollection == null || _HandleCollection.Count == 0)
                return default(T);

            T top = _HandleCollection[0];
            int iLast = _HandleCollection.Count - 1;
            _HandleCollection[0] = _HandleCollection[iLast];
            _HandleCollection.RemoveAt(iLast);

            int iCurrent = 0;
            while (true)
            {
                int iChild = 2 * iCurrent + 1;
                // iLast now equals the item count after the removal, so it bounds the child
                // indexes. Continuing the example, taking 1 from [1,3,8,5] moves 5 to the root,
                // giving [5,3,8]. The 5 then swaps with its smaller child 3, ending as [3,5,8].
                if (iChild >= iLast)
                    break;
                if (iChild + 1 < iLast && _HandleCollection[iChild + 1].CompareTo(_HandleCollection[iChild]) < 0)
                    iChild++;
                if (_HandleCollection[iChild].CompareTo(_HandleCollection[iCurrent]) >= 0)
                    break;
                T changer = _HandleCollection[iCurrent];
                _HandleCollection[iCurrent] = _HandleCollection[iChild];
                _HandleCollection[iChild] = changer;
                iCurrent = iChild;
            }
            return top;
        }

        public int Count()
        {
            return _HandleCollection.Count;
        }

        public void Clear()
        {
            _HandleCollection.Clear();
        }
    }
}
