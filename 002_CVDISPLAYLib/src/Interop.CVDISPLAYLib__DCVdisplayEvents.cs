/*
 * Declares the event interface that the display control raises toward its host, as a dispinterface
 * whose methods are matched by DispId. The negative DispIds -600 to -607 are the standard OLE
 * stock events for clicks, keys and mouse buttons. The positive ones are the control's own events
 * for image updates, drags, labels, user objects, overlay objects, layout, errors and rubber-band
 * moves. Object events pass the int ID the object was added under, so a handler can find it in its
 * own records. A few arguments are passed by reference, so the handler can hand a value back to
 * the control.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CVDISPLAYLib
{
    [ComImport]
    [InterfaceType((short)2)]
    [Guid("289A0005-32DD-11D3-98F3-0060082C35E6")]
    [TypeLibType((short)4096)]
    public interface _DCVdisplayEvents
    {
        [DispId(-600)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void Click();

        [DispId(-601)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void DblClick();

        /// <summary>
        /// KeyCode is In/Out, so a handler may change it and the new value returns to the control;
        /// Shift is input only.
        /// </summary>
        [DispId(-602)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void KeyDown([In][Out][MarshalAs(UnmanagedType.I2)] ref short KeyCode, [In][MarshalAs(UnmanagedType.I2)] short Shift);

        /// <summary>
        /// KeyAscii is In/Out like KeyCode, so a handler's change to it flows back to the control.
        /// </summary>
        [DispId(-603)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void KeyPress([In][Out][MarshalAs(UnmanagedType.I2)] ref short KeyAscii);

        [DispId(-604)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void KeyUp([In][Out][MarshalAs(UnmanagedType.I2)] ref short KeyCode, [In][MarshalAs(UnmanagedType.I2)] short Shift);

        /// <summary>
        /// ComAliasName only records the OLE_XPOS_PIXELS and OLE_YPOS_PIXELS type names. x and y
        /// marshal as plain 4-byte ints, while Button and Shift are 2-byte shorts; MouseMove and
        /// MouseUp use the same layout.
        /// </summary>
        [DispId(-605)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void MouseDown([MarshalAs(UnmanagedType.I2)] short Button, [MarshalAs(UnmanagedType.I2)] short Shift, [MarshalAs(UnmanagedType.I4)] [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [MarshalAs(UnmanagedType.I4)] [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);

        [DispId(-606)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void MouseMove([MarshalAs(UnmanagedType.I2)] short Button, [MarshalAs(UnmanagedType.I2)] short Shift, [MarshalAs(UnmanagedType.I4)] [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [MarshalAs(UnmanagedType.I4)] [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);

        [DispId(-607)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void MouseUp([MarshalAs(UnmanagedType.I2)] short Button, [MarshalAs(UnmanagedType.I2)] short Shift, [MarshalAs(UnmanagedType.I4)] [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [MarshalAs(UnmanagedType.I4)] [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);

        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void ImageUpdated();

        [DispId(2)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void AreaDrag();

        [DispId(3)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void AreaDraged();

        [DispId(4)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void RectDrag();

        [DispId(5)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void RectDraged();

        [DispId(6)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void CSChanged();

        [DispId(7)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void CSClicked();

        [DispId(8)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void EndDraw();

        /// <summary>
        /// ID is the value that was passed to AddLabel for the label concerned.
        /// </summary>
        [DispId(9)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void LabelClicked(int ID);

        [DispId(10)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void LabelDrag(int ID);

        [DispId(11)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void LabelDraged(int ID);

        [DispId(12)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void UserObjectClick(int ID);

        [DispId(13)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void UserObjectDrag(int ID);

        [DispId(14)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void UserObjectDraged(int ID);

        /// <summary>
        /// Vertices and hDC arrive as 64-bit integers, not arrays or handle types, so a handler
        /// that needs a handle must convert, for example with new IntPtr(hDC).
        /// </summary>
        [DispId(15)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void UserPaint(int ID, int NumVertices, long Vertices, bool Dragging, long hDC);

        /// <summary>
        /// Continue is by reference, so the value the handler leaves in it is passed back to the
        /// control; ErrorString is marshaled as a BSTR.
        /// </summary>
        [DispId(16)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void CVCError(ErrorCode ErrorCode, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);

        [DispId(17)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OverlayObjectClick(int ID);

        [DispId(18)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OverlayObjectDrag(int ID);

        [DispId(19)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OverlayObjectDraged(int ID);

        [DispId(20)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void LayoutChanged();

        /// <summary>
        /// Both rubber-band events carry two end points as ints plus distance and angle as doubles;
        /// RubberDragged has the identical signature.
        /// </summary>
        [DispId(21)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void RubberDrag(int x0, int y0, int x1, int y1, double distance, double angle);

        [DispId(22)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void RubberDragged(int x0, int y0, int x1, int y1, double distance, double angle);
    }
}
