// Stand-in for the android.content enums and dialog callbacks Mono.Android binds.
using System;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        NewTask = 0x10000000,
        MultipleTask = 0x8000000,
        ClearTop = 0x4000000,
        ClearWhenTaskReset = 0x80000,
        NewDocument = 0x80000,
        ClearTask = 0x8000,
    }

    /// <summary>
    /// Empty here; Android's interface declares Cancel and Dismiss.
    /// </summary>
    public interface IDialogInterface : IDisposable
    {
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}
