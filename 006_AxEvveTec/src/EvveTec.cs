/*
 * Turns callbacks from a COM event interface into .NET events on a wrapper control. The
 * multicaster implements that interface. Each callback either packs its int argument into a small
 * argument object or creates an empty EventArgs when it has none. It then hands that to the
 * matching RaiseOn method on the parent control, with the parent as sender. The argument classes
 * and delegates give those events their typed signatures. The only state the multicaster holds is
 * its parent reference.
 */
namespace AxEvveTec
{
  using System;
  using System.Windows.Forms;
  using System.Runtime.InteropServices;

  using ComTypes = global::System.Runtime.InteropServices.ComTypes;

  /// <summary>
  /// Each of the five argument classes holds its callback's single int in a public field, set once
  /// by the constructor. Handlers read it directly as e.lID, and nothing in these classes stops a
  /// handler from changing it.
  /// </summary>
  public class _IGalretiaNextImageViewerControlEvents_OnLButtonDownEvent
  {
    public int lID;

    public _IGalretiaNextImageViewerControlEvents_OnLButtonDownEvent(int lID)
    {
      this.lID = lID;
    }
  }

  public class _IGalretiaNextImageViewerControlEvents_OnLButtonUpEvent
  {
    public int lID;

    public _IGalretiaNextImageViewerControlEvents_OnLButtonUpEvent(int lID)
    {
      this.lID = lID;
    }
  }

  public class _IGalretiaNextImageViewerControlEvents_OnMouseMoveEvent
  {
    public int lID;

    public _IGalretiaNextImageViewerControlEvents_OnMouseMoveEvent(int lID)
    {
      this.lID = lID;
    }
  }


  public class _IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEvent
  {
    public int lID;

    public _IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEvent(int lID)
    {
      this.lID = lID;
    }
  }

  public class _IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEvent
  {
    public int lID;

    public _IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEvent(int lID)
    {
      this.lID = lID;
    }
  }

  /// <summary>
  /// The parameter type of each delegate decides which argument class its handlers receive.
  /// </summary>
  public delegate void _IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEventHandler(object sender, _IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEvent e);
  public delegate void _IGalretiaNextImageViewerControlEvents_OnLButtonDownEventHandler(object sender, _IGalretiaNextImageViewerControlEvents_OnLButtonDownEvent e);
  public delegate void _IGalretiaNextImageViewerControlEvents_OnLButtonUpEventHandler(object sender, _IGalretiaNextImageViewerControlEvents_OnLButtonUpEvent e);
  public delegate void _IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEventHandler(object sender, _IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEvent e);
  public delegate void _IGalretiaNextImageViewerControlEvents_OnMouseMoveEventHandler(object sender, _IGalretiaNextImageViewerControlEvents_OnMouseMoveEvent e);

  /// <summary>
  /// ClassInterfaceType.None stops a class interface from being generated. COM clients then reach
  /// the object only through the interfaces it implements, here the event interface.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  public class AxGalretiaNextImageViewerControlEventMulticaster : EvveTec._IGalretiaNextImageViewerControlEvents
  {
    /// <summary>
    /// Must be non-null, because every callback dereferences it without a check. A null parent
    /// would throw NullReferenceException on the first event.
    /// </summary>
    private AxEvveTec.AxGalretiaNextImageViewerControl parent;

    public AxGalretiaNextImageViewerControlEventMulticaster(AxGalretiaNextImageViewerControl parent)
    {
       this.parent = parent;
    }

    /// <summary>
    /// Each callback with an int builds a fresh argument object per call. For example,
    /// OnLButtonDown(5) raises the parent's event with e.lID == 5 and sender == parent.
    /// </summary>
    public virtual void OnLButtonDown(int lID)
    {
      _IGalretiaNextImageViewerControlEvents_OnLButtonDownEvent e = new _IGalretiaNextImageViewerControlEvents_OnLButtonDownEvent(lID);
      parent.RaiseOnOnLButtonDown(parent, e);
    }
    
    public virtual void OnLButtonUp(int lID)
    {
      _IGalretiaNextImageViewerControlEvents_OnLButtonUpEvent e = new _IGalretiaNextImageViewerControlEvents_OnLButtonUpEvent(lID);
      parent.RaiseOnOnLButtonUp(parent, e);
    }

    public virtual void OnMouseMove(int lID)
    {
      _IGalretiaNextImageViewerControlEvents_OnMouseMoveEvent e = new _IGalretiaNextImageViewerControlEvents_OnMouseMoveEvent(lID);
      parent.RaiseOnOnMouseMove(parent, e);
    }

    /// <summary>
    /// The zoom, rotation, flip and scroll callbacks carry no data. Each sends a new empty
    /// EventArgs, so handlers learn only that the change happened.
    /// </summary>
    public virtual void OnZoomChanged()
    {
      System.EventArgs e = new System.EventArgs();
      parent.RaiseOnOnZoomChanged(parent, e);
    }

    public virtual void OnRotationChanged()
    {
      System.EventArgs e = new System.EventArgs();
      parent.RaiseOnOnRotationChanged(parent, e);
    }

    public virtual void OnFlipHorizontalChanged()
    {
      System.EventArgs e = new System.EventArgs();
      parent.RaiseOnOnFlipHorizontalChanged(parent, e);
    }

    public virtual void OnScrollChanged()
    {
      System.EventArgs e = new System.EventArgs();
      parent.RaiseOnOnScrollChanged(parent, e);
    }

    public virtual void OnActiveToolChanged(int lID)
    {
      _IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEvent e = new _IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEvent(lID);
      parent.RaiseOnOnActiveToolChanged(parent, e);
    }

    /// <summary>
    /// Like the other callbacks with an int, this one passes its value through unchanged; the
    /// multicaster neither validates nor filters it.
    /// </summary>
    public virtual void OnLastActiveFrameToolChanged(int lID)
    {
      _IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEvent e = new _IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEvent(lID);
      parent.RaiseOnOnLastActiveFrameToolChanged(parent, e);
    }
  }
}
