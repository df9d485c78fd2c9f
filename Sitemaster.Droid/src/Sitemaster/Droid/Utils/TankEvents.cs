/*
 * Tank callbacks for taps and checkbox changes with their BELRANIXTankLLVBO, and for double taps
 * carrying coordinates and an image flag.
 */
using Android.Views;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid.Utils
{
    public interface TankEvents
    {
        void OnTankTapped(BELRANIXTankLLVBO obj, View holder);
        void OnTankDoubleTapped(int[] fromCoord, bool isNormalImage, GestureDetector.DoubleTapEventArgs e);


        void OnCheckBoxTap(BELRANIXTankLLVBO obj, bool isChecked);
    }
}
