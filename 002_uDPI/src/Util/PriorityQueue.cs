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
            if (_HandleCollection == null || item == null)
                return;

            _HandleCollection.Add(item);
            int iCurrent = _HandleCollection.Count - 1;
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
