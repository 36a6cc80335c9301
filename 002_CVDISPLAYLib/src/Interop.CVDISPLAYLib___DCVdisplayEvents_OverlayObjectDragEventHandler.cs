/*
 * Delegate for OverlayObjectDrag, receiving the overlay object's ID; hidden from COM.
 */
using System.Runtime.InteropServices;

namespace CVDISPLAYLib
{
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_OverlayObjectDragEventHandler(int ID);
}
