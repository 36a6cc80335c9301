/*
 * Delegate for KeyDown; a handler may change KeyCode, which flows back, while Shift is input only.
 */
using System.Runtime.InteropServices;

namespace CVDISPLAYLib
{
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_KeyDownEventHandler([In][Out][MarshalAs(UnmanagedType.I2)] ref short KeyCode, [In][MarshalAs(UnmanagedType.I2)] short Shift);
}
