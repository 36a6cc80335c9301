/*
 * Delegate for KeyPress; a change a handler makes to KeyAscii flows back.
 */
using System.Runtime.InteropServices;

namespace CVDISPLAYLib
{
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_KeyPressEventHandler([In][Out][MarshalAs(UnmanagedType.I2)] ref short KeyAscii);
}
