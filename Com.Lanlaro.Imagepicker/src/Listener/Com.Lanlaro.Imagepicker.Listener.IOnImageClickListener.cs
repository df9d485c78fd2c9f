using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanlaro.Imagepicker.Listener {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.lanlaro.imagepicker.listener']/interface[@name='OnImageClickListener']"
	[Register ("com/lanlaro/imagepicker/listener/OnImageClickListener", "", "Com.Lanlaro.Imagepicker.Listener.IOnImageClickListenerInvoker")]
	public interface IOnImageClickListener : IJavaObject, IDisposable, IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.listener']/interface[@name='OnImageClickListener']/method[@name='onImageClick' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='int'] and parameter[3][@type='boolean']]"
		[Register ("onImageClick", "(Landroid/view/View;IZ)Z", "GetOnImageClick_Landroid_view_View_IZHandler:Com.Lanlaro.Imagepicker.Listener.IOnImageClickListenerInvoker, Naxam.ImagePicker.Droid")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CQ1001:ImplementIDisposableCorrectly", Justification = "This is a callback to roll-up into a dispatch method.")]
		bool OnImageClick (global::Android.Views.View p0, int p1, bool p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.listener']/interface[@name='OnImageClickListener']/method[@name='onSelectionExceed' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='int']]"
		[Register ("onSelectionExceed", "(Landroid/view/View;I)V", "GetOnSelectionExceed_Landroid_view_View_IHandler:Com.Lanlaro.Imagepicker.Listener.IOnImageClickListenerInvoker, Naxam.ImagePicker.Droid")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CQ1001:ImplementIDisposableCorrectly", Justification = "This is a callback to roll-up into a dispatch method.")]
		void OnSelectionExceed (global::Android.Views.View p0, int p1);

	}
}
