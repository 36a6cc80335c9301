/*
 * Delegate for UserObjectDrag, receiving the user object's ID; hidden from COM.
 */
using System.Runtime.InteropServices;

namespace CVDISPLAYLib
{
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_UserObjectDragEventHandler(int ID);
}
