/*
 * Declares the managed interop layer for a COM grid control: a dispatch interface and a class that
 * read, write and describe named nodes, an events interface with two callbacks, and the code that
 * turns those COM callbacks into .NET events. Subscribing to an event on the event provider finds
 * a connection point on the COM object the first time it is needed, creates one sink helper per
 * handler, advises it and keeps the returned cookie. Unsubscribing finds the matching helper,
 * unadvises it and, if it was the only one left, releases the connection point. Incoming callbacks
 * land on a sink helper, which forwards them to its one stored delegate. The enums supply the
 * codes passed to the error callback and the attribute selectors for the node-info getters.
 */
namespace CVGenApiGridLib {
    
    
    /// <summary>
    /// Sink object that the COM source calls through the events interface; ClassInterfaceType.None
    /// means it exposes only the interfaces it implements, so the source reaches it through
    /// _DCVGenApiGridEvents. Each instance serves one subscription, so at most one of its two
    /// delegate fields is set and the callback for the other event does nothing.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _DCVGenApiGridEvents_SinkHelper : _DCVGenApiGridEvents {
        
        /// <summary>
        /// Handler for the error callback; stays null when this helper was created for the
        /// node-updated event, and the null check in CVCError turns the call into a no-op.
        /// </summary>
        public _DCVGenApiGridEvents_CVCErrorEventHandler m_CVCErrorDelegate;
        
        /// <summary>
        /// Handler for the node-updated callback; stays null when this helper was created for the
        /// error event.
        /// </summary>
        public _DCVGenApiGridEvents_VisibleNodeUpdatedEventHandler m_VisibleNodeUpdatedDelegate;
        
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this helper; the provider passes it back
        /// to Unadvise, so it must be the value from the same connection point.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Forwards the error callback; continueProcessing is passed by reference, so a value the
        /// handler writes to it goes back to the COM caller. With no handler set the flag is left
        /// as the caller passed it.
        /// </summary>
        public void CVCError(ErrorCode errorNumber, string errorString, ref bool continueProcessing) {
            if ((this.m_CVCErrorDelegate != null)) {
                this.m_CVCErrorDelegate(errorNumber, errorString, ref continueProcessing);
                return;
            }
        }
        
        /// <summary>
        /// Forwards the name of the updated node to the handler, if this helper has one.
        /// </summary>
        public void VisibleNodeUpdated(string nodeName) {
            if ((this.m_VisibleNodeUpdatedDelegate != null)) {
                this.m_VisibleNodeUpdatedDelegate(nodeName);
                return;
            }
        }
        
