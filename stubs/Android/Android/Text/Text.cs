// Stand-in for android.text: editable text, spannable strings, text watchers and input types.
using System;
using System.Collections;
using System.Collections.Generic;
using Java.Lang;

namespace Android.Text
{
    public interface IEditable : ICharSequence
    {
    }

    public interface ISpannable : ICharSequence
    {
    }

    public interface ITextWatcher : IDisposable
    {
        void AfterTextChanged(IEditable s);

        void BeforeTextChanged(ICharSequence s, int start, int count, int after);

        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }

    /// <summary>A string with spans (styles); the spans are kept, nothing is drawn.</summary>
    public class SpannableString : Java.Lang.Object, ISpannable
    {
        readonly string text;
        readonly List<Java.Lang.Object> spans = new List<Java.Lang.Object>();

        public SpannableString(string source)
        {
            // A null source gives an empty string here, while Android throws a
            // NullPointerException.
            text = source ?? "";
        }

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > text.Length || start > end)
            {
                // This one message is used for every bad range, while Android words a negative
                // start or an end before the start differently.
                throw new IndexOutOfBoundsException("setSpan (" + start + " ... " + end + ") ends beyond length " + text.Length);
            }
            // Only the span object is kept, not its range or flags, while Android records both.
            spans.Add(what);
        }

        public int Length()
        {
            return text.Length;
        }

        public IEnumerator<char> GetEnumerator()
        {
            return text.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class SpannableStringBuilder : SpannableString, IEditable
    {
        public SpannableStringBuilder(string text) : base(text)
        {
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public IEnumerable<char> Text { get; }

        public int Start { get; }

        public int BeforeCount { get; }

        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable)
        {
            Editable = editable;
        }

        public IEditable Editable { get; }
    }

    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
        ClassNumber = 2,
    }

    [Flags]
    public enum SpanTypes
    {
    }

    public class TextPaint : Android.Graphics.Paint
    {
        public TextPaint()
        {
        }

        public TextPaint(Android.Graphics.Paint p) : base(p)
        {
        }
    }
}
