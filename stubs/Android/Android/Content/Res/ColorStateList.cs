// Stand-in for android.content.res.ColorStateList (one colour for every state).
namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int color)
        {
            DefaultColor = color;
        }

        public int DefaultColor { get; }
    }
}
