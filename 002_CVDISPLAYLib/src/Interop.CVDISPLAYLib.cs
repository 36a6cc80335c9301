/*
 * Declares, for .NET code, a COM display control and the enumerations that go with it.
 * CVdisplayClass is an imported COM class: none of its methods has a managed body, so the runtime
 * hands each call to the COM object, where the DispId selects the member. Most of its calls report
 * success as a bool, and those with ref parameters return values through them. The enums carry no
 * explicit values, so each member's number is its position counted from zero.
 */
namespace CVDISPLAYLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// Flat is 0 and ThreeDimensional is 1; inserting a member ahead of one changes the number it
    /// stands for.
    /// </summary>
    public enum Appearance
    {
        Flat,
        ThreeDimensional,
    }

    /// <summary>
    /// The Guid is the COM class identity used when the object is created, so changing it breaks
    /// creation. ComSourceInterfaces names the event interfaces in one string separated by null
    /// characters, with the double null ending the list; only _DCVdisplayEvents is listed.
    /// </summary>
    [ComImport, TypeLibType((short) 0x22), Guid("289A0006-32DD-11D3-98F3-0060082C35E6"), ClassInterface((short) 0), ComSourceInterfaces("CVDISPLAYLib._DCVdisplayEvents\0\0")]
    public class CVdisplayClass : _DCVdisplay, CVdisplay, _DCVdisplayEvents_Event
    {
        /// <summary>
        /// Every method here is virtual extern with InternalCall, so the runtime supplies the body
        /// and forwards the call to the COM object; PreserveSig keeps the declared signature, so
        /// the bool comes back as the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1d)]
        public virtual extern bool SaveImageByDialog();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(30)]
        public virtual extern bool SaveImage([MarshalAs(UnmanagedType.BStr)] string Filename);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1f)]
        public virtual extern bool CopyImageToClipboard();
        /// <summary>
        /// The six ref doubles receive three x/y pairs; SetSelectedArea below takes the same six
        /// coordinates, in the same order, by value.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x20)]
        public virtual extern bool GetSelectedArea(ref double x0, ref double y0, ref double x1, ref double y1, ref double x2, ref double y2);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x21)]
        public virtual extern bool SetSelectedArea(double x0, double y0, double x1, double y1, double x2, double y2);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x22)]
        public virtual extern bool RemoveLabel(int ID);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x23)]
        public virtual extern bool RemoveAllLabels();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x24)]
        public virtual extern bool SubAreaSelected();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x25)]
        public virtual extern bool MakeOverlayImage();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x26)]
        public virtual extern bool HighLightLabel(int ID, bool Highlight);
        /// <summary>
        /// Reads back the position of the label registered under ID; AddLabel, RemoveLabel,
        /// HighLightLabel and HasLabel address labels by the same integer ID.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x27)]
        public virtual extern bool GetLabelPosition(int ID, ref int x, ref int y);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(40)]
        public virtual extern bool AddLabel([MarshalAs(UnmanagedType.BStr)] string Text, bool CanDrag, int Color, int ID, int x, int y);
        /// <summary>
        /// Negative DispIds, such as -550 here and -552 on AboutBox, lie in the range COM reserves
        /// for standard members rather than members defined by this control.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(-550)]
        public virtual extern void Refresh();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x29)]
        public virtual extern bool RemoveUserObject(int ID);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2a)]
        public virtual extern bool RemoveAllUserObjects();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2b)]
        public virtual extern bool GetUserObjectPosition(int ID, int Index, ref int x, ref int y);
        /// <summary>
        /// Converts in the opposite direction to ClientToImage below; each writes the converted
        /// pair into its two ref ints.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2c)]
        public virtual extern bool ImageToClient(int ImageX, int ImageY, ref int ClientX, ref int ClientY);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2d)]
        public virtual extern bool ClientToImage(int ClientX, int ClientY, ref int ImageX, ref int ImageY);
        /// <summary>
        /// Unlike AddUserObjectNET, this variant takes an explicit NumVertices count next to the
        /// Vertices value.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2e)]
        public virtual extern bool AddUserObject([MarshalAs(UnmanagedType.BStr)] string Text, bool CanDrag, bool XorOnly, int NumVertices, int ID, long Vertices);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x2f)]
        public virtual extern bool RemoveOverlayObject(int ID);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x30)]
        public virtual extern bool RemoveAllOverlayObjects();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x31)]
        public virtual extern bool GetOverlayObjectPosition(int ID, int Index, ref int x, ref int y);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(50)]
        public virtual extern bool HighLightOverlayObject(int ID, bool Highlight);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x33)]
        public virtual extern bool MoveOverlayObject(int ID, int x, int y, bool MoveAbsolute);
        /// <summary>
        /// The three ref ints receive ObjectType, NumVertices and NumVerticesUsed for the given
        /// ObjectName, the same name string AddOverlayObject takes.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x34)]
        public virtual extern bool IsOverlayObjectAvailable([MarshalAs(UnmanagedType.BStr)] string ObjectName, ref int ObjectType, ref int NumVertices, ref int NumVerticesUsed);
        /// <summary>
        /// Vertices and ObjectData are passed by reference as single ints; AddOverlayObjectNET
        /// takes them instead as a long and an IntPtr.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x35)]
        public virtual extern bool AddOverlayObject([MarshalAs(UnmanagedType.BStr)] string ObjectName, [MarshalAs(UnmanagedType.BStr)] string Text, bool CanDrag, bool XorOnly, int Color, int HighLightColor, bool Filled, int ID, ref int Vertices, ref int ObjectData);
        /// <summary>
        /// The zoom factor here is an int; GetDisplayZoomEx and SetDisplayZoomEx carry it as a
        /// double.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x36)]
        public virtual extern bool GetDisplayZoom(ref int CenterX, ref int CenterY, ref int ZoomFactor);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x37)]
        public virtual extern bool SetDisplayZoom(int CenterX, int CenterY, int ZoomFactor);
        /// <summary>
        /// Lock and Unlock return nothing, so neither reports whether it took effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x38)]
        public virtual extern void Lock();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x39)]
        public virtual extern void Unlock();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x3a)]
        public virtual extern bool RemoveAllOverlays();
        /// <summary>
        /// The window handle is declared as a long, so an IntPtr handle has to be converted first,
        /// for example with ToInt64().
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x3b)]
        public virtual extern bool SaveWindowToBitmap(long hWnd, [MarshalAs(UnmanagedType.BStr)] string Filename);
        /// <summary>
        /// HasLabel, HasOverlayObject and HasUserObject each test whether an ID is present in its
        /// own kind of object.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(60)]
        public virtual extern bool HasLabel(int ID);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x3d)]
        public virtual extern bool HasOverlayObject(int ID);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x3e)]
        public virtual extern bool HasUserObject(int ID);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x3f)]
        public virtual extern bool AddOverlayObjectNET([MarshalAs(UnmanagedType.BStr)] string ObjectName, [MarshalAs(UnmanagedType.BStr)] string Text, bool CanDrag, bool XorOnly, int Color, int HighLightColor, bool Filled, int ID, long PixelList, IntPtr ObjectData);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x40)]
        public virtual extern bool AddUserObjectNET([MarshalAs(UnmanagedType.BStr)] string Text, bool CanDrag, bool XorOnly, int ID, long PixelList);
        /// <summary>
        /// ZoomFactor is a double here, so fractional factors such as 1.5 can be passed, which
        /// SetDisplayZoom's int cannot express.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(70)]
        public virtual extern bool SetDisplayZoomEx(int CenterX, int CenterY, double ZoomFactor);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x47)]
        public virtual extern bool GetDisplayZoomEx(ref int CenterX, ref int CenterY, ref double ZoomFactor);
        /// <summary>
        /// Unlike most members, this returns its value directly as a double instead of a bool with
        /// ref outputs.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x48)]
        public virtual extern double GetPanoramaZoomFactor();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(-552)]
        public virtual extern void AboutBox();
    }

    /// <summary>
    /// CS_NORMAL is 0 and CS_CROSSHAIR is 1.
    /// </summary>
    public enum CoordStyle
    {
        CS_NORMAL,
        CS_CROSSHAIR,
    }

    /// <summary>
    /// CVC_E_OK is 0 and every other member has a nonzero position, so comparing against CVC_E_OK
    /// separates success from any error; for example CVC_E_FILEIO is 3 and
    /// CVC_E_UNSUPPORTEDFEATURE, the last of 48 members, is 47. Reordering or inserting members
    /// shifts every number after that point.
    /// </summary>
    public enum ErrorCode
    {
        CVC_E_OK,
        CVC_E_ERROR,
        CVC_E_PARAMETER,
        CVC_E_FILEIO,
        CVC_E_TIMEOUT,
        CVC_E_MEMORY,
        CVC_E_INVALIDPLANE,
        CVC_E_UNSUPPORTEDDATATYPE,
        CVC_E_INVALIDCAMERAPORT,
        CVC_E_BOARDSELECT,
        CVC_E_INVALIDTRIGGERMODE,
        CVC_E_PROPERTYREAD,
        CVC_E_PROPERTYWRITE,
        CVC_E_INVALIDPORT,
        CVC_E_PORTREAD,
        CVC_E_PORTWRITE,
        CVC_E_NOIMAGE,
        CVC_E_NOINTERFACE,
        CVC_E_BUSY,
        CVC_E_NOTSUPPORTED,
        CVC_E_GRABABORTED,
        CVC_E_NOPIXELLIST,
        CVC_E_NOTENOUGHDATA,
        CVC_E_NOTRANSFORMATION,
        CVC_E_LINEAR_ONLY,
        CVC_E_DIVISIONBYZERO,
        CVC_E_INVALIDDIMENSION,
        CVC_E_INVALIDCOLORMODEL,
        CVC_E_INVALIDDATATYPE,
        CVC_E_WRONGOBJECT,
        CVC_E_NOTREADY,
        CVC_E_NOANGLE,
        CVC_E_NOVECTOR2D,
        CVC_E_NOLINE2D,
        CVC_E_VECTOR2D_ZERO_LENGTH,
        CVC_E_VECTORS_IDENTICAL,
        CVC_E_LINE2D_VERTICAL,
        CVC_E_LINE2D_HORIZONTAL,
        CVC_E_NOARGUMENT,
        CVC_E_LINE2D_UNDEFINED,
        CVC_E_NOINTERSECTION,
        CVC_E_NOCLIPPING,
        CVC_E_NOTENOUGHLINES,
        CVC_E_OVERFLOW,
        CVC_E_NOCIRCLE,
        CVC_E_ACCESS,
        CVC_E_NOTPRESENT,
        CVC_E_UNSUPPORTEDFEATURE,
    }

    /// <summary>
    /// HBSM_Global is 0, HBSM_ViewPort 1 and HBSM_WrapAround 2.
    /// </summary>
    public enum HighBitScaleMode
    {
        HBSM_Global,
        HBSM_ViewPort,
        HBSM_WrapAround,
    }

    /// <summary>
    /// Ten modes numbered in order, from LB_NONE at 0 through LB_RUBBER at 1 up to LB_PAN at 9.
    /// </summary>
    public enum LeftButtonMode
    {
        LB_NONE,
        LB_RUBBER,
        LB_FRAME,
        LB_AREAMODE,
        LB_SETORIGIN,
        LB_DRAWPOINT,
        LB_DRAWFILL,
        LB_DRAWLINE,
        LB_DRAWRECT,
        LB_PAN,
    }

    /// <summary>
    /// MW_NONE is 0 and MW_ZOOM is 1.
    /// </summary>
    public enum MouseWheelMode
    {
        MW_NONE,
        MW_ZOOM,
    }

    /// <summary>
    /// RB_NONE is 0, RB_ZOOM 1 and RB_MENU 2.
    /// </summary>
    public enum RightButtonMode
    {
        RB_NONE,
        RB_ZOOM,
        RB_MENU,
    }
}
