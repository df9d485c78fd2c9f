// Stand-in for Android.Resource (android.R): the framework resource ids the app names, with the platform's values.
namespace Android
{
    public sealed partial class Resource
    {
        public sealed partial class Attribute
        {
            public const int ActionBarSize = 0x010102eb;
        }

        public sealed partial class Color
        {
            public const int Transparent = 0x0106000d;
        }

        public sealed partial class Id
        {
            public const int Content = 0x01020002;
            public const int Message = 0x0102000b;
            public const int Text1 = 0x01020014;
            public const int Title = 0x01020016;
            public const int Button1 = 0x01020019;
            public const int Button2 = 0x0102001a;
            public const int Button3 = 0x0102001b;
        }

        public sealed partial class Layout
        {
            public const int SimpleListItem1 = 0x01090003;
            public const int SimpleSpinnerItem = 0x01090008;
            public const int SimpleSpinnerDropDownItem = 0x01090009;
            public const int SimpleDropDownItem1Line = 0x0109000a;
        }
    }
}
