using Android.App;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Com.Lanlaro.Imagepicker.UI.Camera
{
	/// <summary>
	/// Binds the Java listener by its JNI name; the invoker named here wraps Java-side
	/// implementations so calls from Java reach C# implementers of this interface.
	/// </summary>
	[global::Android.Runtime.Register("com/lanlaro/imagepicker/ui/camera/OnImageReadyListener", "", "Com.Lanlaro.Imagepicker.UI.Camera.IOnImageReadyListenerInvoker")]
	public interface IOnImageReadyListener : global::Android.Runtime.IJavaObject
	{
		/// <summary>
		/// The JNI signature "(Ljava/util/List;)V" must match the Java method exactly, or the
		/// native callback will not resolve at runtime.
		/// </summary>
		[Register("onImageReady", "(Ljava/util/List;)V", "GetOnImageReady_Ljava_util_List_Handler:Com.Lanlaro.Imagepicker.UI.Camera.IOnImageReadyListenerInvoker, Naxam.ImagePicker.Droid")]
		void OnImageReady(global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Image> p0);
	}
}

namespace Com.Lanlaro.Imagepicker.UI.Imagepicker
{
	/// <summary>
	/// Registered contract the Java picker drives; renaming the Java path or invoker type breaks
	/// the binding.
	/// </summary>
	[global::Android.Runtime.Register("com/lanlaro/imagepicker/ui/imagepicker/ImagePickerView", "", "Com.Lanlaro.Imagepicker.UI.Imagepicker.IImagePickerViewInvoker")]
	public interface IImagePickerView : Com.Lanlaro.Imagepicker.UI.Common.IMvpView, global::Android.Runtime.IJavaObject
	{
		[Register("finishPickImages", "(Ljava/util/List;)V", "GetFinishPickImages_Ljava_util_List_Handler:Com.Lanlaro.Imagepicker.UI.Imagepicker.IImagePickerViewInvoker, Naxam.ImagePicker.Droid")]
		void FinishPickImages(global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Image> p0);

		[Register("showCapturedImage", "()V", "GetShowCapturedImageHandler:Com.Lanlaro.Imagepicker.UI.Imagepicker.IImagePickerViewInvoker, Naxam.ImagePicker.Droid")]
		void ShowCapturedImage();

		[Register("showEmpty", "()V", "GetShowEmptyHandler:Com.Lanlaro.Imagepicker.UI.Imagepicker.IImagePickerViewInvoker, Naxam.ImagePicker.Droid")]
		void ShowEmpty();

		[Register("showError", "(Ljava/lang/Throwable;)V", "GetShowError_Ljava_lang_Throwable_Handler:Com.Lanlaro.Imagepicker.UI.Imagepicker.IImagePickerViewInvoker, Naxam.ImagePicker.Droid")]
		void ShowError(global::Java.Lang.Throwable p0);

		/// <summary>
		/// Two lists arrive together: the fetched pictures first, then their albums, matching the
		/// JNI signature order.
		/// </summary>
		[Register("showFetchCompleted", "(Ljava/util/List;Ljava/util/List;)V", "GetShowFetchCompleted_Ljava_util_List_Ljava_util_List_Handler:Com.Lanlaro.Imagepicker.UI.Imagepicker.IImagePickerViewInvoker, Naxam.ImagePicker.Droid")]
		void ShowFetchCompleted(global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Image> p0, global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Folder> p1);

		/// <summary>
		/// The Z in the signature is the Java boolean, mapped to a C# bool.
		/// </summary>
		[Register("showLoading", "(Z)V", "GetShowLoading_ZHandler:Com.Lanlaro.Imagepicker.UI.Imagepicker.IImagePickerViewInvoker, Naxam.ImagePicker.Droid")]
		void ShowLoading(bool p0);
	}
}
