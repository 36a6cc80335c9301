/*
 * Connects .NET delegates to a COM object's outgoing event interface through the standard
 * connection-point mechanism. The constructor stores the server's connection point container. The
 * first add_ call runs Init, which finds the connection point and creates the sink list. Each add_
 * call advises a new sink helper that carries exactly one delegate plus its cookie. Each remove_
 * call unadvises the matching sink, and removing the last sink releases the connection point so
 * that a later add_ starts again from Init. All add_ and remove_ methods lock on the same
 * instance, so registrations for different events are serialised against each other.
 */
using System.Runtime.InteropServices;
namespace CVDISPLAYLib
{
	// Event source helper class
	internal sealed partial class _DCVdisplayEvents_EventProvider 
		: _DCVdisplayEvents_Event, System.IDisposable
	{
		// Reference to the server's connection point container
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

		// List holding one sink helper per registered delegate
		private System.Collections.ArrayList m_aEventSinkHelpers;

		// Connection point of the event interface
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Prepares the per-connection state on demand. Every add_ method calls it while holding
		/// the instance lock whenever m_ConnectionPoint is null, which is the case before the first
		/// registration and again after the last sink has been removed.
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint pConnectionPoint = null;
			// The Guid(byte[]) constructor requires an array of exactly 16 bytes. This value is
			// the interface identifier passed to FindConnectionPoint to select the outgoing event
			// interface.
			System.Guid _IID = new System.Guid(new byte[] { 0x05, 0x00, 0x9a, 0x28, 0xdd, 0x32, 0xd3, 0x11, 0x98, 0xf3, 0x00, 0x60, 0x08, 0x2c, 0x35, 0xe6 });
			// The interop declaration of this ComTypes method turns a failing HRESULT into an
			// exception. If that happens, neither field below is assigned, m_ConnectionPoint stays
			// null, and the next add_ call retries Init.
			m_ConnectionPointContainer.FindConnectionPoint(ref _IID, out pConnectionPoint);
			m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint) pConnectionPoint;
			// A new, empty list replaces whatever was there. Init runs only while
			// m_ConnectionPoint is null, and remove_ clears both fields together, so no live sinks
			// are dropped here.
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}
	 
		// Register delegate for ImageUpdated.
		public void add_ImageUpdated (_DCVdisplayEvents_ImageUpdatedEventHandler handler)
		{
			// The lock is the instance itself and is shared by every add_ and remove_ method in
			// this class. An ImageUpdated registration therefore cannot interleave with a Click
			// removal on another thread.
			System.Threading.Monitor.Enter(this);
			try
			{
				// A null connection point means either no handler has ever been added or the last
				// one was removed. In both cases the lookup and the list must be rebuilt before
				// Advise can be called.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				// Each registration gets its own sink, even for a handler already added. Adding
				// the same delegate twice produces two sinks, two cookies and two calls per event,
				// and each copy needs its own remove_ call.
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				// Advise hands the sink to the server and returns the cookie that identifies this
				// subscription. If Advise throws, the sink never reaches the list and the finally
				// block still releases the lock.
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// Only the ImageUpdated slot of this sink is filled here. The remove_ methods
				// compare just their own slot, so this sink can only be found again by
				// remove_ImageUpdated.
				pSink.m_ImageUpdatedDelegate = handler;
				// The list keeps the sink reachable from managed code together with its cookie;
				// remove_ needs both to find it and to unadvise it.
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				// Releasing in finally guarantees that a failure in Init or Advise does not leave
				// the instance locked for every other add_ and remove_ call.
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for ImageUpdated.
		public void remove_ImageUpdated (_DCVdisplayEvents_ImageUpdatedEventHandler handler)
		{
			// This takes the same instance lock as the add_ methods. The list cannot change
			// between reading its count and removing an entry.
			System.Threading.Monitor.Enter(this);
			try
			{
				// A null list means nothing is registered, either because no add_ has run or
				// because the last sink was removed. Removing a handler in that state does nothing
				// and raises no error.
				if (this.m_aEventSinkHelpers != null)
				{
					// The count is read once before the loop. The loop never runs past a removal
					// because it breaks straight after RemoveAt, so the stale count is never used
					// to index the shortened list.
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// The null check skips sinks created for other events, whose ImageUpdated
						// slot is unused. Delegate Equals matches on the same target and method,
						// so an equivalent new delegate built from the same method finds the
						// earlier registration.
						if (sink.m_ImageUpdatedDelegate != null && (sink.m_ImageUpdatedDelegate.Equals(handler)))
						{
							// The sink leaves the list before Unadvise runs. If Unadvise throws,
							// the entry is already gone from the list when the exception
							// propagates.
							this.m_aEventSinkHelpers.RemoveAt(i);
							// The cookie saved at Advise time tells the server which of possibly
							// many subscriptions to drop.
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// cnt is the size before removal. With two sinks registered (cnt 2)
							// the connection point stays. With one sink (cnt 1) the list is now
							// empty, so the connection point is released.
							if (cnt == 1)
							{
								// This drops the runtime callable wrapper's reference to the
								// connection point. Setting the field to null right after makes
								// the next add_ go through Init again instead of using the
								// released object.
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								// The list is cleared together with the connection point, which
								// keeps the rule that both fields are either both set or both null
								// once teardown happens.
								this.m_aEventSinkHelpers = null;  
							}
							// Only the first matching sink is removed per call. If the same
							// handler was added twice, one registration stays advised until
							// remove_ImageUpdated is called again.
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for AreaDrag.
		public void add_AreaDrag (_DCVdisplayEvents_AreaDragEventHandler handler)
		{
			// AreaDrag registration follows the same lock, lazy Init, Advise and add sequence as
			// ImageUpdated; only the delegate slot on the sink differs.
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				// Advise comes before the delegate is stored on the sink. A failing Advise
				// therefore leaves no half-registered entry in m_aEventSinkHelpers.
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				pSink.m_AreaDragDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for AreaDrag.
		public void remove_AreaDrag (_DCVdisplayEvents_AreaDragEventHandler handler)
		{
			// Removing an AreaDrag handler that was never added leaves the list and the connection
			// point untouched; the loop simply finds no match.
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// Only sinks whose AreaDrag slot holds a delegate can match. A sink made
						// by add_Click is skipped here even while it shares the same list.
						if (sink.m_AreaDragDelegate != null && (sink.m_AreaDragDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// For example, with sinks for AreaDrag, Click and KeyUp registered,
							// cnt is 3 and removing the AreaDrag one leaves the connection point
							// advised for the other two.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for AreaDraged.
		public void add_AreaDraged (_DCVdisplayEvents_AreaDragedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// The lazy Init check runs under the lock. Two threads adding handlers at the same
				// moment cannot both see null and both replace the list.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				// Each Advise yields a distinct cookie from the server, which is kept on the sink
				// so that remove_AreaDraged can unadvise exactly this subscription.
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				pSink.m_AreaDragedDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for AreaDraged.
		public void remove_AreaDraged (_DCVdisplayEvents_AreaDragedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// A null list also covers the case after every handler was removed: the connection
				// point was released then, and a removal call now falls through to the finally
				// block.
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						if (sink.m_AreaDragedDelegate != null && (sink.m_AreaDragedDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							// Unadvise uses the connection point still held in the field. This
							// works because the field is cleared only after this call, inside the
							// cnt == 1 branch.
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for RectDrag.
		public void add_RectDrag (_DCVdisplayEvents_RectDragEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					// If Init throws here, for example because the container has no matching
					// connection point, the exception leaves this method and nothing is
					// registered.
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// The RectDrag slot is the only delegate set on this sink; remove_RectDrag later
				// compares against this slot alone.
				pSink.m_RectDragDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for RectDrag.
		public void remove_RectDrag (_DCVdisplayEvents_RectDragEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// The handler argument may be null. In that case Equals returns false for
						// every stored delegate and nothing is removed.
						if (sink.m_RectDragDelegate != null && (sink.m_RectDragDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// After this branch a later add_ for any event, not only RectDrag,
							// runs Init again, because the connection point is shared by all
							// events.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for RectDraged.
		public void add_RectDraged (_DCVdisplayEvents_RectDragedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					// The connection point is shared across all event kinds, so a RectDraged
					// registration made after, say, a MouseMove registration reuses the existing
					// connection point without another lookup.
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// One sink serves one delegate. Registering RectDraged and RectDrag handlers
				// creates two sinks and two separate Advise calls on the same connection point.
				pSink.m_RectDragedDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for RectDraged.
		public void remove_RectDraged (_DCVdisplayEvents_RectDragedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// The search runs in insertion order, so among duplicate RectDraged
						// registrations the earliest one is removed first.
						if (sink.m_RectDragedDelegate != null && (sink.m_RectDragedDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							if (cnt == 1)
							{
								// This release runs only when the list had a single entry, which
								// is the sink just unadvised. No remaining sink still depends on
								// the connection point.
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for CSChanged.
		public void add_CSChanged (_DCVdisplayEvents_CSChangedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// CSChanged registration takes the same path as the others: lock, ensure the
				// connection point exists, then advise a fresh sink.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// The handler is stored exactly as passed, with no null check. A null handler
				// still produces an advised sink, but remove_CSChanged can never match that sink
				// because its slot is null.
				pSink.m_CSChangedDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for CSChanged.
		public void remove_CSChanged (_DCVdisplayEvents_CSChangedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// Equality here is delegate equality, not reference identity. Passing a
						// newly created delegate for the same method and target removes the
						// registration.
						if (sink.m_CSChangedDelegate != null && (sink.m_CSChangedDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// The check uses the count captured before RemoveAt. Comparing with
							// the list's current Count would need the value 0 instead.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for CSClicked.
		public void add_CSClicked (_DCVdisplayEvents_CSClickedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// The connection point may have been released by an earlier remove_ call for any
				// event. This check then restores it before Advise.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				// Advise is called on the shared connection point; the server keeps its own
				// reference to the sink until Unadvise is called with this cookie.
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				pSink.m_CSClickedDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for CSClicked.
		public void remove_CSClicked (_DCVdisplayEvents_CSClickedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// The match tests only the CSClicked slot, so a sink for another event
						// that happens to wrap the same method is left alone.
						if (sink.m_CSClickedDelegate != null && (sink.m_CSClickedDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							// Unadvise tells the server to stop calling this sink. Other sinks
							// keep their cookies and stay advised.
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for EndDraw.
		public void add_EndDraw (_DCVdisplayEvents_EndDrawEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// Nothing here stops a handler from being added twice; each call to add_EndDraw
				// produces its own subscription.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// The sink's cookie is assigned before its delegate slot. Both are set before the
				// sink is published to the list, all while the lock is held.
				pSink.m_EndDrawDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for EndDraw.
		public void remove_EndDraw (_DCVdisplayEvents_EndDrawEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// A sink created by another add_ method keeps this slot empty, so the null
						// check short-circuits before Equals is called.
						if (sink.m_EndDrawDelegate != null && (sink.m_EndDrawDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// For example, with a single EndDraw handler registered, cnt is 1.
							// Removing it empties the list, releases the connection point and sets
							// both fields to null.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for LabelClicked.
		public void add_LabelClicked (_DCVdisplayEvents_LabelClickedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// KeyPress, KeyDown and LabelClicked registrations all share this one connection
				// point and one list; only the sink slot records which event a sink serves.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// The LabelClicked slot holds the caller's delegate, which is what
				// remove_LabelClicked compares against when searching the list.
				pSink.m_LabelClickedDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for LabelClicked.
		public void remove_LabelClicked (_DCVdisplayEvents_LabelClickedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// Removing a LabelClicked handler that was registered twice needs two
						// calls: each call takes out one matching sink and then stops.
						if (sink.m_LabelClickedDelegate != null && (sink.m_LabelClickedDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							if (cnt == 1)
							{
								// Released only when this was the last sink. Afterwards the class
								// holds no COM reference to the connection point, only to the
								// container from the constructor.
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for Click.
		public void add_Click (_DCVdisplayEvents_ClickEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// This is the same lazy setup as in every add_ method. If another registration
				// already exists, Init is skipped and the existing connection point is used.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				// The cookie comes back through an out parameter; the local initial value of 0 is
				// always overwritten when Advise succeeds.
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				pSink.m_ClickDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for Click.
		public void remove_Click (_DCVdisplayEvents_ClickEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// The Click slot is compared with the argument. Every other field on the
						// sink is ignored for this event.
						if (sink.m_ClickDelegate != null && (sink.m_ClickDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// With three Click handlers registered, removing them one by one takes
							// cnt from 3 to 2 to 1; only the third removal reaches this branch.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for DblClick.
		public void add_DblClick (_DCVdisplayEvents_DblClickEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// The instance lock is already held here. Init runs inside it, so no other add_ or
				// remove_ call sees a half-built state.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// Only the DblClick slot is filled; the same handler could also be registered
				// separately for Click, which would create another sink.
				pSink.m_DblClickDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for DblClick.
		public void remove_DblClick (_DCVdisplayEvents_DblClickEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// The first sink with an equal DblClick delegate wins. Its position in the
						// list depends on when it was added relative to all other events' sinks.
						if (sink.m_DblClickDelegate != null && (sink.m_DblClickDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							if (cnt == 1)
							{
								// The connection point wrapper's reference is dropped here, so a
								// later Unadvise on it would be impossible. Nulling the fields
								// below prevents any such use.
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for KeyDown.
		public void add_KeyDown (_DCVdisplayEvents_KeyDownEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// Before any registration m_ConnectionPoint is null, so the very first add_ call
				// of any kind, here KeyDown, triggers the lookup.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// This delegate is what remove_KeyDown matches on later; the cookie set just
				// before it is what that removal passes to Unadvise.
				pSink.m_KeyDownDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for KeyDown.
		public void remove_KeyDown (_DCVdisplayEvents_KeyDownEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// A sink advised for another event reaches this test too, but its KeyDown
						// slot is null, so the condition fails and the loop moves on.
						if (sink.m_KeyDownDelegate != null && (sink.m_KeyDownDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// Only when this was the sole registration is the connection point
							// released. Otherwise the remaining sinks keep receiving their events.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for KeyPress.
		public void add_KeyPress (_DCVdisplayEvents_KeyPressEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// KeyPress registration shares the instance lock with every other event, so it
				// waits if another thread is in the middle of any add_ or remove_ call.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				// If the server refuses the subscription, Advise throws before the cookie and
				// handler are stored, and the list is unchanged.
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				pSink.m_KeyPressDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for KeyPress.
		public void remove_KeyPress (_DCVdisplayEvents_KeyPressEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// Matching is by delegate equality on the KeyPress slot only; unrelated
						// sinks in the same list are passed over.
						if (sink.m_KeyPressDelegate != null && (sink.m_KeyPressDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// Worked case: one KeyPress and one KeyUp handler give cnt 2. Removing
							// the KeyPress handler keeps the connection point because the KeyUp
							// sink is still advised.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for KeyUp.
		public void add_KeyUp (_DCVdisplayEvents_KeyUpEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// The null test on the connection point, not on the list, decides whether setup is
				// needed; remove_ always clears the two together.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// The KeyUp slot carries the handler. The sink helper holds no reference back to
				// this provider.
				pSink.m_KeyUpDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for KeyUp.
		public void remove_KeyUp (_DCVdisplayEvents_KeyUpEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// Only a sink whose KeyUp slot equals the argument can be removed by this
						// method.
						if (sink.m_KeyUpDelegate != null && (sink.m_KeyUpDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// Continuing the two-handler case, removing the last remaining KeyUp
							// sink after the KeyPress one sees cnt 1 and tears down the connection
							// point.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for MouseDown.
		public void add_MouseDown (_DCVdisplayEvents_MouseDownEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// MouseDown setup is identical to the other events; the connection point is found
				// at most once per active period between teardowns.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// Each MouseDown registration stores its handler on its own sink, so callbacks for
				// separate registrations stay independent.
				pSink.m_MouseDownDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for MouseDown.
		public void remove_MouseDown (_DCVdisplayEvents_MouseDownEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// The condition reads the MouseDown slot first. Sinks for other events
						// fail the null test without a call to Equals.
						if (sink.m_MouseDownDelegate != null && (sink.m_MouseDownDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// This branch runs only for the last remaining sink of any kind, not
							// merely the last MouseDown sink.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for MouseUp.
		public void add_MouseUp (_DCVdisplayEvents_MouseUpEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// If this is the first registration since the last teardown, Init builds a new
				// list; sinks from before the teardown are not carried over.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// The MouseUp slot is set on a sink that is already advised. The sink enters the
				// list only after this, while the lock is still held.
				pSink.m_MouseUpDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for MouseUp.
		public void remove_MouseUp (_DCVdisplayEvents_MouseUpEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// A MouseUp handler that was never registered, or was already removed,
						// matches nothing, and the call changes no state.
						if (sink.m_MouseUpDelegate != null && (sink.m_MouseUpDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// The connection point is released only when cnt was 1, meaning no
							// sink for any event remains.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for LabelDrag.
		public void add_LabelDrag (_DCVdisplayEvents_LabelDragEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// LabelDrag registrations share the one connection point with every other event
				// supported by this class.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// One sink per LabelDrag handler. Registering the same handler again makes a
				// second subscription rather than being ignored.
				pSink.m_LabelDragDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for LabelDrag.
		public void remove_LabelDrag (_DCVdisplayEvents_LabelDragEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// The LabelDrag slot alone decides a match; comparing other slots is
						// unnecessary because each sink fills exactly one.
						if (sink.m_LabelDragDelegate != null && (sink.m_LabelDragDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// A release here affects every event: after it, all later
							// registrations of any kind go through Init first.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for LabelDraged.
		public void add_LabelDraged (_DCVdisplayEvents_LabelDragedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// A failed Init leaves m_ConnectionPoint null, so this check triggers the lookup
				// again on the next LabelDraged registration.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// The handler is kept on the sink, and the sink is kept in the list. Both stay
				// reachable until remove_LabelDraged takes this entry out.
				pSink.m_LabelDragedDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for LabelDraged.
		public void remove_LabelDraged (_DCVdisplayEvents_LabelDragedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// Of several equal LabelDraged delegates, the one registered earliest sits
						// at the lowest index and is removed first.
						if (sink.m_LabelDragedDelegate != null && (sink.m_LabelDragedDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// For example, removing the only LabelDraged handler while a MouseMove
							// handler is still registered gives cnt 2, so this branch is skipped.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for UserObjectClick.
		public void add_UserObjectClick (_DCVdisplayEvents_UserObjectClickEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// UserObjectClick registration follows the shared pattern: lock, lazy Init, one
				// new sink, Advise, record the cookie and handler, then add the sink to the list.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// The UserObjectClick slot is set here. The other slots are never written by this
				// method.
				pSink.m_UserObjectClickDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for UserObjectClick.
		public void remove_UserObjectClick (_DCVdisplayEvents_UserObjectClickEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// The null guard avoids calling Equals on an empty slot belonging to a
						// sink for another event.
						if (sink.m_UserObjectClickDelegate != null && (sink.m_UserObjectClickDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// The pre-removal count decides teardown; a value of 1 means the list
							// has just become empty.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for UserObjectDrag.
		public void add_UserObjectDrag (_DCVdisplayEvents_UserObjectDragEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// The lock is taken before this check, so concurrent UserObjectDrag registrations
				// do not race on the lazy setup.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// This stores the handler that remove_UserObjectDrag will compare against when the
				// caller unregisters.
				pSink.m_UserObjectDragDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for UserObjectDrag.
		public void remove_UserObjectDrag (_DCVdisplayEvents_UserObjectDragEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// Only the first matching UserObjectDrag sink is taken out; further equal
						// registrations remain advised.
						if (sink.m_UserObjectDragDelegate != null && (sink.m_UserObjectDragDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// With cnt 1 the removed sink was the only one, so no advised sink is
							// left when the connection point is released.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for UserObjectDraged.
		public void add_UserObjectDraged (_DCVdisplayEvents_UserObjectDragedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// The first registration after a full teardown repeats the FindConnectionPoint
				// lookup through Init.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// Exactly one delegate slot per sink is populated. Here it is UserObjectDraged,
				// and the matching remove_ checks that same slot.
				pSink.m_UserObjectDragedDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for UserObjectDraged.
		public void remove_UserObjectDraged (_DCVdisplayEvents_UserObjectDragedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// Equal delegates match even when they are different delegate objects,
						// because Delegate.Equals compares target and method.
						if (sink.m_UserObjectDragedDelegate != null && (sink.m_UserObjectDragedDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// The release and the nulling of both fields below happen together
							// under the lock, so no other call can see one field set and the other
							// cleared.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for MouseMove.
		public void add_MouseMove (_DCVdisplayEvents_MouseMoveEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// MouseMove handlers are advised like every other event. Each registration is a
				// separate Advise call on the shared connection point.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// The cookie on the sink is the one returned by the Advise call just made. The
				// handler goes into the MouseMove slot.
				pSink.m_MouseMoveDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for MouseMove.
		public void remove_MouseMove (_DCVdisplayEvents_MouseMoveEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// Removal looks only at the MouseMove slot. Passing a handler registered
						// for a different event removes nothing here.
						if (sink.m_MouseMoveDelegate != null && (sink.m_MouseMoveDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// For example, after three MouseMove adds and two removals, cnt is 1
							// on the third removal, so this branch frees the connection point.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for UserPaint.
		public void add_UserPaint (_DCVdisplayEvents_UserPaintEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// UserPaint setup goes through the same lazy Init. Once the connection point
				// exists, later adds skip straight to creating the sink.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// The UserPaint handler is kept on the sink just advised; the sink joins the list
				// on the next line, still under the lock.
				pSink.m_UserPaintDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for UserPaint.
		public void remove_UserPaint (_DCVdisplayEvents_UserPaintEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// The loop index doubles as the RemoveAt position. It is valid because the
						// list is not modified before the match is found.
						if (sink.m_UserPaintDelegate != null && (sink.m_UserPaintDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// Unadvise always precedes this check, so the last sink is
							// disconnected from the server before the connection point itself is
							// released.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for CVCError.
		public void add_CVCError (_DCVdisplayEvents_CVCErrorEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// CVCError handlers join the shared list like every other event; no event has its
				// own separate connection point.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// Only the CVCError slot is set; remove_CVCError is the one method that can later
				// find this sink.
				pSink.m_CVCErrorDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for CVCError.
		public void remove_CVCError (_DCVdisplayEvents_CVCErrorEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// A null or unregistered handler matches no sink and leaves the state
						// unchanged.
						if (sink.m_CVCErrorDelegate != null && (sink.m_CVCErrorDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// The count captured before removal is compared with 1; any larger
							// value leaves the connection point in place for the remaining sinks.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for OverlayObjectClick.
		public void add_OverlayObjectClick (_DCVdisplayEvents_OverlayObjectClickEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// OverlayObjectClick registration runs Init only when no connection point is held,
				// for example on a fresh instance or after the last removal.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// The handler sits in the OverlayObjectClick slot, and the cookie from Advise is
				// already on the sink.
				pSink.m_OverlayObjectClickDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for OverlayObjectClick.
		public void remove_OverlayObjectClick (_DCVdisplayEvents_OverlayObjectClickEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// The search reads each sink's OverlayObjectClick slot. Sinks registered
						// for other events leave it empty and are skipped.
						if (sink.m_OverlayObjectClickDelegate != null && (sink.m_OverlayObjectClickDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// This teardown branch runs only when the list held exactly one sink
							// before this removal.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for OverlayObjectDrag.
		public void add_OverlayObjectDrag (_DCVdisplayEvents_OverlayObjectDragEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// OverlayObjectDrag shares this lazy setup path with every other event in the
				// class.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// This delegate is the key later used by remove_OverlayObjectDrag; adding it twice
				// yields two keys of equal value.
				pSink.m_OverlayObjectDragDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for OverlayObjectDrag.
		public void remove_OverlayObjectDrag (_DCVdisplayEvents_OverlayObjectDragEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// The first equal delegate wins. Others with the same value stay in the
						// list and stay advised.
						if (sink.m_OverlayObjectDragDelegate != null && (sink.m_OverlayObjectDragDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// Example: with OverlayObjectDrag and LayoutChanged handlers
							// registered, cnt is 2, so removing the drag handler keeps the
							// connection point for LayoutChanged.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for OverlayObjectDraged.
		public void add_OverlayObjectDraged (_DCVdisplayEvents_OverlayObjectDragedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// The lock is held around setup and Advise, so a concurrent remove_ cannot release
				// the connection point between this check and the Advise call.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// OverlayObjectDraged gets its own sink; the slot set here is what the matching
				// remove_ compares.
				pSink.m_OverlayObjectDragedDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for OverlayObjectDraged.
		public void remove_OverlayObjectDraged (_DCVdisplayEvents_OverlayObjectDragedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// Only the OverlayObjectDraged slot is compared. The handler must equal
						// the delegate passed at registration.
						if (sink.m_OverlayObjectDragedDelegate != null && (sink.m_OverlayObjectDragedDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// Teardown happens once the final sink of any event has been
							// unadvised, here when cnt was 1.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for LayoutChanged.
		public void add_LayoutChanged (_DCVdisplayEvents_LayoutChangedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// LayoutChanged registration triggers Init only if no connection point is
				// currently held.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// The LayoutChanged slot stores the handler that the server's callbacks reach
				// through this sink.
				pSink.m_LayoutChangedDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for LayoutChanged.
		public void remove_LayoutChanged (_DCVdisplayEvents_LayoutChangedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// The null guard skips sinks for other events. Equals then matches the
						// caller's delegate by target and method.
						if (sink.m_LayoutChangedDelegate != null && (sink.m_LayoutChangedDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// Continuing the earlier example, once the OverlayObjectDrag handler
							// is gone, removing this last LayoutChanged sink sees cnt 1 and
							// releases the connection point.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for RubberDrag.
		public void add_RubberDrag (_DCVdisplayEvents_RubberDragEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// RubberDrag registration reuses the shared connection point, or builds it through
				// Init when none is held.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// The RubberDrag handler is attached to a sink that is already advised; it enters
				// the list next.
				pSink.m_RubberDragDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for RubberDrag.
		public void remove_RubberDrag (_DCVdisplayEvents_RubberDragEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// Only RubberDrag sinks can match here. The event named RubberDragged
						// below uses a separate slot and a separate remove_ method.
						if (sink.m_RubberDragDelegate != null && (sink.m_RubberDragDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// A value of 1 means this sink was the last of any event kind, so the
							// shared connection point can go.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Register delegate for RubberDragged.
		public void add_RubberDragged (_DCVdisplayEvents_RubberDraggedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// RubberDragged is the last event registered this way; its setup path is identical
				// to all the others.
				if (m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DCVdisplayEvents_SinkHelper pSink = new _DCVdisplayEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(pSink, out cookie);
				pSink.m_dwCookie = cookie;
				// The RubberDragged slot is distinct from the RubberDrag slot, so handlers for the
				// two events never match each other's removal.
				pSink.m_RubberDraggedDelegate = handler;
				this.m_aEventSinkHelpers.Add(pSink);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		// Unregister delegate for RubberDragged.
		public void remove_RubberDragged (_DCVdisplayEvents_RubberDraggedEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int cnt = this.m_aEventSinkHelpers.Count;
					for(int i = 0 ; i < cnt ; i += 1)
					{
						_DCVdisplayEvents_SinkHelper sink = (_DCVdisplayEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// The first sink whose RubberDragged delegate equals the argument is
						// removed; duplicates stay until removed by further calls.
						if (sink.m_RubberDraggedDelegate != null && (sink.m_RubberDraggedDelegate.Equals(handler)))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// Reaching this branch leaves the instance as it was after
							// construction: no connection point and no list. The next add_ starts
							// from Init again.
							if (cnt == 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;  
							}
							break;
						}
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
  
		// Constructor
		public _DCVdisplayEvents_EventProvider(object aContainer)
		{
			// The cast throws InvalidCastException if the object does not implement
			// IConnectionPointContainer. Nothing else is set up here; the connection point is
			// found on the first add_ call.
			this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)aContainer;
		}

		// IDisposable implementation
		public void Dispose()
		{
			// Runs Finalize through reflection now (C# does not allow calling it directly).
			// SuppressFinalize then keeps the runtime from running the finalizer again later.
			this.GetType().GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
			// Each call to Dispose invokes the reflected Finalize again, because SuppressFinalize
			// only stops the runtime's own finalizer call.
			System.GC.SuppressFinalize(this);
		}
	}

}
