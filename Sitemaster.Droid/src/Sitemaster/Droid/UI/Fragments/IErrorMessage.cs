/*
 * Contract exposing two settable views, CurrentView and ViewForScroll, for implementers.
 */
namespace Sitemaster.Droid.UI.Fragments
{
    public interface IErrorMessage
    {
        Android.Views.View CurrentView { get; set; }
        Android.Views.View ViewForScroll { get; set; }

    }
}
