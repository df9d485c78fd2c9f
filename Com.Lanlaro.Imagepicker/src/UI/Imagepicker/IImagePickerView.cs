/*
 * Declares the Java view that the image picker presenter drives, as a managed interface. Each
 * method is tied by its Register attribute to a Java method name and JNI signature. The interface
 * attribute names the invoker type used when managed code calls a Java implementation.
 */
using Android.Runtime;

namespace Com.Lanlaro.Imagepicker.UI.Imagepicker
{
	[global::Android.Runtime.Register("com/lanlaro/imagepicker/ui/imagepicker/ImagePickerView", "", "Com.Lanlaro.Imagepicker.UI.Imagepicker.IImagePickerViewInvoker")]
	public interface IImagePickerView : Com.Lanlaro.Imagepicker.UI.Common.IMvpView, global::Android.Runtime.IJavaObject
	{
		/// <summary>
		/// The third Register argument names a handler getter and assembly through which Java calls
		/// reach a managed implementation; the type and assembly in it must stay exact.
		/// </summary>
		[Register("finishPickImages", "(Ljava/util/List;)V", "GetFinishPickImages_Ljava_util_List_Handler:Com.Lanlaro.Imagepicker.UI.Imagepicker.IImagePickerViewInvoker, Naxam.ImagePicker.Droid")]
		void FinishPickImages(global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Image> p0);

		[Register("showCapturedImage", "()V", "GetShowCapturedImageHandler:Com.Lanlaro.Imagepicker.UI.Imagepicker.IImagePickerViewInvoker, Naxam.ImagePicker.Droid")]
		void ShowCapturedImage();

		[Register("showEmpty", "()V", "GetShowEmptyHandler:Com.Lanlaro.Imagepicker.UI.Imagepicker.IImagePickerViewInvoker, Naxam.ImagePicker.Droid")]
		void ShowEmpty();

		[Register("showError", "(Ljava/lang/Throwable;)V", "GetShowError_Ljava_lang_Throwable_Handler:Com.Lanlaro.Imagepicker.UI.Imagepicker.IImagePickerViewInvoker, Naxam.ImagePicker.Droid")]
		void ShowError(global::Java.Lang.Throwable p0);

		/// <summary>
		/// Two lists in this order: images first, then folders.
		/// </summary>
		[Register("showFetchCompleted", "(Ljava/util/List;Ljava/util/List;)V", "GetShowFetchCompleted_Ljava_util_List_Ljava_util_List_Handler:Com.Lanlaro.Imagepicker.UI.Imagepicker.IImagePickerViewInvoker, Naxam.ImagePicker.Droid")]
		void ShowFetchCompleted(global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Image> p0, global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Folder> p1);

		/// <summary>
		/// (Z)V: one boolean and no result.
		/// </summary>
		[Register("showLoading", "(Z)V", "GetShowLoading_ZHandler:Com.Lanlaro.Imagepicker.UI.Imagepicker.IImagePickerViewInvoker, Naxam.ImagePicker.Droid")]
		void ShowLoading(bool p0);
	}
}
