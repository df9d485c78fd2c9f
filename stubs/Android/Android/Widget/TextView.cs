// Stand-in for android.widget.TextView: holds its text, hint and text style, and raises the text-change events
// (BeforeTextChanged, TextChanged, AfterTextChanged and the text watchers) whenever the text changes.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Java.Lang;

namespace Android.Widget
{
    public class TextView : View
    {
        readonly List<ITextWatcher> watchers = new List<ITextWatcher>();
        string text = "";
        TextPaint paint;

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string Text
        {
            get { return text; }
            set { SetText(value, BufferType.Normal); }
        }

        public string Hint { get; set; }

        public ColorStateList TextColors { get; private set; }

        public float TextSize
        {
            get { return Paint.TextSize; }
            // The value goes to the paint as given, in pixels. Android's one-argument setter takes
            // it in sp and scales it, so 14 set here is not 14 sp.
            set { Paint.TextSize = value; }
        }

        public Typeface Typeface
        {
            get { return Paint.Typeface; }
            set { Paint.Typeface = value; }
        }

        public GravityFlags Gravity { get; set; }

        public InputTypes InputType { get; set; }

        public TextPaint Paint
        {
            get { return paint ?? (paint = new TextPaint()); }
        }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public event EventHandler<EditorActionEventArgs> EditorAction;

        public int Length()
        {
            return text.Length;
        }

        public void SetText(int resid)
        {
            SetText(Context.Resources.GetString(resid), BufferType.Normal);
        }

        public virtual void SetText(string text, BufferType type)
        {
            string old = this.text;
            string now = text ?? "";
            var before = new Java.Lang.String(old);
            BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(before, 0, old.Length, now.Length));
            foreach (var w in watchers.ToArray())
            {
                w.BeforeTextChanged(before, 0, old.Length, now.Length);
            }
            this.text = now;
            OnTextSet();
            var after = new Java.Lang.String(now);
            TextChanged?.Invoke(this, new TextChangedEventArgs(after, 0, old.Length, now.Length));
            foreach (var w in watchers.ToArray())
            {
                w.OnTextChanged(after, 0, old.Length, now.Length);
            }
            var editable = new SpannableStringBuilder(now);
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
            foreach (var w in watchers.ToArray())
            {
                w.AfterTextChanged(editable);
            }
        }

        /// <summary>Called after the text has changed, before the change events.</summary>
        internal virtual void OnTextSet()
        {
        }

        public void SetHint(int resid)
        {
            Hint = Context.Resources.GetString(resid);
        }

        public void AddTextChangedListener(ITextWatcher watcher)
        {
            watchers.Add(watcher);
        }

        public void SetTextColor(Color color)
        {
            TextColors = new ColorStateList(color.ToArgb());
        }

        public void SetTextColor(ColorStateList colors)
        {
            TextColors = colors;
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            TextSize = Android.Util.TypedValue.ApplyDimension(unit, size, StandIn.Screen.Metrics);
        }

        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
            Typeface = Typeface.Create(tf, style);
        }

        public void SetRawInputType(InputTypes type)
        {
            InputType = type;
        }

        /// <summary>
        /// The body is empty, so no drawable is set. Android loads and shows these resources beside
        /// the text.
        /// </summary>
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom)
        {
        }

        /// <summary>The editor action (the keyboard's Done key); true if a handler took it.</summary>
        public bool OnEditorAction(ImeAction actionCode)
        {
            // With no handler attached, this returns false and does nothing more. Android's
            // TextView would then run the default action for the code, such as moving focus to the
            // next field.
            if (EditorAction == null)
            {
                return false;
            }
            var args = new EditorActionEventArgs(true, actionCode, null);
            EditorAction(this, args);
            return args.Handled;
        }

        internal override int ContentSize(bool width)
        {
            if (width)
            {
                return (int)Paint.MeasureText(text.Length > 0 ? text : Hint ?? "");
            }
            // Height is estimated as 1.2 times TextSize per line, not from font metrics as on
            // Android. Two lines at size 20 give 48.
            return (int)(TextSize * 1.2f * System.Math.Max(1, text.Split('\n').Length));
        }

        public enum BufferType
        {
            Normal = 0,
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            public bool Handled { get; set; }

            public ImeAction ActionId { get; }

            public KeyEvent Event { get; }
        }
    }
}
