using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanlaro.Imagepicker.Listener {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.lanlaro.imagepicker.listener']/interface[@name='OnImageLoaderListener']"
	[Register ("com/lanlaro/imagepicker/listener/OnImageLoaderListener", "", "Com.Lanlaro.Imagepicker.Listener.IOnImageLoaderListenerInvoker")]
	public interface IOnImageLoaderListener : IJavaObject, IDisposable, IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.listener']/interface[@name='OnImageLoaderListener']/method[@name='onFailed' and count(parameter)=1 and parameter[1][@type='java.lang.Throwable']]"
		[Register ("onFailed", "(Ljava/lang/Throwable;)V", "GetOnFailed_Ljava_lang_Throwable_Handler:Com.Lanlaro.Imagepicker.Listener.IOnImageLoaderListenerInvoker, Naxam.ImagePicker.Droid")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CQ1001:ImplementIDisposableCorrectly", Justification = "This is a callback to roll-up into a dispatch method.")]
		void OnFailed (global::Java.Lang.Throwable p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.listener']/interface[@name='OnImageLoaderListener']/method[@name='onImageLoaded' and count(parameter)=2 and parameter[1][@type='java.util.List&lt;com.lanlaro.imagepicker.model.Image&gt;'] and parameter[2][@type='java.util.List&lt;com.lanlaro.imagepicker.model.Folder&gt;']]"
		[Register ("onImageLoaded", "(Ljava/util/List;Ljava/util/List;)V", "GetOnImageLoaded_Ljava_util_List_Ljava_util_List_Handler:Com.Lanlaro.Imagepicker.Listener.IOnImageLoaderListenerInvoker, Naxam.ImagePicker.Droid")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CQ1001:ImplementIDisposableCorrectly", Justification = "This is a callback to roll-up into a dispatch method.")]
		void OnImageLoaded (global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Image> p0, global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Folder> p1);

	}
}
