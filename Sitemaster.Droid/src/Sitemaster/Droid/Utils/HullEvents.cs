/*
 * Hull map callbacks for taps, double taps, checkbox changes with their HLVLLVHullMapBO, and
 * split-case popup taps identified by shared id.
 */
using Android.Views;
using Sitemaster.Models;

namespace Sitemaster.Droid.Utils
{
    public interface HullEvents
    {
        void OnHullTapped(HLVLLVHullMapBO obj, View handler);
        void OnHullDoubleTapped(View currentView, GestureDetector.DoubleTapEventArgs e);

        void OnCheckBoxTap(HLVLLVHullMapBO obj, bool isChecked);

        void OnSplitCasePopUpTapped(long sharedHullMapId);
    }
}
