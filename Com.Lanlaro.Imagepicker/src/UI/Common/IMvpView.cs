using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanlaro.Imagepicker.UI.Common
{
    /// <summary>
    /// The Java marker interface of a view a presenter drives; it declares no methods.
    /// </summary>
    [Register("com/lanlaro/imagepicker/ui/common/MvpView", "", "Com.Lanlaro.Imagepicker.UI.Common.IMvpViewInvoker")]
    public interface IMvpView : IJavaObject, IDisposable, IJavaPeerable
    {
    }
}
