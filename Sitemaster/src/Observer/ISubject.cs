/*
 * Contract for adding and removing IRObserver subscribers and for a parameterless Notify call.
 */
namespace Sitemaster.Observer
{
    public interface ISubject
    {
        void Subscribe(IRObserver observer);

        void Unsubscribe(IRObserver observer);

        void Notify();
    }
}
