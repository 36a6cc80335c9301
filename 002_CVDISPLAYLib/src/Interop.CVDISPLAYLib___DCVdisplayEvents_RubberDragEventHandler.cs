/*
 * Delegate for RubberDrag: two int end points plus double distance and angle.
 */
using System.Runtime.InteropServices;

namespace CVDISPLAYLib
{
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_RubberDragEventHandler(int x0, int y0, int x1, int y1, double distance, double angle);
}
