/*
 * Delegate for LabelClicked, receiving the ID of the label; hidden from COM.
 */
using System.Runtime.InteropServices;

namespace CVDISPLAYLib
{
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_LabelClickedEventHandler(int ID);
}
