/*
 * Connects .NET delegates to a COM object's outgoing event interface through the connection-point
 * mechanism. The event provider wraps an object cast to IConnectionPointContainer and finds the
 * connection point for one interface ID on the first subscription. For every handler added, it
 * creates a separate sink helper, registers it with Advise, and keeps it in a list along with the
 * cookie Advise returned. When the COM source calls an event method on a sink, the sink forwards
 * the call to the one delegate it holds and ignores the other events. Removing a handler finds its
 * sink and unregisters it with Unadvise; once the list is empty the connection point is released,
 * so the next add starts over with Init. All subscription changes run under a lock on the provider
 * instance.
 */
using System;
using System.Runtime.InteropServices;
namespace EvveTec
{
	/// <summary>
	/// These attributes hide the type in type-library browsers and stop COM interop from producing
	/// a class interface. COM callers therefore reach the sink only through the event interface it
	/// implements.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IGalretiaNextImageViewerControlEvents_SinkHelper : _IGalretiaNextImageViewerControlEvents
	{
		/// <summary>
		/// The provider's add methods set one of these nine delegate fields on each new sink they
		/// create. The other eight stay null, and the event methods tied to them do nothing on that
		/// sink.
		/// </summary>
		public _IGalretiaNextImageViewerControlEvents_OnLButtonDownEventHandler m_OnLButtonDownDelegate;

		public _IGalretiaNextImageViewerControlEvents_OnLButtonUpEventHandler m_OnLButtonUpDelegate;

		public _IGalretiaNextImageViewerControlEvents_OnMouseMoveEventHandler m_OnMouseMoveDelegate;

		public _IGalretiaNextImageViewerControlEvents_OnZoomChangedEventHandler m_OnZoomChangedDelegate;

		public _IGalretiaNextImageViewerControlEvents_OnRotationChangedEventHandler m_OnRotationChangedDelegate;

		public _IGalretiaNextImageViewerControlEvents_OnFlipHorizontalChangedEventHandler m_OnFlipHorizontalChangedDelegate;

		public _IGalretiaNextImageViewerControlEvents_OnScrollChangedEventHandler m_OnScrollChangedDelegate;

		public _IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEventHandler m_OnActiveToolChangedDelegate;

		public _IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEventHandler m_OnLastActiveFrameToolChangedDelegate;

		/// <summary>
		/// Holds the cookie that IConnectionPoint.Advise returned for this sink. The remove methods
		/// pass it to Unadvise, so it must stay equal to the value Advise produced.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// Starts with cookie 0 and every delegate null. The provider fills in the cookie and one
		/// delegate after Advise returns.
		/// </summary>
		internal _IGalretiaNextImageViewerControlEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_OnLButtonDownDelegate = null;
			m_OnLButtonUpDelegate = null;
			m_OnMouseMoveDelegate = null;
			m_OnZoomChangedDelegate = null;
			m_OnRotationChangedDelegate = null;
			m_OnFlipHorizontalChangedDelegate = null;
			m_OnScrollChangedDelegate = null;
			m_OnActiveToolChangedDelegate = null;
			m_OnLastActiveFrameToolChangedDelegate = null;
		}

		/// <summary>
		/// The source calls this method on every advised sink, since each sink implements the whole
		/// interface. With sinks for button-down, zoom and scroll handlers, all three receive the
		/// call and only the button-down sink forwards the ID.
		/// </summary>
		public void OnLButtonDown(int lID)
		{
			// The null check lets sinks created for other events ignore this call instead of
			// throwing a NullReferenceException.
			if (m_OnLButtonDownDelegate != null)
			{
				m_OnLButtonDownDelegate(lID);
			}
		}

		/// <summary>
		/// Same forwarding as the button-down method; the ID argument reaches the handler
		/// unchanged.
		/// </summary>
		public void OnLButtonUp(int lID)
		{
			if (m_OnLButtonUpDelegate != null)
			{
				m_OnLButtonUpDelegate(lID);
			}
		}

