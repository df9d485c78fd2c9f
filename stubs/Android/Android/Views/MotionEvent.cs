// Stand-in for android.view.MotionEvent: one touch at a point.
namespace Android.Views
{
    public sealed class MotionEvent : Java.Lang.Object
    {
        readonly float x;
        readonly float y;

        MotionEvent(MotionEventActions action, float x, float y, long eventTime)
        {
            Action = action;
            this.x = x;
            this.y = y;
            EventTime = eventTime;
        }

        public MotionEventActions Action { get; }

        public long EventTime { get; }

        public float RawX
        {
            get { return x; }
        }

        public float RawY
        {
            get { return y; }
        }

        public float GetX()
        {
            return x;
        }

        public float GetY()
        {
            return y;
        }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            // downTime and metaState are dropped here; Android keeps both on the event.
            return new MotionEvent(action, x, y, eventTime);
        }
    }
}
