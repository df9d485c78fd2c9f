// Stand-in for android.widget.Button, CompoundButton, CheckBox, RadioButton and Switch: clickable text views;
// the compound ones hold a checked state, toggle on click and raise CheckedChange.
using System;
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
            Clickable = true;
            Focusable = true;
        }

        /// <summary>
        /// attrs is ignored here, so no XML attribute takes effect. On Android the attribute set
        /// configures the button.
        /// </summary>
        public Button(Context context, IAttributeSet attrs) : this(context)
        {
        }
    }

    public abstract class CompoundButton : Button
    {
        bool isChecked;

        /// <summary>
        /// attrs is not passed on; the base Button gets only the context.
        /// </summary>
        protected CompoundButton(Context context, IAttributeSet attrs) : base(context)
        {
        }

        public virtual bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked != value)
                {
                    isChecked = value;
                    CheckedChange?.Invoke(this, new CheckedChangeEventArgs(this, value));
                }
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual void Toggle()
        {
            Checked = !Checked;
        }

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(CompoundButton buttonView, bool isChecked)
            {
                ButtonView = buttonView;
                IsChecked = isChecked;
            }

            public CompoundButton ButtonView { get; }

            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>A radio button is only checked by a click, never unchecked.</summary>
        public override void Toggle()
        {
            if (!Checked)
            {
                base.Toggle();
            }
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