		/// <summary>
		/// Passes the source's ID straight through; the sink neither reads nor checks it.
		/// </summary>
		public void OnMouseMove(int lID)
		{
			if (m_OnMouseMoveDelegate != null)
			{
				m_OnMouseMoveDelegate(lID);
			}
		}

		/// <summary>
		/// Events without parameters tell the handler only that the change happened; the sink adds
		/// no data of its own.
		/// </summary>
		public void OnZoomChanged()
		{
			if (m_OnZoomChangedDelegate != null)
			{
				m_OnZoomChangedDelegate();
			}
		}

		/// <summary>
		/// Invokes the rotation delegate when this sink was created for it, and otherwise returns
		/// at once.
		/// </summary>
		public void OnRotationChanged()
		{
			if (m_OnRotationChangedDelegate != null)
			{
				m_OnRotationChangedDelegate();
			}
		}

		/// <summary>
		/// Invokes the flip delegate when this sink was created for it, and otherwise returns at
		/// once.
		/// </summary>
		public void OnFlipHorizontalChanged()
		{
			if (m_OnFlipHorizontalChangedDelegate != null)
			{
				m_OnFlipHorizontalChangedDelegate();
			}
		}

		/// <summary>
		/// Invokes the scroll delegate when this sink was created for it, and otherwise returns at
		/// once.
		/// </summary>
		public void OnScrollChanged()
		{
			if (m_OnScrollChangedDelegate != null)
			{
				m_OnScrollChangedDelegate();
			}
		}

		/// <summary>
		/// The tool value is passed on as a plain int, with no range check or mapping in the sink.
		/// </summary>
		public void OnActiveToolChanged(int Tool)
		{
			if (m_OnActiveToolChangedDelegate != null)
			{
				m_OnActiveToolChangedDelegate(Tool);
			}
		}

