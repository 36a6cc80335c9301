/*
 * Receives calls through the _DCVdisplayEvents interface and forwards each one to the delegate
 * stored in the matching public field, passing its arguments through unchanged. The fields start
 * out null, and the methods only read them; whatever code holds the instance assigns them. A call
 * whose field is null does nothing, so an event with no handler is dropped without an error. The
 * instance also carries an integer, m_dwCookie, which this class sets to zero and never reads.
 */
using System.Runtime.InteropServices;
namespace CVDISPLAYLib
{
    /// <summary>
    /// ClassInterfaceType.None stops COM interop from generating a class interface, so COM callers
    /// can reach this object only through the interfaces it implements, here _DCVdisplayEvents.
    /// FHidden marks the type as hidden in the type library.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _DCVdisplayEvents_SinkHelper : _DCVdisplayEvents
    {
        /// <summary>
        /// Each public delegate field holds the handler for the interface method of the same name;
        /// a null field means that event is ignored. Because the fields are public and plain, code
        /// outside the class assigns and combines them directly, and a multicast delegate calls
        /// every handler in its invocation list in order.
        /// </summary>
        public _DCVdisplayEvents_ImageUpdatedEventHandler m_ImageUpdatedDelegate;
        public _DCVdisplayEvents_AreaDragEventHandler m_AreaDragDelegate;
        public _DCVdisplayEvents_AreaDragedEventHandler m_AreaDragedDelegate;
        public _DCVdisplayEvents_RectDragEventHandler m_RectDragDelegate;
        public _DCVdisplayEvents_RectDragedEventHandler m_RectDragedDelegate;
        public _DCVdisplayEvents_CSChangedEventHandler m_CSChangedDelegate;
        public _DCVdisplayEvents_CSClickedEventHandler m_CSClickedDelegate;
        public _DCVdisplayEvents_EndDrawEventHandler m_EndDrawDelegate;
        public _DCVdisplayEvents_LabelClickedEventHandler m_LabelClickedDelegate;
        public _DCVdisplayEvents_ClickEventHandler m_ClickDelegate;
        public _DCVdisplayEvents_DblClickEventHandler m_DblClickDelegate;
        public _DCVdisplayEvents_KeyDownEventHandler m_KeyDownDelegate;
        public _DCVdisplayEvents_KeyPressEventHandler m_KeyPressDelegate;
        public _DCVdisplayEvents_KeyUpEventHandler m_KeyUpDelegate;
        public _DCVdisplayEvents_MouseDownEventHandler m_MouseDownDelegate;
        public _DCVdisplayEvents_MouseUpEventHandler m_MouseUpDelegate;
        public _DCVdisplayEvents_LabelDragEventHandler m_LabelDragDelegate;
        public _DCVdisplayEvents_LabelDragedEventHandler m_LabelDragedDelegate;
        public _DCVdisplayEvents_UserObjectClickEventHandler m_UserObjectClickDelegate;
        public _DCVdisplayEvents_UserObjectDragEventHandler m_UserObjectDragDelegate;
        public _DCVdisplayEvents_UserObjectDragedEventHandler m_UserObjectDragedDelegate;
        public _DCVdisplayEvents_MouseMoveEventHandler m_MouseMoveDelegate;
        public _DCVdisplayEvents_UserPaintEventHandler m_UserPaintDelegate;
        public _DCVdisplayEvents_CVCErrorEventHandler m_CVCErrorDelegate;
        public _DCVdisplayEvents_OverlayObjectClickEventHandler m_OverlayObjectClickDelegate;
        public _DCVdisplayEvents_OverlayObjectDragEventHandler m_OverlayObjectDragDelegate;
        public _DCVdisplayEvents_OverlayObjectDragedEventHandler m_OverlayObjectDragedDelegate;
        public _DCVdisplayEvents_LayoutChangedEventHandler m_LayoutChangedDelegate;
        public _DCVdisplayEvents_RubberDragEventHandler m_RubberDragDelegate;
        public _DCVdisplayEvents_RubberDraggedEventHandler m_RubberDraggedDelegate;
        /// <summary>
        /// The class sets this value to zero in the constructor and nothing else in the class reads
        /// or changes it; any other use of it is up to the code that holds the instance.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// Each method here follows the same shape: test the field for null and, only if a handler
        /// is present, call it with the same arguments. Events with no arguments, like this one,
        /// pass nothing through.
        /// </summary>
        public void ImageUpdated()
        {
            if ((m_ImageUpdatedDelegate != null))
            {
                m_ImageUpdatedDelegate();
            }
        }

        public void AreaDrag()
        {
            if ((m_AreaDragDelegate != null))
            {
                m_AreaDragDelegate();
            }
        }

        public void AreaDraged()
        {
            if ((m_AreaDragedDelegate != null))
            {
                m_AreaDragedDelegate();
            }
        }

        public void RectDrag()
        {
            if ((m_RectDragDelegate != null))
            {
                m_RectDragDelegate();
            }
        }

        public void RectDraged()
        {
            if ((m_RectDragedDelegate != null))
            {
                m_RectDragedDelegate();
            }
        }

        public void CSChanged()
        {
            if ((m_CSChangedDelegate != null))
            {
                m_CSChangedDelegate();
            }
        }

        public void CSClicked()
        {
            if ((m_CSClickedDelegate != null))
            {
                m_CSClickedDelegate();
            }
        }

        public void EndDraw()
        {
            if ((m_EndDrawDelegate != null))
            {
                m_EndDrawDelegate();
            }
        }

        /// <summary>
        /// The label index goes to the handler exactly as received; this method does not check its
        /// range.
        /// </summary>
        public void LabelClicked(int labelIndex)
        {
            if ((m_LabelClickedDelegate != null))
            {
                m_LabelClickedDelegate(labelIndex);
            }
        }

        public void Click()
        {
            if ((m_ClickDelegate != null))
            {
                m_ClickDelegate();
            }
        }

        public void DblClick()
        {
            if ((m_DblClickDelegate != null))
            {
                m_DblClickDelegate();
            }
        }

        /// <summary>
        /// keyCode is passed by reference, so a handler may change it and the new value reaches
        /// this method's caller. With no handler the value comes back as it went in. With several
        /// handlers combined, each one sees the value left by the one before.
        /// </summary>
        public void KeyDown(ref short keyCode, short shift)
        {
            if ((m_KeyDownDelegate != null))
            {
                m_KeyDownDelegate(ref keyCode, shift);
            }
        }

        /// <summary>
        /// The same by-reference rule applies to keyAscii: a handler's change flows back to the
        /// caller, and with no handler it is returned unchanged.
        /// </summary>
        public void KeyPress(ref short keyAscii)
        {
            if ((m_KeyPressDelegate != null))
            {
                m_KeyPressDelegate(ref keyAscii);
            }
        }

        public void KeyUp(ref short keyCode, short shift)
        {
            if ((m_KeyUpDelegate != null))
            {
                m_KeyUpDelegate(ref keyCode, shift);
            }
        }

        /// <summary>
        /// The button, shift, x and y values are forwarded as received, with no conversion of
        /// coordinates or flags; MouseUp and MouseMove below follow the same pattern.
        /// </summary>
        public void MouseDown(short button, short shift, int x, int y)
        {
            if ((m_MouseDownDelegate != null))
            {
                m_MouseDownDelegate(button, shift, x, y);
            }
        }

        public void MouseUp(short button, short shift, int x, int y)
        {
            if ((m_MouseUpDelegate != null))
            {
                m_MouseUpDelegate(button, shift, x, y);
            }
        }

        /// <summary>
        /// LabelDrag and LabelDraged have the same signature and differ only in which delegate
        /// field they invoke, so a handler attached to one does not receive the other.
        /// </summary>
        public void LabelDrag(int labelIndex)
        {
            if ((m_LabelDragDelegate != null))
            {
                m_LabelDragDelegate(labelIndex);
            }
        }

        public void LabelDraged(int labelIndex)
        {
            if ((m_LabelDragedDelegate != null))
            {
                m_LabelDragedDelegate(labelIndex);
            }
        }

        public void UserObjectClick(int objectIndex)
        {
            if ((m_UserObjectClickDelegate != null))
            {
                m_UserObjectClickDelegate(objectIndex);
            }
        }

        public void UserObjectDrag(int objectIndex)
        {
            if ((m_UserObjectDragDelegate != null))
            {
                m_UserObjectDragDelegate(objectIndex);
            }
        }

        public void UserObjectDraged(int objectIndex)
        {
            if ((m_UserObjectDragedDelegate != null))
            {
                m_UserObjectDragedDelegate(objectIndex);
            }
        }

        public void MouseMove(short button, short shift, int x, int y)
        {
            if ((m_MouseMoveDelegate != null))
            {
                m_MouseMoveDelegate(button, shift, x, y);
            }
        }

        /// <summary>
        /// Unlike the mouse methods, all five values, including the two long values and the flag,
        /// go to the handler unread and unchanged.
        /// </summary>
        public void UserPaint(int x, int y, long handle, bool flag, long data)
        {
            if ((m_UserPaintDelegate != null))
            {
                m_UserPaintDelegate(x, y, handle, flag, data);
            }
        }

        /// <summary>
        /// handled is passed by reference, so a handler can set it and the caller sees the result.
        /// If m_CVCErrorDelegate is null, handled stays at whatever value the caller passed in, and
        /// the message is not looked at here.
        /// </summary>
        public void CVCError(ErrorCode errorCode, string message, ref bool handled)
        {
            if ((m_CVCErrorDelegate != null))
            {
                m_CVCErrorDelegate(errorCode, message, ref handled);
            }
        }

        public void OverlayObjectClick(int objectIndex)
        {
            if ((m_OverlayObjectClickDelegate != null))
            {
                m_OverlayObjectClickDelegate(objectIndex);
            }
        }

        public void OverlayObjectDrag(int objectIndex)
        {
            if ((m_OverlayObjectDragDelegate != null))
            {
                m_OverlayObjectDragDelegate(objectIndex);
            }
        }

        public void OverlayObjectDraged(int objectIndex)
        {
            if ((m_OverlayObjectDragedDelegate != null))
            {
                m_OverlayObjectDragedDelegate(objectIndex);
            }
        }

        /// <summary>
        /// This method takes no arguments and, like the other no-argument events, only signals that
        /// the event happened.
        /// </summary>
        public void LayoutChanged()
        {
            if ((m_LayoutChangedDelegate != null))
            {
                m_LayoutChangedDelegate();
            }
        }

        /// <summary>
        /// The four int corners and the two double values are forwarded together in the same order.
        /// For example, a call with (10, 20, 110, 70, 1.5, 2.0) reaches the handler as exactly
        /// those six values.
        /// </summary>
        public void RubberDrag(int x1, int y1, int x2, int y2, double dx, double dy)
        {
            if ((m_RubberDragDelegate != null))
            {
                m_RubberDragDelegate(x1, y1, x2, y2, dx, dy);
            }
        }

        /// <summary>
        /// This method has the same signature as RubberDrag and forwards to a separate field,
        /// m_RubberDraggedDelegate, so a handler must be attached to each field that it should
        /// receive.
        /// </summary>
        public void RubberDragged(int x1, int y1, int x2, int y2, double dx, double dy)
        {
            if ((m_RubberDraggedDelegate != null))
            {
                m_RubberDraggedDelegate(x1, y1, x2, y2, dx, dy);
            }
        }

        /// <summary>
        /// The constructor is internal, so only code in this assembly can create a helper. Every
        /// value it assigns equals the field's default, which leaves all events unhandled and the
        /// cookie at zero until other code sets them.
        /// </summary>
        internal _DCVdisplayEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_ImageUpdatedDelegate = null;
            this.m_AreaDragDelegate = null;
            this.m_AreaDragedDelegate = null;
            this.m_RectDragDelegate = null;
            this.m_RectDragedDelegate = null;
            this.m_CSChangedDelegate = null;
            this.m_CSClickedDelegate = null;
            this.m_EndDrawDelegate = null;
            this.m_LabelClickedDelegate = null;
            this.m_ClickDelegate = null;
            this.m_DblClickDelegate = null;
            this.m_KeyDownDelegate = null;
            this.m_KeyPressDelegate = null;
            this.m_KeyUpDelegate = null;
            this.m_MouseDownDelegate = null;
            this.m_MouseUpDelegate = null;
            this.m_LabelDragDelegate = null;
            this.m_LabelDragedDelegate = null;
            this.m_UserObjectClickDelegate = null;
            this.m_UserObjectDragDelegate = null;
            this.m_UserObjectDragedDelegate = null;
            this.m_MouseMoveDelegate = null;
            this.m_UserPaintDelegate = null;
            this.m_CVCErrorDelegate = null;
            this.m_OverlayObjectClickDelegate = null;
            this.m_OverlayObjectDragDelegate = null;
            this.m_OverlayObjectDragedDelegate = null;
            this.m_LayoutChangedDelegate = null;
            this.m_RubberDragDelegate = null;
            this.m_RubberDraggedDelegate = null;
        }
    }
}
