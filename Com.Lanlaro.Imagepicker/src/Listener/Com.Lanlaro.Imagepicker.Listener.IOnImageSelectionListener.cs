using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanlaro.Imagepicker.Listener {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.lanlaro.imagepicker.listener']/interface[@name='OnImageSelectionListener']"
	[Register ("com/lanlaro/imagepicker/listener/OnImageSelectionListener", "", "Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListenerInvoker")]
	public interface IOnImageSelectionListener : IJavaObject, IDisposable, IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.listener']/interface[@name='OnImageSelectionListener']/method[@name='onSelectionUpdate' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.lanlaro.imagepicker.model.Image&gt;']]"
		[Register ("onSelectionUpdate", "(Ljava/util/List;)V", "GetOnSelectionUpdate_Ljava_util_List_Handler:Com.Lanlaro.Imagepicker.Listener.IOnImageSelectionListenerInvoker, Naxam.ImagePicker.Droid")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CQ1001:ImplementIDisposableCorrectly", Justification = "This is a callback to roll-up into a dispatch method.")]
		void OnSelectionUpdate (global::System.Collections.Generic.IList<global::Com.Lanlaro.Imagepicker.Model.Image> p0);

	}
}
