/*
 * Delegate matching the argument-less AreaDrag event; ComVisible(false) hides it from COM.
 */
using System.Runtime.InteropServices;

namespace CVDISPLAYLib
{
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_AreaDragEventHandler();
}
