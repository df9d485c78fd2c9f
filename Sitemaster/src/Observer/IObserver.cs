/*
 * Contract for objects that receive a parameterless Update call carrying no data.
 */
namespace Sitemaster.Observer
{
    public interface IObserver
    {
        void Update();
    }
}
