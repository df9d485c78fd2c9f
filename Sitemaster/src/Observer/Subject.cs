/*
 * Holds subscribed IRObserver instances in a list and, on Notify, calls Update on each in
 * subscription order. The same observer can be added twice, and Unsubscribe removes only its first
 * entry.
 */
using System.Collections.Generic;
using Sitemaster.Models;

namespace Sitemaster.Observer
{
    public class Subject : ISubject
    {
        List<IRObserver> observers = new List<IRObserver>();
        public void Subscribe(IRObserver observer)
        {
            observers.Add(observer);
        }

        public void Unsubscribe(IRObserver observer)
        {
            observers.Remove(observer);
        }

        public void Notify()
        {
            foreach (var observer in observers)
            {
                observer.Update();
            }
        }
    }
}
