/*
 * Declares a C# binding for a Java callback interface that receives a list of images; the Register
 * attributes map it to its Java name and signature.
 */
using Android.App;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Com.Lanlaro.Imagepicker.UI.Camera
{
	[global::Android.Runtime.Register("com/lanlaro/imagepicker/ui/camera/OnImageReadyListener", "", "Com.Lanlaro.Imagepicker.UI.Camera.IOnImageReadyListenerInvoker")]
	public interface IOnImageReadyListener : global::Android.Runtime.IJavaObject
	{
		/// <summary>
		/// The JNI signature "(Ljava/util/List;)V" means the Java method takes one List and returns
		/// nothing.
		/// </summary>
		[Register("onImageReady", "(Ljava/util/List;)V", "GetOnImageReady_Ljava_util_List_Handler:Com.Lanlaro.Imagepicker.UI.Camera.IOnImageReadyListenerInvoker, Naxam.ImagePicker.Droid")]
		void OnImageReady(global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Image> p0);
	}
}