        /// <summary>
        /// Internal, so helpers are created by the event provider's add accessors; every field
        /// starts empty until Advise returns and the accessor fills in the cookie and one delegate.
        /// </summary>
        internal _DCVGenApiGridEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_CVCErrorDelegate = null;
            this.m_VisibleNodeUpdatedDelegate = null;
        }
    }
    
    internal sealed partial class _DCVGenApiGridEvents_EventProvider : _DCVGenApiGridEvents_Event, System.IDisposable {
        
        /// <summary>
        /// COM object supplied to the constructor, cast to IConnectionPointContainer; Init asks it
        /// for the event connection point. The cast throws if the object does not implement that
        /// interface.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// One sink helper per subscribed handler, for both events together. Null before the first
        /// subscription and again after the only remaining helper is removed; remove accessors
        /// check for null and then do nothing.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Connection point for the events interface; null means not yet set up or already
        /// released, and each add accessor calls Init in that case so a later subscription sets it
        /// up again.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Looks up the connection point and starts a fresh, empty helper list; called only from
        /// the add accessors while the provider's lock is held.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            // Identifier of the outgoing interface whose connection point is requested from the
            // container.
            System.Guid g = new System.Guid(new byte[] {
                        65,
                        155,
                        117,
                        229,
                        53,
                        103,
                        9,
                        77,
                        191,
                        56,
                        110,
                        50,
                        9,
                        208,
                        27,
                        1});
            // If the container does not offer this connection point, FindConnectionPoint throws,
            // and the add accessor fails before any helper is created.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pCP));
            // Creating the list here ties its lifetime to the connection point: both are set in
            // Init and both are cleared together by the remove accessors.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Each added handler gets its own sink and its own Advise cookie, so adding the same
        /// delegate twice creates two sinks and the handler runs twice per callback until it is
        /// removed twice.
        /// </summary>
        public event _DCVGenApiGridEvents_CVCErrorEventHandler CVCError {
            add {
                // Add and remove for both events lock on the provider instance, so the list, the
                // connection point and the Init call are never changed by two threads at once.
                System.Threading.Monitor.Enter(this);
                try {
                    // First subscription, or first one after everything was unsubscribed: set up
                    // the connection point and list.
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    // The helper is advised before its delegate is assigned; until the next lines
                    // run, a callback reaching it finds a null delegate and is ignored.
                    _DCVGenApiGridEvents_SinkHelper helper = new _DCVGenApiGridEvents_SinkHelper();
                    int cookie = 0;
                    // Registers the helper with the COM source; if Advise throws, the helper is
                    // never added to the list, and the finally block still releases the lock.
                    this.m_ConnectionPoint.Advise(((object)(helper)), out cookie);
                    helper.m_dwCookie = cookie;
                    // The helper is stored only after Advise succeeded, so every listed helper
                    // holds a valid cookie for Unadvise.
                    helper.m_CVCErrorDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Removes at most one subscription per call: the first helper, in list order, whose
            // error delegate equals the given one. A delegate that was never added, or a call
            // after full teardown, changes nothing.
            remove {
                System.Threading.Monitor.Enter(this);
                try {
                    // The list is null before any subscription and after the last one was removed;
                    // either way there is nothing to unadvise.
                    if ((this.m_aEventSinkHelpers != null)) {
                        int cnt = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        // cnt is the count before removal; it decides below whether this helper
                        // was the only one left, counting helpers for either event.
                        if ((index < cnt)) {
                            do  {
                                _DCVGenApiGridEvents_SinkHelper helper = ((_DCVGenApiGridEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // Delegate equality compares target and method, so a newly built
                                // delegate for the same method on the same object matches the one
                                // that was added.
                                if (((helper.m_CVCErrorDelegate != null) 
                                            && helper.m_CVCErrorDelegate.Equals(value))) {
                                    // The loop breaks right after this removal, so the index shift
                                    // caused by RemoveAt never affects later iterations.
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    // Other helpers, for this event or the other one, still use
                                    // the connection point, so it is kept. Example: with 3 helpers
                                    // cnt is 3, one is removed and 2 remain on the open connection
                                    // point.
                                    if ((cnt > 1)) {
                                        break;
                                    }
                                    // Only reached when cnt was 1, so the list is now empty; the
                                    // COM reference is released and both fields are cleared so the
                                    // next add runs Init again.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < cnt));
                        }
                    }
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same subscription scheme as CVCError, but the handler is stored in the helper's
        /// node-updated field; helpers for both events share one list and one connection point.
        /// </summary>
        public event _DCVGenApiGridEvents_VisibleNodeUpdatedEventHandler VisibleNodeUpdated {
            add {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    _DCVGenApiGridEvents_SinkHelper helper = new _DCVGenApiGridEvents_SinkHelper();
                    int cookie = 0;
                    this.m_ConnectionPoint.Advise(((object)(helper)), out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_VisibleNodeUpdatedDelegate = value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Same removal rules as for CVCError: the first helper whose node-updated delegate
            // equals the given one is unadvised, and the connection point is released only if that
            // helper was the last in the list.
            remove {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_aEventSinkHelpers != null)) {
                        int cnt = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if ((index < cnt)) {
                            do  {
                                _DCVGenApiGridEvents_SinkHelper helper = ((_DCVGenApiGridEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // Helpers created for the error event have a null node-updated
                                // delegate and are skipped here.
                                if (((helper.m_VisibleNodeUpdatedDelegate != null) 
                                            && helper.m_VisibleNodeUpdatedDelegate.Equals(value))) {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    // The connection point is shared with any error-event helpers,
                                    // so it is kept while any other helper of either kind remains.
                                    if ((cnt > 1)) {
                                        break;
                                    }
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < cnt));
                        }
                    }
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Only stores the container; no COM call happens until the first event handler is added.
        /// </summary>
        public _DCVGenApiGridEvents_EventProvider(object container) {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Looks up a non-public instance method named Finalize on the runtime type by reflection
        /// and invokes it directly, then suppresses finalization so the garbage collector does not
        /// run it a second time.
        /// </summary>
        public void Dispose() {
            this.GetType().GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
    
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibType(((short)((System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate | System.Runtime.InteropServices.TypeLibTypeFlags.FControl))))]
    [System.Runtime.InteropServices.Guid("078F68AD-4B38-47FD-8725-5754D9ECEA92")]
    [System.Runtime.InteropServices.ComSourceInterfaces("CVGenApiGridLib._DCVGenApiGridEvents\0\0")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public partial class CVGenApiGridClass : _DCVGenApiGrid, CVGenApiGrid, _DCVGenApiGridEvents_Event {
        
        /// <summary>
        /// Class bound to the COM control: its methods are extern with InternalCall, so the runtime
        /// routes each call to the COM object, and ComSourceInterfaces names _DCVGenApiGridEvents
        /// as its outgoing events interface (the name list ends in two null characters). DispId
        /// -550 is the standard OLE stock dispatch ID for Refresh.
        /// </summary>
        [System.Runtime.InteropServices.DispId(-550)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Refresh();
        
        /// <summary>
        /// The dispatch IDs on this class match those in _DCVGenApiGrid; changing one on either
        /// side alone would make calls through the other reach a different member.
        /// </summary>
        [System.Runtime.InteropServices.DispId(3)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Invalidate();
        
        /// <summary>
        /// FileName is marshalled as a BSTR; the bool result is whatever the COM object returns for
        /// the load, and no managed check is made on the path.
        /// </summary>
        [System.Runtime.InteropServices.DispId(13)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool LoadSet([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        /// <summary>
        /// Same as LoadSet, but without a path argument, so the file is chosen by the COM object
        /// itself.
        /// </summary>
        [System.Runtime.InteropServices.DispId(14)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool LoadSetByDialog();
        
        [System.Runtime.InteropServices.DispId(15)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SaveSet([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        [System.Runtime.InteropServices.DispId(16)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SaveSetByDialog();
        
        /// <summary>
        /// The Get and Set methods address a node by its name string, one method per value type; C#
        /// long is 64-bit, so integer values travel as 64-bit integers.
        /// </summary>
        [System.Runtime.InteropServices.DispId(17)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool GetAsBoolean([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName);
        
        [System.Runtime.InteropServices.DispId(18)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern double GetAsFloat([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName);
        
        [System.Runtime.InteropServices.DispId(19)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern long GetAsInteger([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName);
        
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.DispId(20)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern string GetAsString([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName);
        
        [System.Runtime.InteropServices.DispId(21)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetAsBoolean([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName, bool Value);
        
        [System.Runtime.InteropServices.DispId(22)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetAsFloat([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName, double Value);
        
        [System.Runtime.InteropServices.DispId(23)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetAsInteger([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName, long Value);
        
        [System.Runtime.InteropServices.DispId(24)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetAsString([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Value);
        
        /// <summary>
        /// The GetInfo methods take a node name plus a TNodeInfo value that selects which attribute
        /// of that node is read, each returning it as the requested type.
        /// </summary>
        [System.Runtime.InteropServices.DispId(25)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool GetInfoAsBoolean([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName, TNodeInfo Info);
        
        [System.Runtime.InteropServices.DispId(26)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern double GetInfoAsFloat([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName, TNodeInfo Info);
        
        [System.Runtime.InteropServices.DispId(27)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern long GetInfoAsInteger([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName, TNodeInfo Info);
        
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.DispId(28)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern string GetInfoAsString([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName, TNodeInfo Info);
        
        /// <summary>
        /// Dispatch ID 29, declared after the node accessors; like the other members it has no
        /// managed body and runs entirely inside the COM object.
        /// </summary>
        [System.Runtime.InteropServices.DispId(29)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Reload();
    }
    
    /// <summary>
    /// Codes passed as the first argument of the CVCError callback; CVC_E_OK is 0 and the rest run
    /// without gaps from 1 to 47, so the numbers must stay as declared to match what the COM side
    /// sends.
    /// </summary>
    public enum ErrorCode {
        
        CVC_E_OK = 0,
        
        CVC_E_ERROR = 1,
        
        CVC_E_PARAMETER = 2,
        
        CVC_E_FILEIO = 3,
        
        CVC_E_TIMEOUT = 4,
        
        CVC_E_MEMORY = 5,
        
        CVC_E_INVALIDPLANE = 6,
        
        CVC_E_UNSUPPORTEDDATATYPE = 7,
        
        CVC_E_INVALIDCAMERAPORT = 8,
        
        CVC_E_BOARDSELECT = 9,
        
        CVC_E_INVALIDTRIGGERMODE = 10,
        
        CVC_E_PROPERTYREAD = 11,
        
        CVC_E_PROPERTYWRITE = 12,
        
        CVC_E_INVALIDPORT = 13,
        
        CVC_E_PORTREAD = 14,
        
        CVC_E_PORTWRITE = 15,
        
        CVC_E_NOIMAGE = 16,
        
        CVC_E_NOINTERFACE = 17,
        
        CVC_E_BUSY = 18,
        
        CVC_E_NOTSUPPORTED = 19,
        
        CVC_E_GRABABORTED = 20,
        
        CVC_E_NOPIXELLIST = 21,
        
        CVC_E_NOTENOUGHDATA = 22,
        
        CVC_E_NOTRANSFORMATION = 23,
        
        CVC_E_LINEAR_ONLY = 24,
        
        CVC_E_DIVISIONBYZERO = 25,
        
        CVC_E_INVALIDDIMENSION = 26,
        
        CVC_E_INVALIDCOLORMODEL = 27,
        
        CVC_E_INVALIDDATATYPE = 28,
        
        CVC_E_WRONGOBJECT = 29,
        
        CVC_E_NOTREADY = 30,
        
        CVC_E_NOANGLE = 31,
        
        CVC_E_NOVECTOR2D = 32,
        
        CVC_E_NOLINE2D = 33,
        
        CVC_E_VECTOR2D_ZERO_LENGTH = 34,
        
        CVC_E_VECTORS_IDENTICAL = 35,
        
        CVC_E_LINE2D_VERTICAL = 36,
        
        CVC_E_LINE2D_HORIZONTAL = 37,
        
        CVC_E_NOARGUMENT = 38,
        
        CVC_E_LINE2D_UNDEFINED = 39,
        
        CVC_E_NOINTERSECTION = 40,
        
        CVC_E_NOCLIPPING = 41,
        
        CVC_E_NOTENOUGHLINES = 42,
        
        CVC_E_OVERFLOW = 43,
        
        CVC_E_NOCIRCLE = 44,
        
        CVC_E_ACCESS = 45,
        
        CVC_E_NOTPRESENT = 46,
        
        CVC_E_UNSUPPORTEDFEATURE = 47,
    }
    
    /// <summary>
    /// Three levels numbered 0 to 2; only the numeric value crosses the COM boundary, so the
    /// members must keep these numbers.
    /// </summary>
    public enum TMaxVisibility {
        
        MV_BEGINNER = 0,
        
        MV_EXPERT = 1,
        
        MV_GURU = 2,
    }
    
    /// <summary>
    /// Selector passed to the GetInfo methods; the numbers are fixed by the COM side.
    /// </summary>
    public enum TNodeInfo {
        
        NI_Name = 0,
        
        NI_DisplayName = 1,
        
        NI_AccessMode = 2,
        
        NI_Max = 3,
        
        NI_Min = 4,
        
        NI_Increment = 5,
        
        /// <summary>
        /// No member has the value 6, so the values jump from NI_Increment at 5 to NI_Streamable at
        /// 7; casting 6 to this type yields a value with no name.
        /// </summary>
        NI_Streamable = 7,
        
        NI_CachingMode = 8,
        
        NI_Tooltip = 9,
        
        NI_Description = 10,
        
        NI_Visibility = 11,
        
        NI_PollingTime = 12,
        
        NI_EventID = 13,
    }
    
    /// <summary>
    /// Dispatch-only interface: InterfaceIsIDispatch means calls go through IDispatch by DispId
    /// rather than through a vtable, so only the DispIds and parameter types have to match the COM
    /// object, not the order of the declarations.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("B204915B-6E7F-404C-996A-0B8C32BC2246")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DCVGenApiGrid {
        
        /// <summary>
        /// Stock Refresh dispatch ID, the same value the class uses.
        /// </summary>
        [System.Runtime.InteropServices.DispId(-550)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Refresh();
        
        [System.Runtime.InteropServices.DispId(3)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Invalidate();
        
        /// <summary>
        /// Declared in the same order and with the same DispIds, 13 to 29, as the class members
        /// above.
        /// </summary>
        [System.Runtime.InteropServices.DispId(13)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool LoadSet([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        [System.Runtime.InteropServices.DispId(14)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool LoadSetByDialog();
        
        [System.Runtime.InteropServices.DispId(15)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool SaveSet([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        [System.Runtime.InteropServices.DispId(16)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool SaveSetByDialog();
        
        [System.Runtime.InteropServices.DispId(17)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool GetAsBoolean([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName);
        
        [System.Runtime.InteropServices.DispId(18)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        double GetAsFloat([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName);
        
        [System.Runtime.InteropServices.DispId(19)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        long GetAsInteger([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName);
        
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.DispId(20)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string GetAsString([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName);
        
        [System.Runtime.InteropServices.DispId(21)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetAsBoolean([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName, bool Value);
        
        [System.Runtime.InteropServices.DispId(22)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetAsFloat([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName, double Value);
        
        [System.Runtime.InteropServices.DispId(23)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetAsInteger([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName, long Value);
        
        [System.Runtime.InteropServices.DispId(24)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetAsString([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Value);
        
        [System.Runtime.InteropServices.DispId(25)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool GetInfoAsBoolean([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName, TNodeInfo Info);
        
        [System.Runtime.InteropServices.DispId(26)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        double GetInfoAsFloat([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName, TNodeInfo Info);
        
        [System.Runtime.InteropServices.DispId(27)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        long GetInfoAsInteger([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName, TNodeInfo Info);
        
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.DispId(28)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string GetInfoAsString([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName, TNodeInfo Info);
        
        [System.Runtime.InteropServices.DispId(29)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Reload();
    }
    
    /// <summary>
    /// Outgoing interface the COM object calls on each advised sink;
    /// _DCVGenApiGridEvents_SinkHelper implements it, and its two DispIds, 1 and 2, pick the method
    /// that runs.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("E5759B41-6735-4D09-BF38-6E3209D01B01")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DCVGenApiGridEvents {
        
        /// <summary>
        /// Continue is passed by reference, so a handler can write a value back to the COM object
        /// that raised the error.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CVCError(ErrorCode ErrorNumber, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ErrorString, ref bool Continue);
        
        /// <summary>
        /// Carries only the node name as a BSTR; the new value has to be read afterwards through
        /// the Get methods.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void VisibleNodeUpdated([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName);
    }
    
    /// <summary>
    /// Delegate types for the two events; ComVisible(false) keeps them out of what COM sees, and
    /// their parameters mirror the events interface so a sink helper can pass its arguments
    /// straight through.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _DCVGenApiGridEvents_CVCErrorEventHandler(ErrorCode ErrorNumber, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ErrorString, ref bool Continue);
    
    /// <summary>
    /// Handler type stored in a sink helper's node-updated field and compared with Equals when a
    /// handler is removed.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _DCVGenApiGridEvents_VisibleNodeUpdatedEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string NodeName);
}
