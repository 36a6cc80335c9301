/*
 * Delegate for CVCError; a handler may set Continue, which is passed back.
 */
using System.Runtime.InteropServices;

namespace CVDISPLAYLib
{
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_CVCErrorEventHandler(ErrorCode ErrorCode, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);
}
