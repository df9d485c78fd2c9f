using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanlaro.Imagepicker.Listener {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.lanlaro.imagepicker.listener']/interface[@name='OnFolderClickListener']"
	[Register ("com/lanlaro/imagepicker/listener/OnFolderClickListener", "", "Com.Lanlaro.Imagepicker.Listener.IOnFolderClickListenerInvoker")]
	public interface IOnFolderClickListener : IJavaObject, IDisposable, IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.listener']/interface[@name='OnFolderClickListener']/method[@name='onFolderClick' and count(parameter)=1 and parameter[1][@type='com.lanlaro.imagepicker.model.Folder']]"
		[Register ("onFolderClick", "(Lcom/lanlaro/imagepicker/model/Folder;)V", "GetOnFolderClick_Lcom_lanlaro_imagepicker_model_Folder_Handler:Com.Lanlaro.Imagepicker.Listener.IOnFolderClickListenerInvoker, Naxam.ImagePicker.Droid")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CQ1001:ImplementIDisposableCorrectly", Justification = "This is a callback to roll-up into a dispatch method.")]
		void OnFolderClick (global::Com.Lanlaro.Imagepicker.Model.Folder p0);

	}
}