		/// <summary>
		/// Forwards the tool value unchanged, exactly as the active-tool method does.
		/// </summary>
		public void OnLastActiveFrameToolChanged(int Tool)
		{
			if (m_OnLastActiveFrameToolChangedDelegate != null)
			{
				m_OnLastActiveFrameToolChangedDelegate(Tool);
			}
		}
	}
	internal sealed partial class _IGalretiaNextImageViewerControlEvents_EventProvider : _IGalretiaNextImageViewerControlEvents_Event, IDisposable
	{
		/// <summary>
		/// Source object supplied to the constructor and kept for the provider's lifetime. Init
		/// queries it each time the connection point has to be found again after the last removal.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

		/// <summary>
		/// Holds one entry per successful add, in subscription order. It is null before the first
		/// add and again after the last sink is removed, which the remove methods treat as nothing
		/// subscribed.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// Null until the first add and again after the last removal. The add methods use null as
		/// the signal to run Init.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Finds the connection point for the event interface whose ID is built below, and starts a
		/// fresh, empty sink list. It is called only from add methods, while the provider's lock is
		/// held.
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint ppCP = null;
			// The Guid(byte[]) constructor needs exactly 16 bytes, taken in the Guid's own byte
			// order.
			Guid riid = new Guid(new byte[16]
			{
				100, 230, 227, 156, 178, 237, 13, 72, 157, 234,
				35, 254, 180, 107, 73, 247
			});
			// A failure result from FindConnectionPoint surfaces as an exception. Init then
			// throws, the calling add releases the lock in its finally block, and the connection
			// point stays null so a later add tries again.
			m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
			m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)(object)ppCP;
			// Replacing the list here is what revives the provider after a removal emptied it and
			// set the list to null.
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Each call creates and advises a new sink, even for a handler that is already subscribed.
		/// Adding the same handler twice makes the source call it twice per event, and it takes two
		/// removes to undo. The steps run in order: Init first, because Advise needs the connection
		/// point, and the list add last, so a failed Advise records nothing.
		/// </summary>
		public void add_OnLButtonDown(_IGalretiaNextImageViewerControlEvents_OnLButtonDownEventHandler handler)
		{
			// Monitor.Enter sets this flag only once the lock is actually held. The finally block
			// therefore exits the monitor only when it was entered.
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					// Runs on the first subscription, and again after a removal has released the
					// connection point.
					Init();
				}
				_IGalretiaNextImageViewerControlEvents_SinkHelper galretiaNextImageViewerControlEvents_SinkHelper = new _IGalretiaNextImageViewerControlEvents_SinkHelper();
				int pdwCookie = 0;
				// Advise hands the sink to the COM source and returns its cookie. If Advise
				// throws, the sink is never stored and the finally block still releases the lock.
				m_ConnectionPoint.Advise(galretiaNextImageViewerControlEvents_SinkHelper, out pdwCookie);
				galretiaNextImageViewerControlEvents_SinkHelper.m_dwCookie = pdwCookie;
				// The delegate is assigned after Advise, so the new sink ignores this event until
				// this line runs.
				galretiaNextImageViewerControlEvents_SinkHelper.m_OnLButtonDownDelegate = handler;
				// The list keeps the sink and its cookie reachable, so the matching remove can
				// find it and call Unadvise.
				m_aEventSinkHelpers.Add(galretiaNextImageViewerControlEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Scans the sinks from the front and removes only the first whose button-down delegate
		/// equals the handler, so one call undoes one add. A handler that was never added, or a
		/// call made when nothing is subscribed, changes nothing.
		/// </summary>
		public void remove_OnLButtonDown(_IGalretiaNextImageViewerControlEvents_OnLButtonDownEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					// The count is read before RemoveAt, so count == 1 in the match branch means
					// the list has just become empty.
					int count = m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_IGalretiaNextImageViewerControlEvents_SinkHelper galretiaNextImageViewerControlEvents_SinkHelper = (_IGalretiaNextImageViewerControlEvents_SinkHelper)m_aEventSinkHelpers[num];
							// Delegate Equals compares target and method, so a new delegate built
							// from the same method on the same instance still matches. Sinks
							// created for other events have null here and are skipped.
							if (galretiaNextImageViewerControlEvents_SinkHelper.m_OnLButtonDownDelegate != null && galretiaNextImageViewerControlEvents_SinkHelper.m_OnLButtonDownDelegate.Equals(handler))
							{
								// Removing from the list while indexing it is harmless here,
								// because the loop breaks right after the match.
								m_aEventSinkHelpers.RemoveAt(num);
								// Unadvise with the stored cookie stops the source from calling
								// this sink.
								m_ConnectionPoint.Unadvise(galretiaNextImageViewerControlEvents_SinkHelper.m_dwCookie);
								// For example, with two sinks the first removal sees count 2 and
								// keeps the connection point. The second removal sees count 1 and
								// releases it.
								if (count == 1)
								{
									// Releases the runtime wrapper's reference to the connection
									// point. Nulling both fields then makes the next add run Init
									// and the next remove return early.
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							num++;
							// Ends the scan after the last index. With count 3 and no match,
							// indexes 0, 1 and 2 are visited and nothing changes.
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Same steps as the button-down add, but the handler goes into the sink's button-up field.
		/// Sinks for every event share the one connection point and the one list.
		/// </summary>
		public void add_OnLButtonUp(_IGalretiaNextImageViewerControlEvents_OnLButtonUpEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IGalretiaNextImageViewerControlEvents_SinkHelper galretiaNextImageViewerControlEvents_SinkHelper = new _IGalretiaNextImageViewerControlEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(galretiaNextImageViewerControlEvents_SinkHelper, out pdwCookie);
				galretiaNextImageViewerControlEvents_SinkHelper.m_dwCookie = pdwCookie;
				galretiaNextImageViewerControlEvents_SinkHelper.m_OnLButtonUpDelegate = handler;
				m_aEventSinkHelpers.Add(galretiaNextImageViewerControlEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Matches only on the button-up field, so sinks created for any other event are passed
		/// over even when they hold the same method.
		/// </summary>
		public void remove_OnLButtonUp(_IGalretiaNextImageViewerControlEvents_OnLButtonUpEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_IGalretiaNextImageViewerControlEvents_SinkHelper galretiaNextImageViewerControlEvents_SinkHelper = (_IGalretiaNextImageViewerControlEvents_SinkHelper)m_aEventSinkHelpers[num];
							if (galretiaNextImageViewerControlEvents_SinkHelper.m_OnLButtonUpDelegate != null && galretiaNextImageViewerControlEvents_SinkHelper.m_OnLButtonUpDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(num);
								m_ConnectionPoint.Unadvise(galretiaNextImageViewerControlEvents_SinkHelper.m_dwCookie);
								// Whichever event's removal empties the shared list releases the
								// connection point. This holds, for instance, after adding one
								// button-down and one button-up handler and removing both in
								// either order.
								if (count == 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							num++;
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Subscribes a mouse-move handler with its own sink and cookie, following the same lock,
		/// Init and Advise order as the other adds.
		/// </summary>
		public void add_OnMouseMove(_IGalretiaNextImageViewerControlEvents_OnMouseMoveEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IGalretiaNextImageViewerControlEvents_SinkHelper galretiaNextImageViewerControlEvents_SinkHelper = new _IGalretiaNextImageViewerControlEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(galretiaNextImageViewerControlEvents_SinkHelper, out pdwCookie);
				galretiaNextImageViewerControlEvents_SinkHelper.m_dwCookie = pdwCookie;
				galretiaNextImageViewerControlEvents_SinkHelper.m_OnMouseMoveDelegate = handler;
				m_aEventSinkHelpers.Add(galretiaNextImageViewerControlEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Undoes one mouse-move subscription. Calling it for a handler that is not subscribed
		/// leaves the list and the connection point untouched.
		/// </summary>
		public void remove_OnMouseMove(_IGalretiaNextImageViewerControlEvents_OnMouseMoveEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_IGalretiaNextImageViewerControlEvents_SinkHelper galretiaNextImageViewerControlEvents_SinkHelper = (_IGalretiaNextImageViewerControlEvents_SinkHelper)m_aEventSinkHelpers[num];
							if (galretiaNextImageViewerControlEvents_SinkHelper.m_OnMouseMoveDelegate != null && galretiaNextImageViewerControlEvents_SinkHelper.m_OnMouseMoveDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(num);
								m_ConnectionPoint.Unadvise(galretiaNextImageViewerControlEvents_SinkHelper.m_dwCookie);
								if (count == 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							num++;
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Subscribes a zoom handler. The parameterless delegate is stored only on the new sink,
		/// not on any existing one.
		/// </summary>
		public void add_OnZoomChanged(_IGalretiaNextImageViewerControlEvents_OnZoomChangedEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IGalretiaNextImageViewerControlEvents_SinkHelper galretiaNextImageViewerControlEvents_SinkHelper = new _IGalretiaNextImageViewerControlEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(galretiaNextImageViewerControlEvents_SinkHelper, out pdwCookie);
				galretiaNextImageViewerControlEvents_SinkHelper.m_dwCookie = pdwCookie;
				galretiaNextImageViewerControlEvents_SinkHelper.m_OnZoomChangedDelegate = handler;
				m_aEventSinkHelpers.Add(galretiaNextImageViewerControlEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Scans for the first sink whose zoom field equals the handler, then unregisters it and
		/// drops it from the list.
		/// </summary>
		public void remove_OnZoomChanged(_IGalretiaNextImageViewerControlEvents_OnZoomChangedEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_IGalretiaNextImageViewerControlEvents_SinkHelper galretiaNextImageViewerControlEvents_SinkHelper = (_IGalretiaNextImageViewerControlEvents_SinkHelper)m_aEventSinkHelpers[num];
							if (galretiaNextImageViewerControlEvents_SinkHelper.m_OnZoomChangedDelegate != null && galretiaNextImageViewerControlEvents_SinkHelper.m_OnZoomChangedDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(num);
								m_ConnectionPoint.Unadvise(galretiaNextImageViewerControlEvents_SinkHelper.m_dwCookie);
								if (count == 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							num++;
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Subscribes a rotation handler with its own advised sink. A failure in Init or Advise
		/// propagates to the caller with the lock released.
		/// </summary>
		public void add_OnRotationChanged(_IGalretiaNextImageViewerControlEvents_OnRotationChangedEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IGalretiaNextImageViewerControlEvents_SinkHelper galretiaNextImageViewerControlEvents_SinkHelper = new _IGalretiaNextImageViewerControlEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(galretiaNextImageViewerControlEvents_SinkHelper, out pdwCookie);
				galretiaNextImageViewerControlEvents_SinkHelper.m_dwCookie = pdwCookie;
				galretiaNextImageViewerControlEvents_SinkHelper.m_OnRotationChangedDelegate = handler;
				m_aEventSinkHelpers.Add(galretiaNextImageViewerControlEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Removes the first matching rotation sink. The connection point is released only when
		/// that sink was the last entry in the list.
		/// </summary>
		public void remove_OnRotationChanged(_IGalretiaNextImageViewerControlEvents_OnRotationChangedEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_IGalretiaNextImageViewerControlEvents_SinkHelper galretiaNextImageViewerControlEvents_SinkHelper = (_IGalretiaNextImageViewerControlEvents_SinkHelper)m_aEventSinkHelpers[num];
							if (galretiaNextImageViewerControlEvents_SinkHelper.m_OnRotationChangedDelegate != null && galretiaNextImageViewerControlEvents_SinkHelper.m_OnRotationChangedDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(num);
								m_ConnectionPoint.Unadvise(galretiaNextImageViewerControlEvents_SinkHelper.m_dwCookie);
								if (count == 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							num++;
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Subscribes a horizontal-flip handler through a new sink, registered with the shared
		/// connection point.
		/// </summary>
		public void add_OnFlipHorizontalChanged(_IGalretiaNextImageViewerControlEvents_OnFlipHorizontalChangedEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IGalretiaNextImageViewerControlEvents_SinkHelper galretiaNextImageViewerControlEvents_SinkHelper = new _IGalretiaNextImageViewerControlEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(galretiaNextImageViewerControlEvents_SinkHelper, out pdwCookie);
				galretiaNextImageViewerControlEvents_SinkHelper.m_dwCookie = pdwCookie;
				galretiaNextImageViewerControlEvents_SinkHelper.m_OnFlipHorizontalChangedDelegate = handler;
				m_aEventSinkHelpers.Add(galretiaNextImageViewerControlEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Removes the first matching horizontal-flip sink and calls Unadvise with its cookie.
		/// </summary>
		public void remove_OnFlipHorizontalChanged(_IGalretiaNextImageViewerControlEvents_OnFlipHorizontalChangedEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_IGalretiaNextImageViewerControlEvents_SinkHelper galretiaNextImageViewerControlEvents_SinkHelper = (_IGalretiaNextImageViewerControlEvents_SinkHelper)m_aEventSinkHelpers[num];
							if (galretiaNextImageViewerControlEvents_SinkHelper.m_OnFlipHorizontalChangedDelegate != null && galretiaNextImageViewerControlEvents_SinkHelper.m_OnFlipHorizontalChangedDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(num);
								m_ConnectionPoint.Unadvise(galretiaNextImageViewerControlEvents_SinkHelper.m_dwCookie);
								if (count == 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							num++;
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Subscribes a scroll handler. Each call adds one more sink to the shared list.
		/// </summary>
		public void add_OnScrollChanged(_IGalretiaNextImageViewerControlEvents_OnScrollChangedEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IGalretiaNextImageViewerControlEvents_SinkHelper galretiaNextImageViewerControlEvents_SinkHelper = new _IGalretiaNextImageViewerControlEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(galretiaNextImageViewerControlEvents_SinkHelper, out pdwCookie);
				galretiaNextImageViewerControlEvents_SinkHelper.m_dwCookie = pdwCookie;
				galretiaNextImageViewerControlEvents_SinkHelper.m_OnScrollChangedDelegate = handler;
				m_aEventSinkHelpers.Add(galretiaNextImageViewerControlEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Removes one scroll subscription. Later sinks holding the same handler stay registered
		/// until further removes.
		/// </summary>
		public void remove_OnScrollChanged(_IGalretiaNextImageViewerControlEvents_OnScrollChangedEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_IGalretiaNextImageViewerControlEvents_SinkHelper galretiaNextImageViewerControlEvents_SinkHelper = (_IGalretiaNextImageViewerControlEvents_SinkHelper)m_aEventSinkHelpers[num];
							if (galretiaNextImageViewerControlEvents_SinkHelper.m_OnScrollChangedDelegate != null && galretiaNextImageViewerControlEvents_SinkHelper.m_OnScrollChangedDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(num);
								m_ConnectionPoint.Unadvise(galretiaNextImageViewerControlEvents_SinkHelper.m_dwCookie);
								if (count == 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							num++;
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Subscribes an active-tool handler, and the sink will pass the int tool value straight to
		/// it.
		/// </summary>
		public void add_OnActiveToolChanged(_IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IGalretiaNextImageViewerControlEvents_SinkHelper galretiaNextImageViewerControlEvents_SinkHelper = new _IGalretiaNextImageViewerControlEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(galretiaNextImageViewerControlEvents_SinkHelper, out pdwCookie);
				galretiaNextImageViewerControlEvents_SinkHelper.m_dwCookie = pdwCookie;
				galretiaNextImageViewerControlEvents_SinkHelper.m_OnActiveToolChangedDelegate = handler;
				m_aEventSinkHelpers.Add(galretiaNextImageViewerControlEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Removes the first sink whose active-tool field equals the handler. Equality depends on
		/// the delegate, not on which sink was added last.
		/// </summary>
		public void remove_OnActiveToolChanged(_IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_IGalretiaNextImageViewerControlEvents_SinkHelper galretiaNextImageViewerControlEvents_SinkHelper = (_IGalretiaNextImageViewerControlEvents_SinkHelper)m_aEventSinkHelpers[num];
							if (galretiaNextImageViewerControlEvents_SinkHelper.m_OnActiveToolChangedDelegate != null && galretiaNextImageViewerControlEvents_SinkHelper.m_OnActiveToolChangedDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(num);
								m_ConnectionPoint.Unadvise(galretiaNextImageViewerControlEvents_SinkHelper.m_dwCookie);
								if (count == 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							num++;
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Subscribes a handler for the last-active-frame-tool event with its own sink and cookie.
		/// </summary>
		public void add_OnLastActiveFrameToolChanged(_IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IGalretiaNextImageViewerControlEvents_SinkHelper galretiaNextImageViewerControlEvents_SinkHelper = new _IGalretiaNextImageViewerControlEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(galretiaNextImageViewerControlEvents_SinkHelper, out pdwCookie);
				galretiaNextImageViewerControlEvents_SinkHelper.m_dwCookie = pdwCookie;
				galretiaNextImageViewerControlEvents_SinkHelper.m_OnLastActiveFrameToolChangedDelegate = handler;
				m_aEventSinkHelpers.Add(galretiaNextImageViewerControlEvents_SinkHelper);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Removes the first matching sink for this event. As in every remove, emptying the list
		/// releases the connection point and clears both fields.
		/// </summary>
		public void remove_OnLastActiveFrameToolChanged(_IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(this, ref lockTaken);
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_IGalretiaNextImageViewerControlEvents_SinkHelper galretiaNextImageViewerControlEvents_SinkHelper = (_IGalretiaNextImageViewerControlEvents_SinkHelper)m_aEventSinkHelpers[num];
							if (galretiaNextImageViewerControlEvents_SinkHelper.m_OnLastActiveFrameToolChangedDelegate != null && galretiaNextImageViewerControlEvents_SinkHelper.m_OnLastActiveFrameToolChangedDelegate.Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(num);
								m_ConnectionPoint.Unadvise(galretiaNextImageViewerControlEvents_SinkHelper.m_dwCookie);
								if (count == 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							num++;
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Casting to IConnectionPointContainer throws InvalidCastException if the object does not
		/// expose that interface. No connection point is looked up until the first add.
		/// </summary>
		public _IGalretiaNextImageViewerControlEvents_EventProvider(object connectionPointContainer)
		{
			m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)connectionPointContainer;
		}

		/// <summary>
		/// Calls Finalize on this instance, then GC.SuppressFinalize, so the runtime does not run
		/// the finalizer again when the object is collected.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
}
