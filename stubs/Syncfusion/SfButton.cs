// Stand-in for the Syncfusion library's SfButton and SfScrollFrame: a plain Button and a plain control.
using System.Windows.Forms;

namespace Syncfusion.WinForms.Controls
{
    public class SfButton : Button
    {
    }

    public class SfScrollFrame : Control
    {
    }
}
