// Stand-in for androidx.activity.result: launchers, callbacks, the visual media picker contracts and requests.
// Launching a picker opens the device's gallery; its answer (the photos the user picks) goes to the callback.
using System;
using AndroidX.Activity.Result.Contract;

namespace AndroidX.Activity.Result
{
    public interface IActivityResultCallback : IDisposable
    {
        void OnActivityResult(Java.Lang.Object result);
    }

    public class ActivityResultLauncher : Java.Lang.Object
    {
        readonly Android.App.Activity activity;
        readonly ActivityResultContract contract;
        readonly IActivityResultCallback callback;

        internal ActivityResultLauncher(Android.App.Activity activity, ActivityResultContract contract, IActivityResultCallback callback)
        {
            this.activity = activity;
            this.contract = contract;
            this.callback = callback;
        }

        /// <summary>
        /// The input request and the contract's item limit are ignored here, while AndroidX limits
        /// the picker to the requested media type and caps the selection.
        /// </summary>
        public void Launch(Java.Lang.Object input)
        {
            bool many = contract is ActivityResultContracts.PickMultipleVisualMedia;
            StandIn.UiLoop.Main.Post(() => StandIn.Device.Pick(activity, result =>
            {
                if (!many && result != null && !(result is Android.Net.Uri))
                {
                    foreach (var first in (System.Collections.IEnumerable)result)
                    {
                        result = (Java.Lang.Object)first;
                        break;
                    }
                }
                callback.OnActivityResult(result);
            }));
        }
    }

    public sealed class PickVisualMediaRequest : Java.Lang.Object
    {
        PickVisualMediaRequest()
        {
        }

        /// <summary>
        /// This is null unless the builder sets it, while AndroidX's builder defaults to images and
        /// video.
        /// </summary>
        public ActivityResultContracts.PickVisualMedia.IVisualMediaType MediaType { get; private set; }

        public sealed class Builder : Java.Lang.Object
        {
            readonly PickVisualMediaRequest request = new PickVisualMediaRequest();

            public Builder SetMediaType(ActivityResultContracts.PickVisualMedia.IVisualMediaType mediaType)
            {
                request.MediaType = mediaType;
                return this;
            }

            public PickVisualMediaRequest Build()
            {
                return request;
            }
        }
    }
}

namespace AndroidX.Activity.Result.Contract
{
    public abstract class ActivityResultContract : Java.Lang.Object
    {
    }

    public sealed class ActivityResultContracts : Java.Lang.Object
    {
        public class PickVisualMedia : ActivityResultContract
        {
            public interface IVisualMediaType : IDisposable
            {
            }

            public sealed class ImageOnly : Java.Lang.Object, IVisualMediaType
            {
                ImageOnly()
                {
                }

                public static ImageOnly Instance { get; } = new ImageOnly();
            }
        }

        public class PickMultipleVisualMedia : ActivityResultContract
        {
            /// <summary>
            /// Any value is accepted here, while AndroidX requires maxItems above 1.
            /// </summary>
            public PickMultipleVisualMedia(int maxItems)
            {
                MaxItems = maxItems;
            }

            internal int MaxItems { get; }
        }
    }
}
