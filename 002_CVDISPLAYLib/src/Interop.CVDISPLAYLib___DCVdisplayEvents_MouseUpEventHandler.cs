/*
 * Delegate for MouseUp with Button and Shift as 2-byte shorts and x, y as 4-byte int pixel
 * positions; hidden from COM.
 */
using System.Runtime.InteropServices;

namespace CVDISPLAYLib
{
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_MouseUpEventHandler([MarshalAs(UnmanagedType.I2)] short Button, [MarshalAs(UnmanagedType.I2)] short Shift, [MarshalAs(UnmanagedType.I4)] [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [MarshalAs(UnmanagedType.I4)] [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);
}
