/*
 * Declares the managed view of the display control's dispatch interface, through which a host
 * exports, zooms, selects within and annotates the shown image. The interface type is
 * InterfaceIsIDispatch, so each call goes through IDispatch using the DispId on its method. Those
 * numbers, not the order of declaration, must match the control's type library. Labels, user
 * objects and overlay objects are kept by the control under integer IDs that the caller supplies:
 * an Add call registers one, and the Has, Get...Position, HighLight, Move and Remove calls then
 * name it by that ID. Most methods return a bool, and any data they produce comes back through ref
 * parameters.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CVDISPLAYLib
{
    [ComImport]
    [InterfaceType((short)2)]
    [TypeLibType((short)4112)]
    [Guid("289A0004-32DD-11D3-98F3-0060082C35E6")]
    public interface _DCVdisplay
    {
        /// <summary>
        /// Takes no path argument; SaveImage at DispId 30 takes the file name as a BSTR instead.
        /// </summary>
        [DispId(29)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool SaveImageByDialog();
        [DispId(30)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool SaveImage([MarshalAs(UnmanagedType.BStr)] string Filename);
        [DispId(31)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool CopyImageToClipboard();
        [DispId(32)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool GetSelectedArea(ref double x0, ref double y0, ref double x1, ref double y1, ref double x2, ref double y2);
        [DispId(33)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool SetSelectedArea(double x0, double y0, double x1, double y1, double x2, double y2);
        [DispId(34)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool RemoveLabel(int ID);
        [DispId(35)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool RemoveAllLabels();
        [DispId(36)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool SubAreaSelected();
        [DispId(37)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool MakeOverlayImage();
        [DispId(38)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool HighLightLabel(int ID, bool Highlight);
        /// <summary>
        /// ID is the value given to AddLabel. The position is written into int x and y, unlike the
        /// double coordinates of the selected area.
        /// </summary>
        [DispId(39)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool GetLabelPosition(int ID, ref int x, ref int y);
        /// <summary>
        /// Registers a label under the caller's ID, which RemoveLabel, HighLightLabel,
        /// GetLabelPosition and HasLabel then take; Color is a plain int.
        /// </summary>
        [DispId(40)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool AddLabel([MarshalAs(UnmanagedType.BStr)] string Text, bool CanDrag, int Color, int ID, int x, int y);
        /// <summary>
        /// Uses the standard stock DispId for Refresh and returns nothing, so it reports no result.
        /// </summary>
        [DispId(-550)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void Refresh();
        [DispId(41)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool RemoveUserObject(int ID);
        [DispId(42)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool RemoveAllUserObjects();
        /// <summary>
        /// Index picks an entry within the object named by ID, and its coordinates come back
        /// through x and y.
        /// </summary>
        [DispId(43)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool GetUserObjectPosition(int ID, int Index, ref int x, ref int y);
        /// <summary>
        /// ImageToClient and ClientToImage convert in opposite directions: pass the known pair by
        /// value and read the converted pair from the ref arguments.
        /// </summary>
        [DispId(44)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool ImageToClient(int ImageX, int ImageY, ref int ClientX, ref int ClientY);
        [DispId(45)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool ClientToImage(int ClientX, int ClientY, ref int ImageX, ref int ImageY);
        /// <summary>
        /// Vertices is a plain 64-bit integer, so no array marshaling happens for it; NumVertices
        /// travels beside it as a separate int.
        /// </summary>
        [DispId(46)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool AddUserObject([MarshalAs(UnmanagedType.BStr)] string Text, bool CanDrag, bool XorOnly, int NumVertices, int ID, long Vertices);
        [DispId(47)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool RemoveOverlayObject(int ID);
        [DispId(48)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool RemoveAllOverlayObjects();
        [DispId(49)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool GetOverlayObjectPosition(int ID, int Index, ref int x, ref int y);
        [DispId(50)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool HighLightOverlayObject(int ID, bool Highlight);
        [DispId(51)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool MoveOverlayObject(int ID, int x, int y, bool MoveAbsolute);
        /// <summary>
        /// Looks up an overlay kind by ObjectName and writes its type and two vertex counts into
        /// the ref arguments; the same name is the first argument of AddOverlayObject.
        /// </summary>
        [DispId(52)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool IsOverlayObjectAvailable([MarshalAs(UnmanagedType.BStr)] string ObjectName, ref int ObjectType, ref int NumVertices, ref int NumVerticesUsed);
        /// <summary>
        /// Vertices and ObjectData are each a single int passed by reference, not arrays.
        /// AddOverlayObjectNET takes the same first eight arguments but a long PixelList and an
        /// IntPtr ObjectData.
        /// </summary>
        [DispId(53)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool AddOverlayObject([MarshalAs(UnmanagedType.BStr)] string ObjectName,
            [MarshalAs(UnmanagedType.BStr)] string Text,
            bool CanDrag, bool XorOnly, int Color,
            int HighLightColor, bool Filled, int ID,
            ref int Vertices,
            ref int ObjectData);
        /// <summary>
        /// The zoom factor here is an int; SetDisplayZoomEx and GetDisplayZoomEx at DispIds 70 and
        /// 71 carry it as a double.
        /// </summary>
        [DispId(54)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool GetDisplayZoom(ref int CenterX, ref int CenterY, ref int ZoomFactor);
        [DispId(55)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool SetDisplayZoom(int CenterX, int CenterY, int ZoomFactor);
        /// <summary>
        /// Lock and Unlock return nothing, so neither reports whether it took effect.
        /// </summary>
        [DispId(56)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void Lock();
        [DispId(57)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void Unlock();
        [DispId(58)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool RemoveAllOverlays();
        /// <summary>
        /// hWnd is a 64-bit integer, so a handle held as IntPtr must be converted, for example with
        /// ToInt64, before the call.
        /// </summary>
        [DispId(59)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool SaveWindowToBitmap(long hWnd, [MarshalAs(UnmanagedType.BStr)] string Filename);
        /// <summary>
        /// HasLabel, HasOverlayObject and HasUserObject each test one int ID against their own kind
        /// of object.
        /// </summary>
        [DispId(60)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool HasLabel(int ID);
        [DispId(61)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool HasOverlayObject(int ID);
        [DispId(62)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool HasUserObject(int ID);
        [DispId(63)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool AddOverlayObjectNET([MarshalAs(UnmanagedType.BStr)] string ObjectName,
            [MarshalAs(UnmanagedType.BStr)] string Text,
            bool CanDrag, bool XorOnly, int Color,
            int HighLightColor, bool Filled, int ID, long PixelList,
            IntPtr ObjectData);
        /// <summary>
        /// Like AddUserObject but without NumVertices, taking the vertex data as a long PixelList.
        /// </summary>
        [DispId(64)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool AddUserObjectNET([MarshalAs(UnmanagedType.BStr)] string Text,
            bool CanDrag, bool XorOnly,
            int ID, long PixelList);
        [DispId(70)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool SetDisplayZoomEx(int CenterX, int CenterY, double ZoomFactor);
        [DispId(71)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool GetDisplayZoomEx(ref int CenterX, ref int CenterY, ref double ZoomFactor);
        /// <summary>
        /// Returns its value directly as a double, not through a ref argument with a bool result.
        /// </summary>
        [DispId(72)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        double GetPanoramaZoomFactor();
        /// <summary>
        /// Uses the standard stock DispId for AboutBox and returns nothing.
        /// </summary>
        [DispId(-552)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void AboutBox();
    }
}
