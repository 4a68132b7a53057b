// Resource ids of Resources/ in the form aapt gives them (0x7f TT EEEE: package, type, entry); kept by hand, the build does not run aapt.
namespace BMI_CAPP.Droid
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int arrow_down = 0x7f020000;
            public const int bmi_chart_m_0 = 0x7f020001;
            public const int bmi_chart_m_1 = 0x7f020002;
            public const int bmi_chart_m_2 = 0x7f020003;
            public const int bmi_chart_m_3 = 0x7f020004;
            public const int bmi_chart_m_4 = 0x7f020005;
            public const int bmi_chart_m__1 = 0x7f020006;
            public const int bmi_chart_m__2 = 0x7f020007;
            public const int bmi_chart_m__3 = 0x7f020008;
            public const int bmi_chart_w_0 = 0x7f020009;
            public const int bmi_chart_w_1 = 0x7f02000a;
            public const int bmi_chart_w_2 = 0x7f02000b;
            public const int bmi_chart_w_3 = 0x7f02000c;
            public const int bmi_chart_w_4 = 0x7f02000d;
            public const int bmi_chart_w__1 = 0x7f02000e;
            public const int bmi_chart_w__2 = 0x7f02000f;
            public const int bmi_chart_w__3 = 0x7f020010;
            public const int bmi_launcher_icon = 0x7f020011;
            public const int default_user_d = 0x7f020012;
            public const int default_user_m = 0x7f020013;
            public const int default_user_w = 0x7f020014;
            public const int ic_unit = 0x7f020015;
            public const int noads = 0x7f020016;
            public const int notification_icon = 0x7f020017;
        }

        public partial class Mipmap
        {
            public const int bmi_launcher = 0x7f030000;
        }

        public partial class Layout
        {
            public const int Tabbar = 0x7f040000;
            public const int Toolbar = 0x7f040001;
        }

        public partial class Style
        {
            public const int MainTheme = 0x7f050000;
        }
    }
}
