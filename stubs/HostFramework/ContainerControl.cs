// Stand-in for the host shell's ContainerControl: the editor container that holds a view.
using System.Windows.Controls;

namespace JaldeMex.CustomerSoftware.Pace.Shell.Controls
{
    public class ContainerControl : ContentControl
    {
    }
}
