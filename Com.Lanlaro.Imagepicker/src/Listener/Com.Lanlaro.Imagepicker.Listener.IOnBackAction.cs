using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Lanlaro.Imagepicker.Listener {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.lanlaro.imagepicker.listener']/interface[@name='OnBackAction']"
	[Register ("com/lanlaro/imagepicker/listener/OnBackAction", "", "Com.Lanlaro.Imagepicker.Listener.IOnBackActionInvoker")]
	public interface IOnBackAction : IJavaObject, IDisposable, IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.listener']/interface[@name='OnBackAction']/method[@name='onBackToFolder' and count(parameter)=0]"
		[Register ("onBackToFolder", "()V", "GetOnBackToFolderHandler:Com.Lanlaro.Imagepicker.Listener.IOnBackActionInvoker, Naxam.ImagePicker.Droid")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CQ1001:ImplementIDisposableCorrectly", Justification = "This is a callback to roll-up into a dispatch method.")]
		void OnBackToFolder ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lanlaro.imagepicker.listener']/interface[@name='OnBackAction']/method[@name='onFinishImagePicker' and count(parameter)=0]"
		[Register ("onFinishImagePicker", "()V", "GetOnFinishImagePickerHandler:Com.Lanlaro.Imagepicker.Listener.IOnBackActionInvoker, Naxam.ImagePicker.Droid")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CQ1001:ImplementIDisposableCorrectly", Justification = "This is a callback to roll-up into a dispatch method.")]
		void OnFinishImagePicker ();

	}
}
