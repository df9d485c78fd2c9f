using System;
using System.Collections.Generic;
using System.Linq;

namespace SwipeMenuDemo.SwipeToMore
{
    /// <summary>
    /// Wraps a LinkedList and raises ValueAdded with the value right after every AddLast.
    /// </summary>
    class MyLinkedList<T>
    {
        private LinkedList<T> linkedList = new LinkedList<T>();

        public event ValueAddedCallback ValueAdded;

        // delegate declaration  
        public delegate void ValueAddedCallback(T value);
        // To add the value into linked list
        public void AddLast(T value)
        {
            this.linkedList.AddLast(value);

            // invoke the subscribed methods by passing valuse to them  
            ValueAdded?.Invoke(value);
        }
        // to check wheather the given id is exist in our linked list or not
        public Boolean isContains(T value)
        {
            return this.linkedList.Contains(value);
        }
        //Get the Linked list size
        internal int GetSize()
        {
            return linkedList.Count;
        }
        //To get the first item from linked list
        internal int GetFirst()
        {
            // Callers must check GetSize first. On an empty list First is null and this throws.
            return Convert.ToInt32(linkedList.First.Value);
        }
        //To remove the first item from the linked list
        internal void RemoveFirstItem()
        {
            // RemoveFirst throws on an empty list, so it is only called after a size check.
            linkedList.RemoveFirst();
        }
    }

}
