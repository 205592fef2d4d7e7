// Stand-in for the Syncfusion library's TextBoxExt: a plain TextBox with the style members that
// Form1's designer code sets, kept as plain properties.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class TextBoxExt : TextBox, ISupportInitialize
    {
        public enum theme { Office2016Colorful }

        public class ThemeStyleInfo
        {
            public Font Font { get; set; }
        }

        public Size BeforeTouchSize { get; set; }
        public Border3DStyle Border3DStyle { get; set; }
        public Color BorderColor { get; set; }
        public bool CanOverrideStyle { get; set; }
        public bool EnableTouchMode { get; set; }
        public theme Style { get; set; }
        public string ThemeName { get; set; }
        public ThemeStyleInfo ThemeStyle { get; } = new ThemeStyleInfo();
        public bool UseBorderColorOnFocus { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
