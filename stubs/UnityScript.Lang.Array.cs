// Replacement for UnityScript.Lang.Array, the growable list of UnityScript, which no registry serves: the
// members the converted scripts call, over a List<object>.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array : IEnumerable
    {
        private readonly List<object> items = new List<object>();

        public Array()
        {
        }

        public Array(IEnumerable values)
        {
            foreach (object value in values)
                items.Add(value);
        }

        public static explicit operator Array(System.Array values)
        {
            return new Array(values);
        }

        public int length => items.Count;

        public int Count => items.Count;

        public object this[int index]
        {
            get => items[index];
            set => items[index] = value;
        }

        public int push(object value)
        {
            items.Add(value);
            return items.Count;
        }

        public void Add(object value)
        {
            items.Add(value);
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        /// <summary>Sorts in place and returns this same array.</summary>
        public Array Sort()
        {
            items.Sort(Comparer<object>.Default);
            return this;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
