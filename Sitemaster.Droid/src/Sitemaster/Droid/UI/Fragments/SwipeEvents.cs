/*
 * Callback reporting a pictogram press and whether it was long.
 */
namespace Sitemaster.Droid.UI.Fragments
{
    public interface SwipeEvents
    {
        void OnPictoGramPress(bool isLongPressed);
    }
}
