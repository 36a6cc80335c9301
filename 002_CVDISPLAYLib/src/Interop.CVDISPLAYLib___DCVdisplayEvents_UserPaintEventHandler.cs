/*
 * Delegate for UserPaint; Vertices and hDC arrive as 64-bit integers.
 */
using System.Runtime.InteropServices;

namespace CVDISPLAYLib
{
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_UserPaintEventHandler(int ID, int NumVertices, long Vertices, bool Dragging, long hDC);
}
