/*
 * Wraps an ActiveX image viewer in a Windows Forms AxHost, so managed code can set its view state,
 * add and query overlay tools, and receive its events. The constructor hands the class id to
 * AxHost, which creates the COM object. AxHost then calls AttachInterfaces, which stores the typed
 * interface in ocx, and CreateSink, which connects eventMulticaster to the control's event
 * interface through a connection point cookie. Every public property and method forwards to ocx
 * and throws InvalidActiveXStateException while ocx is null, except Enabled, which falls back to
 * the AxHost value. The internal RaiseOnOn* methods invoke whatever delegate lists the public
 * event accessors have built, and DetachSink breaks the event connection.
 */
namespace AxEvveTec
{
    using EvveTec;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    ///NextImageViewer Control
    /// </summary>
    [AxHost.ClsidAttribute("{9f62f998-bca2-4f78-bc93-a062dad54886}")]
    [DefaultEvent("OnLButtonDown")]
    [DesignTimeVisible(true)]
    public class AxGalretiaNextImageViewerControl : AxHost
    {
        /// <summary>
        /// Typed view of the COM object, assigned only in AttachInterfaces. Every forwarding member
        /// tests this one field, so its null state decides whether a call reaches the control or
        /// throws.
        /// </summary>
        private IGalretiaNextImageViewerControl ocx;
        
        /// <summary>
        /// The sink object registered with the control's connection point. It is built with this
        /// wrapper as its constructor argument and is replaced on each CreateSink call.
        /// </summary>
        private AxGalretiaNextImageViewerControlEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Holds the live connection between eventMulticaster and the control, so DetachSink can
        /// undo it. A later CreateSink call overwrites it.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        
        /// <summary>
        /// The class id string without braces is the same one named in the ClsidAttribute, and
        /// AxHost uses it to create the ActiveX instance. Nothing here sets ocx; it gets a value
        /// only when AxHost later calls AttachInterfaces, so reading or writing most members right
        /// after construction throws.
        /// </summary>
        public AxGalretiaNextImageViewerControl() : 
                base("9f62f998-bca2-4f78-bc93-a062dad54886")
        {
        }
        
        /// <summary>
        ///Background window color
        /// </summary>
        [DispId(1000)]
        [ComAliasName("System.UInt32")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.Drawing.Color colorBackgroundWindow
        {
            // Reads the uint OLE color from the control and converts it with AxHost's
            // GetColorFromOleColor. An OLE color keeps red in the low byte, so 0x000000FF comes
            // back as red, and 0x00FF0000 comes back as blue.
            get
            {
                // The guard runs before any COM call. With ocx null, the getter throws
                // InvalidActiveXStateException naming this property and PropertyGet, rather than
                // failing with a NullReferenceException on the next line.
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("colorBackgroundWindow", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.colorBackgroundWindow);
            }
            // GetOleColorFromColor drops alpha, so Color.FromArgb(128, 255, 0, 0) and opaque red
            // both become 0x000000FF. A system color such as SystemColors.Window becomes a
            // system-color code with the high bit set, not an RGB triple.
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("colorBackgroundWindow", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.colorBackgroundWindow = GetOleColorFromColor(value);
            }
        }

        /// <summary>
        ///Image background color
        /// </summary>
        [DispId(1001)]
        [ComAliasName("System.UInt32")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.Drawing.Color colorBackgroundImage
        {
            // Uses the same conversion pair as colorBackgroundWindow, but has its own dispatch id,
            // so it is a separate property on the control.
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("colorBackgroundImage", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.colorBackgroundImage);
            }
            // Alpha never reaches the control, because the setter converts through
            // GetOleColorFromColor before the COM write.
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("colorBackgroundImage", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.colorBackgroundImage = GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// Bindable exposes Zoom to data binding. Hidden keeps the designer from writing it into
        /// generated initialization code, so a zoom value has to be set at run time once ocx
        /// exists.
        /// </summary>
        [Bindable(true)]
        [DispId(1002)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double Zoom
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Zoom", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The double comes straight from the control with no caching in this wrapper, so
                // each read is a fresh COM call.
                return this.ocx.Zoom;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Zoom", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // No range check happens here; zero, negative or very large values go to the
                // control unchanged. Nothing in this setter calls RaiseOnOnZoomChanged.
                ocx.Zoom = value;
            }
        }

        /// <summary>
        /// The raw double carries rotation in whatever unit the control uses; this wrapper neither
        /// normalizes nor limits it.
        /// </summary>
        [DispId(1003)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double Rotation
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Rotation", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Rotation;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Rotation", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // As with Zoom, this setter does not call RaiseOnOnRotationChanged itself.
                ocx.Rotation = value;
            }
        }
        
        /// <summary>
        ///Horizontal Image Flip
        /// </summary>
        [DispId(1004)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool FlipHorizontal
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FlipHorizontal", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.FlipHorizontal;
            }
            // The bool crosses to the control as given. This setter does not call
            // RaiseOnOnFlipHorizontalChanged.
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FlipHorizontal", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.FlipHorizontal = value;
            }
        }

        /// <summary>
        /// Like every property here, this keeps no cached copy. A value set before ocx exists is
        /// not remembered for later; the set throws instead.
        /// </summary>
        [DispId(1005)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool AutoZoomExtents
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AutoZoomExtents", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AutoZoomExtents;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AutoZoomExtents", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.AutoZoomExtents = value;
            }
        }

        /// <summary>
        /// Plain bool pass-through with the same null guard as the other flags.
        /// </summary>
        [DispId(1006)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool AutoCenterImage
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AutoCenterImage", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AutoCenterImage;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AutoCenterImage", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.AutoCenterImage = value;
            }
        }
        
        /// <summary>
        ///Image Full Width
        /// </summary>
        [DispId(1007)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int ImageFullWidth
        {
            // Get-only. This wrapper offers no way to assign the image width.
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ImageFullWidth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ImageFullWidth;
            }
        }
        
        /// <summary>
        ///Image Full Height
        /// </summary>
        [DispId(1008)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int ImageFullHeight
        {
            // Read separately from ImageFullWidth; each access is its own call into the control.
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ImageFullHeight", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ImageFullHeight;
            }
        }

        /// <summary>
        /// Get-only integer from the control. The wrapper attaches no meaning to the number and
        /// does no mapping.
        /// </summary>
        [DispId(1013)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int ImageID
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ImageID", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ImageID;
            }
        }

        /// <summary>
        /// A plain int crosses here, not an enum, and the setter forwards any value.
        /// </summary>
        [DispId(1014)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int LeftClickCenterTool
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("LeftClickCenterTool", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.LeftClickCenterTool;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("LeftClickCenterTool", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.LeftClickCenterTool = value;
            }
        }

        /// <summary>
        ///The ToolID of the Active Tool
        /// </summary>
        [DispId(1015)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int ActiveTool
        {
            // The setter forwards any int without checking that a tool with that id was added or
            // still exists.
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ActiveTool", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ActiveTool;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ActiveTool", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ActiveTool = value;
            }
        }

        /// <summary>
        ///The Last Active Frame tool
        /// </summary>
        [DispId(1016)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int LastActiveFrameTool
        {
            // Get-only in this wrapper; only the control can change it.
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("LastActiveFrameTool", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.LastActiveFrameTool;
            }
        }

        /// <summary>
        ///Automatically Update Cursor
        /// </summary>
        [DispId(1017)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool AutoCursorUpdate
        {
            // Bool pass-through; reads and writes go straight to ocx.
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AutoCursorUpdate", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AutoCursorUpdate;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AutoCursorUpdate", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.AutoCursorUpdate = value;
            }
        }

        /// <summary>
        /// Typed as the control's cursor enum, so callers pick from its members rather than passing
        /// raw ints. The value crosses COM unchanged.
        /// </summary>
        [DispId(1018)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual EvveTec.eGalretiaNextImageViewer_Cursor CurrentCursor
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CurrentCursor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CurrentCursor;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CurrentCursor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.CurrentCursor = value;
            }
        }
        
        /// <summary>
        ///Width of the Viewport in pixels
        /// </summary>
        [DispId(1019)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int ViewerWidth
        {
            // Read from the control rather than from the Control.Width inherited through AxHost;
            // the two come through different paths.
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ViewerWidth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ViewerWidth;
            }
        }
        
        /// <summary>
        ///Height of the Viewport in pixels
        /// </summary>
        [DispId(1020)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int ViewerHeight
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ViewerHeight", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ViewerHeight;
            }
        }

        /// <summary>
        /// No check keeps SampleZoomLow below SampleZoomHigh. Because the two are set by separate
        /// calls, the pair can be in either order between those calls.
        /// </summary>
        [DispId(1021)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double SampleZoomLow
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("SampleZoomLow", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SampleZoomLow;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("SampleZoomLow", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.SampleZoomLow = value;
            }
        }

        /// <summary>
        /// Independent of SampleZoomLow in this wrapper; each setter writes only its own value.
        /// </summary>
        [DispId(1022)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double SampleZoomHigh
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("SampleZoomHigh", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SampleZoomHigh;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("SampleZoomHigh", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.SampleZoomHigh = value;
            }
        }

        /// <summary>
        ///Tool Image Render Mode Property
        /// </summary>
        [DispId(1023)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual EvveTec.eGalretiaNextImageViewer_ToolImageMode ToolImageMode
        {
            // Enum pass-through. The getter and setter both cross COM with the enum value as is.
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ToolImageMode", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ToolImageMode;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ToolImageMode", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ToolImageMode = value;
            }
        }

        /// <summary>
        ///Background Color Property
        /// </summary>
        [DispId(1024)]
        [ComAliasName("System.UInt32")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.Drawing.Color ColorBackground
        {
            // This is distinct from colorBackgroundWindow and colorBackgroundImage: its dispatch
            // id is 1024, against 1000 and 1001, so all three are separate control properties.
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ColorBackground", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.ColorBackground);
            }
            // Same alpha-dropping conversion as the other Color setters.
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ColorBackground", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ColorBackground = GetOleColorFromColor(value);
            }
        }

        [DispId(1025)]
        [ComAliasName("System.UInt32")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.Drawing.Color ColorFrame
        {
            // Because the conversion drops alpha, ColorFrame alone carries no transparency;
            // ColorFrameAlpha travels separately.
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ColorFrame", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.ColorFrame);
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ColorFrame", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ColorFrame = GetOleColorFromColor(value);
            }
        }

        /// <summary>
        /// A separate int with no range check here, so values outside 0 to 255 reach the control
        /// exactly as given.
        /// </summary>
        [DispId(1026)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int ColorFrameAlpha
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ColorFrameAlpha", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ColorFrameAlpha;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ColorFrameAlpha", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ColorFrameAlpha = value;
            }
        }

        /// <summary>
        ///Touch Mode Toggle
        /// </summary>
        [DispId(1027)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool TouchMode
        {
            // Bool pass-through. Only the control acts on this value; the wrapper adds no logic of
            // its own.
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("TouchMode", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.TouchMode;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("TouchMode", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.TouchMode = value;
            }
        }

        [DispId(1028)]
        [ComAliasName("System.UInt32")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.Drawing.Color ColorActiveFrameOuter
        {
            // Read through GetColorFromOleColor like the other frame colors.
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ColorActiveFrameOuter", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.ColorActiveFrameOuter);
            }
            // Outer and inner active-frame colors are separate dispatch ids, 1028 and 1029, and
            // each is converted independently.
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ColorActiveFrameOuter", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ColorActiveFrameOuter = GetOleColorFromColor(value);
            }
        }

        [DispId(1029)]
        [ComAliasName("System.UInt32")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.Drawing.Color ColorActiveFrameInner
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ColorActiveFrameInner", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.ColorActiveFrameInner);
            }
            // Converted with GetOleColorFromColor, so any alpha in the Color is lost before the
            // write.
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ColorActiveFrameInner", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ColorActiveFrameInner = GetOleColorFromColor(value);
            }
        }

        /// <summary>
        ///Color of Border around control
        /// </summary>
        [Bindable(true)]
        [DispId(-503)]
        [ComAliasName("System.UInt32")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.Drawing.Color BorderColor
        {
            // The negative dispatch ids on this property and on BorderWidth, Enabled and
            // BorderVisible (-503, -505, -514 and -519) are the standard OLE stock-property ids
            // for border color, border width, enabled and border visible.
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("BorderColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.BorderColor);
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("BorderColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.BorderColor = GetOleColorFromColor(value);
            }
        }

        /// <summary>
        ///Width of Border in pixels
        /// </summary>
        [Bindable(true)]
        [DispId(-505)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int BorderWidth
        {
            // Returns an int pixel count unchanged.
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("BorderWidth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.BorderWidth;
            }
            // No check rejects zero or negative widths; they reach the control as given.
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("BorderWidth", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.BorderWidth = value;
            }
        }

        /// <summary>
        /// This overrides Control.Enabled rather than adding a new member. Unlike every other
        /// property here, it never throws when ocx is missing.
        /// </summary>
        [Bindable(true)]
        [DispId(-514)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool Enabled
        {
            get
            {
                // PropsValid is AxHost's check that the control's properties can be read. Until
                // both conditions hold, the inherited value answers, so reading Enabled is always
                // possible.
                if (((ocx != null) 
                            && this.PropsValid()))
                {
                    return this.ocx.Enabled;
                }
                else
                {
                    return base.Enabled;
                }
            }
            set
            {
                // Setting base first keeps AxHost's own Enabled state current even while ocx is
                // null. A value set before the control attaches is therefore still what the getter
                // reports; the COM write follows only when ocx exists.
                base.Enabled = value;
                if ((ocx != null))
                {
                    ocx.Enabled = value;
                }
            }
        }

        /// <summary>
        ///Border Visibility
        /// </summary>
        [Bindable(true)]
        [DispId(-519)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool BorderVisible
        {
            // Bool pass-through with the usual null guard.
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("BorderVisible", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.BorderVisible;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("BorderVisible", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.BorderVisible = value;
            }
        }

        /// <summary>
        /// Backing delegate for OnLButtonDown. It is null while nobody subscribes, and the
        /// accessors below replace it wholesale instead of changing it in place.
        /// </summary>
        private _IGalretiaNextImageViewerControlEvents_OnLButtonDownEventHandler OnLButtonDownEvent;

        private _IGalretiaNextImageViewerControlEvents_OnLButtonUpEventHandler OnLButtonUpEvent;

        private _IGalretiaNextImageViewerControlEvents_OnMouseMoveEventHandler OnMouseMoveEvent;

        /// <summary>
        /// The zoom, rotation, flip and scroll events use the plain EventHandler signature, so
        /// handlers get no payload. New values have to be read back, for example from Zoom or
        /// Rotation, inside the handler.
        /// </summary>
        private System.EventHandler OnZoomChangedEvent;

        private System.EventHandler OnRotationChangedEvent;

        private System.EventHandler OnFlipHorizontalChangedEvent;

        private System.EventHandler OnScrollChangedEvent;

        /// <summary>
        /// Uses its own handler type, unlike the four plain EventHandler events above.
        /// </summary>
        private _IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEventHandler OnActiveToolChangedEvent;

        private _IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEventHandler OnLastActiveFrameToolChangedEvent;

        /// <summary>
        /// Occurs when OnLButtonDown
        /// </summary>
        public event _IGalretiaNextImageViewerControlEvents_OnLButtonDownEventHandler OnLButtonDown
        {
            // The add and remove accessors use a lock-free compare-and-swap loop instead of a
            // lock. Subscribing and unsubscribing from several threads at once therefore never
            // drops a change.
            add
            {
                // Snapshot of the current list. The loop below commits only if nobody replaced the
                // field since this read.
                _IGalretiaNextImageViewerControlEvents_OnLButtonDownEventHandler multicastDelegate = this.OnLButtonDownEvent;
                _IGalretiaNextImageViewerControlEvents_OnLButtonDownEventHandler handler3;
                do
                {
                    handler3 = multicastDelegate;
                    // Delegate.Combine returns a new delegate. With a null list it simply returns
                    // value, and adding the same handler twice gives a list that calls it twice.
                    var value2 = (_IGalretiaNextImageViewerControlEvents_OnLButtonDownEventHandler)Delegate.Combine(handler3, value);
                    // CompareExchange writes value2 only if the field still equals handler3, and
                    // it returns what it found. Example: threads A and B both read null, and A
                    // commits [a]. B's exchange then returns [a], not null, so B retries and
                    // commits [a, b].
                    multicastDelegate = Interlocked.CompareExchange(ref this.OnLButtonDownEvent, value2, handler3);
                }
                while ((multicastDelegate != handler3));
            }
            // Mirror of add, using Delegate.Remove in the same retry loop.
            remove
            {
                _IGalretiaNextImageViewerControlEvents_OnLButtonDownEventHandler multicastDelegate = this.OnLButtonDownEvent;
                _IGalretiaNextImageViewerControlEvents_OnLButtonDownEventHandler handler3;
                do
                {
                    handler3 = multicastDelegate;
                    // Delegate.Remove drops the last occurrence of value. If value is absent, the
                    // list comes back unchanged; removing the only handler yields null, which
                    // makes RaiseOnOnLButtonDown skip the call.
                    var value2 = (_IGalretiaNextImageViewerControlEvents_OnLButtonDownEventHandler)Delegate.Remove(handler3, value);
                    multicastDelegate = Interlocked.CompareExchange(ref this.OnLButtonDownEvent, value2, handler3);
                }
                while ((multicastDelegate != handler3));
            }
        }
        
        /// <summary>
        /// Occurs when OnLButtonUp
        /// </summary>
        public event _IGalretiaNextImageViewerControlEvents_OnLButtonUpEventHandler OnLButtonUp
        {
            // Same lock-free pattern as OnLButtonDown, applied to OnLButtonUpEvent.
            add
            {
                _IGalretiaNextImageViewerControlEvents_OnLButtonUpEventHandler multicastDelegate = OnLButtonUpEvent;
                _IGalretiaNextImageViewerControlEvents_OnLButtonUpEventHandler handler3;
                do
                {
                    handler3 = multicastDelegate;
                    // Combine with a null current list returns value itself, so the first
                    // subscriber becomes the whole list.
                    var value2 = (_IGalretiaNextImageViewerControlEvents_OnLButtonUpEventHandler)Delegate.Combine(handler3, value);
                    multicastDelegate = Interlocked.CompareExchange(ref OnLButtonUpEvent, value2, handler3);
                }
                while ((multicastDelegate != handler3));
            }
            // Unsubscribing a handler that was never added leaves the field's list unchanged.
            remove
            {
                _IGalretiaNextImageViewerControlEvents_OnLButtonUpEventHandler multicastDelegate = OnLButtonUpEvent;
                _IGalretiaNextImageViewerControlEvents_OnLButtonUpEventHandler handler3;
                do
                {
                    handler3 = multicastDelegate;
                    var value2 = (_IGalretiaNextImageViewerControlEvents_OnLButtonUpEventHandler)Delegate.Remove(handler3, value);
                    multicastDelegate = Interlocked.CompareExchange(ref this.OnLButtonUpEvent, value2, handler3);
                }
                while ((multicastDelegate != handler3));
            }
        }
        
        /// <summary>
        /// Occurs when OnMouseMove
        /// </summary>
        public event _IGalretiaNextImageViewerControlEvents_OnMouseMoveEventHandler OnMouseMove
        {
            // Handlers added here run synchronously inside RaiseOnOnMouseMove, so slow work in
            // them delays that call's return.
            add
            {
                _IGalretiaNextImageViewerControlEvents_OnMouseMoveEventHandler multicastDelegate = OnMouseMoveEvent;
                _IGalretiaNextImageViewerControlEvents_OnMouseMoveEventHandler handler3;
                do
                {
                    handler3 = multicastDelegate;
                    var value2 = (_IGalretiaNextImageViewerControlEvents_OnMouseMoveEventHandler)Delegate.Combine(handler3, value);
                    // The loop exits only once the exchange finds the same list it combined from.
                    multicastDelegate = Interlocked.CompareExchange(ref this.OnMouseMoveEvent, value2, handler3);
                }
                while ((multicastDelegate != handler3));
            }
            // Remove follows the same snapshot, compute and exchange steps as add.
            remove
            {
                _IGalretiaNextImageViewerControlEvents_OnMouseMoveEventHandler multicastDelegate = OnMouseMoveEvent;
                _IGalretiaNextImageViewerControlEvents_OnMouseMoveEventHandler handler3;
                do
                {
                    handler3 = multicastDelegate;
                    var value2 = (_IGalretiaNextImageViewerControlEvents_OnMouseMoveEventHandler)Delegate.Remove(handler3, value);
                    multicastDelegate = Interlocked.CompareExchange(ref this.OnMouseMoveEvent, value2, handler3);
                }
                while ((multicastDelegate != handler3));
            }
        }
        
        /// <summary>
        /// Occurs when OnZoomChanged
        /// </summary>
        public event EventHandler OnZoomChanged
        {
            // Same compare-and-swap loop, here over a plain EventHandler.
            add
            {
                EventHandler multicastDelegate = OnZoomChangedEvent;
                EventHandler handler3;
                do
                {
                    handler3 = multicastDelegate;
                    var value2 = (EventHandler)Delegate.Combine(handler3, value);
                    multicastDelegate = Interlocked.CompareExchange(ref this.OnZoomChangedEvent, value2, handler3);
                }
                while ((multicastDelegate != handler3));
            }
            // Removing the last handler sets the field back to null, so RaiseOnOnZoomChanged then
            // does nothing.
            remove
            {
                EventHandler multicastDelegate = OnZoomChangedEvent;
                EventHandler handler3;
                do
                {
                    handler3 = multicastDelegate;
                    var value2 = (EventHandler)Delegate.Remove(handler3, value);
                    multicastDelegate = Interlocked.CompareExchange(ref this.OnZoomChangedEvent, value2, handler3);
                }
                while ((multicastDelegate != handler3));
            }
        }

        /// <summary>
        /// Occurs when OnRotationChanged
        /// </summary>
        public event EventHandler OnRotationChanged
        {
            // Same lock-free add as the other events.
            add
            {
                EventHandler multicastDelegate = OnRotationChangedEvent;
                EventHandler handler3;
                do
                {
                    handler3 = multicastDelegate;
                    var value2 = (EventHandler)Delegate.Combine(handler3, value);
                    multicastDelegate = Interlocked.CompareExchange(ref this.OnRotationChangedEvent, value2, handler3);
                }
                while ((multicastDelegate != handler3));
            }
            // Delegate.Remove with a null current list returns null, so removing from an empty
            // event is harmless.
            remove
            {
                EventHandler multicastDelegate = OnRotationChangedEvent;
                EventHandler handler3;
                do
                {
                    handler3 = multicastDelegate;
                    var value2 = (EventHandler)Delegate.Remove(handler3, value);
                    multicastDelegate = Interlocked.CompareExchange(ref this.OnRotationChangedEvent, value2, handler3);
                }
                while ((multicastDelegate != handler3));
            }
        }

        /// <summary>
        /// Occurs when OnFlipHorizontalChanged
        /// </summary>
        public event EventHandler OnFlipHorizontalChanged
        {
            // Same pattern, over OnFlipHorizontalChangedEvent.
            add
            {
                EventHandler multicastDelegate = OnFlipHorizontalChangedEvent;
                EventHandler handler3;
                do
                {
                    handler3 = multicastDelegate;
                    var value2 = (EventHandler)Delegate.Combine(handler3, value);
                    multicastDelegate = Interlocked.CompareExchange(ref this.OnFlipHorizontalChangedEvent, value2, handler3);
                }
                while ((multicastDelegate != handler3));
            }
            // Retries until no other thread changed the list between read and exchange.
            remove
            {
                EventHandler multicastDelegate = OnFlipHorizontalChangedEvent;
                EventHandler handler3;
                do
                {
                    handler3 = multicastDelegate;
                    var value2 = (EventHandler)Delegate.Remove(handler3, value);
                    multicastDelegate = Interlocked.CompareExchange(ref this.OnFlipHorizontalChangedEvent, value2, handler3);
                }
                while ((multicastDelegate != handler3));
            }
        }

        /// <summary>
        /// Occurs when OnScrollChanged
        /// </summary>
        public event EventHandler OnScrollChanged
        {
            // Same pattern, over OnScrollChangedEvent.
            add
            {
                EventHandler multicastDelegate = OnScrollChangedEvent;
                EventHandler handler3;
                do
                {
                    handler3 = multicastDelegate;
                    var value2 = (EventHandler)Delegate.Combine(handler3, value);
                    multicastDelegate = Interlocked.CompareExchange(ref this.OnScrollChangedEvent, value2, handler3);
                }
                while ((multicastDelegate != handler3));
            }
            // The `this.` prefix on the first read makes no difference; it reads the same field as
            // the other accessors.
            remove
            {
                EventHandler multicastDelegate = this.OnScrollChangedEvent;
                EventHandler handler3;
                do
                {
                    handler3 = multicastDelegate;
                    var value2 = (EventHandler)Delegate.Remove(handler3, value);
                    multicastDelegate = Interlocked.CompareExchange(ref this.OnScrollChangedEvent, value2, handler3);
                }
                while ((multicastDelegate != handler3));
            }
        }

        /// <summary>
        /// Occurs when OnActiveToolChanged
        /// </summary>
        public event _IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEventHandler OnActiveToolChanged
        {
            // Same lock-free add, with the active-tool handler type.
            add
            {
                _IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEventHandler multicastDelegate = OnActiveToolChangedEvent;
                _IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEventHandler handler3;
                do
                {
                    handler3 = multicastDelegate;
                    var value2 = (_IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEventHandler)Delegate.Combine(handler3, value);
                    multicastDelegate = Interlocked.CompareExchange(ref this.OnActiveToolChangedEvent, value2, handler3);
                }
                while ((multicastDelegate != handler3));
            }
            // Removal mirrors add; a handler added twice has to be removed twice before it stops
            // firing.
            remove
            {
                _IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEventHandler multicastDelegate = OnActiveToolChangedEvent;
                _IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEventHandler handler3;
                do
                {
                    handler3 = multicastDelegate;
                    var value2 = (_IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEventHandler)Delegate.Remove(handler3, value);
                    multicastDelegate = Interlocked.CompareExchange(ref this.OnActiveToolChangedEvent, value2, handler3);
                }
                while ((multicastDelegate != handler3));
            }
        }

        /// <summary>
        /// Occurs when OnLastActiveFrameToolChanged
        /// </summary>
        public event _IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEventHandler OnLastActiveFrameToolChanged
        {
            // Same pattern for the last-active-frame-tool event, the final one of the nine.
            add
            {
                _IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEventHandler multicastDelegate = OnLastActiveFrameToolChangedEvent;
                _IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEventHandler handler3;
                do
                {
                    handler3 = multicastDelegate;
                    var value2 = (_IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEventHandler)Delegate.Combine(handler3, value);
                    multicastDelegate = Interlocked.CompareExchange(ref this.OnLastActiveFrameToolChangedEvent, value2, handler3);
                }
                while ((multicastDelegate != handler3));
            }
            // Same removal loop; the field ends up null once every handler is gone.
            remove
            {
                _IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEventHandler multicastDelegate = OnLastActiveFrameToolChangedEvent;
                _IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEventHandler handler3;
                do
                {
                    handler3 = multicastDelegate;
                    var value2 = (_IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEventHandler)Delegate.Remove(handler3, value);
                    multicastDelegate = Interlocked.CompareExchange(ref this.OnLastActiveFrameToolChangedEvent, value2, handler3);
                }
                while ((multicastDelegate != handler3));
            }
        }

        /// <summary>
        ///Retrieve a Tool's Solid Rectangle Color
        /// </summary>
        public virtual void ToolRectangleSolidColorGet(int lID, out uint pColor)
        {
            // Like every method below, it throws with MethodInvoke as the kind when ocx is null.
            // In that case pColor is never assigned, which C# allows because a throw leaves the
            // method without returning.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolRectangleSolidColorGet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // pColor arrives as a raw uint; this method does not convert it to Color the way the
            // Color properties do.
            this.ocx.ToolRectangleSolidColorGet(lID, out pColor);
        }
        
        /// <summary>
        /// plID is written only by the control. The wrapper keeps no list of issued ids, so any
        /// later lID argument is whatever the caller stored.
        /// </summary>
        public virtual void ToolLineAdd(out int plID)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolLineAdd", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolLineAdd(out plID);
        }
        
        /// <summary>
        ///Set a Rectangle Ants Tool's Colors
        /// </summary>
        public virtual void ToolRectangleAntsColorSet(int lID, uint color1, uint color2)
        {
            // Both uint colors go to the control unchanged; no Color conversion happens here.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolRectangleAntsColorSet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolRectangleAntsColorSet(lID, color1, color2);
        }

        /// <summary>
        ///Get a Rectangle Ants Tool's Colors
        /// </summary>
        public virtual void ToolRectangleAntsColorGet(int lID, out uint pColor1, out uint pColor2)
        {
            // The two outs come back in the same order the setter takes them, color1 then color2.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolRectangleAntsColorGet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolRectangleAntsColorGet(lID, out pColor1, out pColor2);
        }
        
        /// <summary>
        ///Set the Position of a Line given Indexes relative to the Image
        /// </summary>
        public virtual void ToolLinePositionSet(int lID, int lX1, int lY1, int lX2, int lY2)
        {
            // Takes the two endpoints as four ints in x1, y1, x2, y2 order. Nothing here orders,
            // clips or checks them against ImageFullWidth or ImageFullHeight.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolLinePositionSet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolLinePositionSet(lID, lX1, lY1, lX2, lY2);
        }
        
        /// <summary>
        ///Get the Position of a Line given Indexes relative to the Image
        /// </summary>
        public virtual void ToolLinePositionGet(int lID, out int plX1, out int plY1, out int plX2, out int plY2)
        {
            // Returns the endpoints in the same order ToolLinePositionSet takes them, so passing
            // these four outs back to it sends the same numbers.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolLinePositionGet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolLinePositionGet(lID, out plX1, out plY1, out plX2, out plY2);
        }
        
        /// <summary>
        ///Set the Radius of Rectangle Center Cross in Pixels
        /// </summary>
        public virtual void ToolRectangleCenterCrossRadiusSet(int lID, int lRadius)
        {
            // The radius is passed as given; zero or negative values are not rejected here.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolRectangleCenterCrossRadiusSet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolRectangleCenterCrossRadiusSet(lID, lRadius);
        }
        
        /// <summary>
        ///Get the Radius of Rectangle Center Cross in Pixels
        /// </summary>
        public virtual void ToolRectangleCenterCrossRadiusGet(int lID, out int plRadius)
        {
            // Reads back the radius through one out parameter.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolRectangleCenterCrossRadiusGet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolRectangleCenterCrossRadiusGet(lID, out plRadius);
        }
        
        /// <summary>
        ///Add a Color Picker Tool
        /// </summary>
        public virtual void ToolColorPickerAdd(out int plID)
        {
            // The new tool's id comes back through plID, written by the control call.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolColorPickerAdd", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolColorPickerAdd(out plID);
        }
        
        /// <summary>
        /// The picked color comes back as a raw uint, with no conversion to Color.
        /// </summary>
        public virtual void ToolColorPickerColorGet(int lID, out uint pColor)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolColorPickerColorGet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolColorPickerColorGet(lID, out pColor);
        }
        
        /// <summary>
        /// Another add method with the same out-id shape as the other Tool*Add calls.
        /// </summary>
        public virtual void ToolRectangleTouchAdd(out int plID)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolRectangleTouchAdd", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolRectangleTouchAdd(out plID);
        }
        
        /// <summary>
        ///Modifies the Color of the outlying frame when highlighted
        /// </summary>
        public virtual void ToolRectangleTouchFrameColorSet(int lID, uint color, int lAlpha)
        {
            // Color and alpha are separate arguments here. lAlpha is an int with no range check in
            // this wrapper.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolRectangleTouchFrameColorSet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolRectangleTouchFrameColorSet(lID, color, lAlpha);
        }
        
        /// <summary>
        ///Retrieves the Color of the outlying frame when highlighted
        /// </summary>
        public virtual void ToolRectangleTouchFrameColorGet(int lID, out uint pColor, out int plAlpha)
        {
            // Returns the color and the alpha as two separate outs, matching the setter's argument
            // order.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolRectangleTouchFrameColorGet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolRectangleTouchFrameColorGet(lID, out pColor, out plAlpha);
        }
        
        /// <summary>
        ///Modifies the Color of the internal lines when highlighted
        /// </summary>
        public virtual void ToolRectangleTouchLinesColorSet(int lID, uint colorInner, uint colorOuter)
        {
            // The order is inner then outer. Both are uint, so swapping the arguments compiles and
            // simply swaps the two line colors.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolRectangleTouchLinesColorSet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolRectangleTouchLinesColorSet(lID, colorInner, colorOuter);
        }
        
        /// <summary>
        ///Retreives the Colors of the internal lines when highlighted
        /// </summary>
        public virtual void ToolRectangleTouchLinesColorGet(int lID, out uint pColorInner, out uint pColorOuter)
        {
            // The outs come back inner first, then outer.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolRectangleTouchLinesColorGet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolRectangleTouchLinesColorGet(lID, out pColorInner, out pColorOuter);
        }
        
        /// <summary>
        /// Same out-id shape as the other add methods.
        /// </summary>
        public virtual void ToolLineMeasureAdd(out int plID)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolLineMeasureAdd", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolLineMeasureAdd(out plID);
        }
        
        /// <summary>
        ///Get Line Measure Angle
        /// </summary>
        public virtual void ToolLineAngleGet(int lID, out double pdAngle)
        {
            // The angle comes back as a double through pdAngle; its unit is whatever the control
            // returns.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolLineAngleGet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolLineAngleGet(lID, out pdAngle);
        }
        
        /// <summary>
        /// Same shape as ToolLineAngleGet, but a separate control call with its own result.
        /// </summary>
        public virtual void ToolLineAngleDeltaGet(int lID, out double pdAngle)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolLineAngleDeltaGet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolLineAngleDeltaGet(lID, out pdAngle);
        }
        
        /// <summary>
        ///Remove the Image Data Provider.
        /// </summary>
        public virtual void RemoveImageDataProvider()
        {
            // No argument; it acts on whatever provider the control currently holds.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RemoveImageDataProvider", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.RemoveImageDataProvider();
        }
        
        /// <summary>
        ///Set the Image Data Provider.
        /// </summary>
        public virtual void SetImageDataProvider(object lpUnknown)
        {
            // lpUnknown is typed object and handed to the control as is. The wrapper neither
            // checks it for null nor keeps a reference to it.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetImageDataProvider", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetImageDataProvider(lpUnknown);
        }
        
        /// <summary>
        ///Remove the Data Manager.
        /// </summary>
        public virtual void DataManagerRemove()
        {
            // Counterpart of DataManagerAdd; takes no argument.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DataManagerRemove", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.DataManagerRemove();
        }
        
        /// <summary>
        ///Set the Data Manager.
        /// </summary>
        public virtual void DataManagerAdd(object lpUnknown)
        {
            // As with SetImageDataProvider, the object goes straight through to ocx and nothing
            // here holds on to it.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DataManagerAdd", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.DataManagerAdd(lpUnknown);
        }
        
        /// <summary>
        /// A parameterless call forwarded to the control.
        /// </summary>
        public virtual void UpdateImage()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("UpdateImage", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.UpdateImage();
        }
        
        /// <summary>
        /// This is the control's own method reached through ocx, not a Win32 call made by this
        /// wrapper.
        /// </summary>
        public virtual void RedrawWindow()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RedrawWindow", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.RedrawWindow();
        }
        
        /// <summary>
        ///Clears the Image
        /// </summary>
        public virtual void ClearImage()
        {
            // Forwarded directly to the control; ImageFullWidth and ImageFullHeight are read from
            // the control afterward and are never cached here.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ClearImage", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ClearImage();
        }

        /// <summary>
        ///Zoom to Fit Entire Image
        /// </summary>
        public virtual void ZoomExtents()
        {
            // Parameterless view command forwarded to the control.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ZoomExtents", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ZoomExtents();
        }
        
        /// <summary>
        ///Zoom to Show The Rectange's Extents
        /// </summary>
        public virtual void ZoomRect(int lLeft, int lTop, int lRight, int lBottom)
        {
            // Arguments go in left, top, right, bottom order. The wrapper does not reorder a
            // rectangle whose right is less than its left.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ZoomRect", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ZoomRect(lLeft, lTop, lRight, lBottom);
        }

        /// <summary>
        ///Retrieve the Currently Displayed Image Coordinates
        /// </summary>
        public virtual void ImageAreaShownGet(out int plLeft, out int plTop, out int plRight, out int plBottom)
        {
            // Returns the visible area in the same left, top, right, bottom order ZoomRect takes,
            // so feeding these four outs back to ZoomRect passes the same numbers.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ImageAreaShownGet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ImageAreaShownGet(out plLeft, out plTop, out plRight, out plBottom);
        }
        
        /// <summary>
        ///Set the Image Center
        /// </summary>
        public virtual void ImageCenterSet(int x, int y)
        {
            // Both coordinates go through unchanged, with no bounds check against the image size.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ImageCenterSet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ImageCenterSet(x, y);
        }
        
        /// <summary>
        ///Set Input Icc Profile
        /// </summary>
        public virtual void IccInputSet(string bstrIccName)
        {
            // The profile name is passed unchanged; null or an empty string is not rejected here.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("IccInputSet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.IccInputSet(bstrIccName);
        }
        
        /// <summary>
        ///Set Output Icc Profile
        /// </summary>
        public virtual void IccOutputSet(string bstrIccName)
        {
            // Same pass-through as IccInputSet, applied to the output profile.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("IccOutputSet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.IccOutputSet(bstrIccName);
        }
        
        /// <summary>
        ///Set Icc Render Method
        /// </summary>
        public virtual void IccRenderMethodSet(EvveTec.eGalretiaNextImageViewer_IccRender eIccRenderMethod)
        {
            // Enum pass-through. This wrapper offers no matching getter.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("IccRenderMethodSet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.IccRenderMethodSet(eIccRenderMethod);
        }
        
        /// <summary>
        ///Get the Image Center
        /// </summary>
        public virtual void ImageCenterGet(out int px, out int py)
        {
            // Returns the center as two outs, in the same x, y order ImageCenterSet takes.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ImageCenterGet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ImageCenterGet(out px, out py);
        }
        
        /// <summary>
        /// Parameterless call forwarded to the control.
        /// </summary>
        public virtual void ClearImageDataProviderChain()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ClearImageDataProviderChain", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ClearImageDataProviderChain();
        }
        
        /// <summary>
        ///Removes the Tool/Overlay with the Supplied ToolID if Found
        /// </summary>
        public virtual void ToolRemove(int lID)
        {
            // lID goes to the control as given; the wrapper does no lookup of its own.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolRemove", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolRemove(lID);
        }
        
        /// <summary>
        ///Sets the Mode by which a tool interacts with the viewer
        /// </summary>
        public virtual void ToolModeSet(int lID, EvveTec.eGalretiaNextImageViewer_ToolMode eToolMode)
        {
            // The mode enum is forwarded per tool id without any check here.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolModeSet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolModeSet(lID, eToolMode);
        }
        
        /// <summary>
        ///Gets the Mode by which the viewer interacts with the tool
        /// </summary>
        public virtual void ToolModeGet(int lID, out EvveTec.eGalretiaNextImageViewer_ToolMode peToolMode)
        {
            // The mode comes back through the out enum for the given tool id.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolModeGet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolModeGet(lID, out peToolMode);
        }
        
        /// <summary>
        ///Sets the ClipTo property of a Tool
        /// </summary>
        public virtual void ToolClipToSet(int lID, EvveTec.eGalretiaNextImageViewer_ToolClipTo eToolClipTo)
        {
            // Same per-tool enum pass-through as ToolModeSet.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolClipToSet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolClipToSet(lID, eToolClipTo);
        }
        
        /// <summary>
        ///Gets the ClipTo property of a Tool
        /// </summary>
        public virtual void ToolClipToGet(int lID, out EvveTec.eGalretiaNextImageViewer_ToolClipTo peToolClipTo)
        {
            // Reads the clip setting back through the out enum.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolClipToGet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolClipToGet(lID, out peToolClipTo);
        }
        
        /// <summary>
        ///Add a Rectangle Focus Tool
        /// </summary>
        public virtual void ToolRectangleFocusAdd(out int plID)
        {
            // The new tool's id is written to plID by the control.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolRectangleFocusAdd", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolRectangleFocusAdd(out plID);
        }
        
        /// <summary>
        ///Add a Rectangle Ants Tool
        /// </summary>
        public virtual void ToolRectangleAntsAdd(out int plID)
        {
            // Same shape as the other rectangle add methods.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolRectangleAntsAdd", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolRectangleAntsAdd(out plID);
        }
        
        /// <summary>
        ///Add a Rectangle Solid Tool
        /// </summary>
        public virtual void ToolRectangleSolidAdd(out int plID)
        {
            // Its color is set afterward through ToolRectangleSolidColorSet, and read with
            // ToolRectangleSolidColorGet.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolRectangleSolidAdd", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolRectangleSolidAdd(out plID);
        }
        
        /// <summary>
        ///Add a Rectangle Frame Tool
        /// </summary>
        public virtual void ToolRectangleFrameAdd(out int plID)
        {
            // Same out-id shape as the other rectangle add methods.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolRectangleFrameAdd", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolRectangleFrameAdd(out plID);
        }
        
        /// <summary>
        ///Set the Position of a Rectangle given Indexes relative to the Image
        /// </summary>
        public virtual void ToolRectanglePositionSet(int lID, int lLeft, int lTop, int lRight, int lBottom)
        {
            // Takes the same left, top, right, bottom order as ZoomRect; nothing here normalizes
            // or clips the rectangle.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolRectanglePositionSet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolRectanglePositionSet(lID, lLeft, lTop, lRight, lBottom);
        }
        
        /// <summary>
        ///Get the Position of a Rectangle given Indexes relative to the Image
        /// </summary>
        public virtual void ToolRectanglePositionGet(int lID, out int plLeft, out int plTop, out int plRight, out int plBottom)
        {
            // Returns the four edges in the same order ToolRectanglePositionSet takes them.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolRectanglePositionGet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolRectanglePositionGet(lID, out plLeft, out plTop, out plRight, out plBottom);
        }
        
        /// <summary>
        ///Set a Tool's Solid Rectangle Color
        /// </summary>
        public virtual void ToolRectangleSolidColorSet(int lID, uint color)
        {
            // The uint color is forwarded raw, matching the raw uint that
            // ToolRectangleSolidColorGet returns.
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ToolRectangleSolidColorSet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ToolRectangleSolidColorSet(lID, color);
        }
        
        /// <summary>
        ///Creates the Connection Point Cookie for the Control Site
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                // A new multicaster is built on every call and given this wrapper, so each
                // connection gets a fresh sink object.
                this.eventMulticaster = new AxGalretiaNextImageViewerControlEventMulticaster(this);
                // The cookie connects eventMulticaster to the control's
                // _IGalretiaNextImageViewerControlEvents connection point. The RaiseOnOn* methods
                // below only run if this connection exists. If creating the cookie throws, the
                // catch hides it: the control still works, but no mouse, zoom, scroll or tool
                // events ever reach subscribers, and cookie stays null.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(EvveTec._IGalretiaNextImageViewerControlEvents));
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        ///Releases the Connection Point Cookie for the Control Site
        /// </summary>
        protected override void DetachSink()
        {
            // If CreateSink never produced a cookie, cookie is null and Disconnect throws. The
            // empty catch absorbs that and any COM failure, so detaching never raises.
            try
            {
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        ///Attaches the Top Level Interfaces Supported by the ActiveX Control
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                // AttachInterfaces is where ocx gets its value. If GetOcx fails or the cast to
                // IGalretiaNextImageViewerControl throws, the empty catch swallows it and ocx stays
                // null. From then on every property and method below throws
                // InvalidActiveXStateException, and Enabled falls back to the base AxHost value,
                // so the failure only shows up at the first member access.
                this.ocx = ((EvveTec.IGalretiaNextImageViewerControl)(this.GetOcx()));
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// Invokes every handler in subscription order on the calling thread. An exception from one
        /// handler skips the rest and propagates to the caller.
        /// </summary>
        internal void RaiseOnOnLButtonDown(object sender, _IGalretiaNextImageViewerControlEvents_OnLButtonDownEvent e)
        {
            // The null check skips the call when nobody has subscribed, because invoking a null
            // delegate throws NullReferenceException.
            if ((OnLButtonDownEvent != null))
            {
                OnLButtonDownEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Same check-then-invoke as RaiseOnOnLButtonDown, for the button-up handlers.
        /// </summary>
        internal void RaiseOnOnLButtonUp(object sender, _IGalretiaNextImageViewerControlEvents_OnLButtonUpEvent e)
        {
            if ((OnLButtonUpEvent != null))
            {
                OnLButtonUpEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Runs every OnMouseMove handler synchronously before returning.
        /// </summary>
        internal void RaiseOnOnMouseMove(object sender, _IGalretiaNextImageViewerControlEvents_OnMouseMoveEvent e)
        {
            if ((OnMouseMoveEvent != null))
            {
                OnMouseMoveEvent(sender, e);
            }
        }
        
        /// <summary>
        /// The EventArgs passed in are handed on unchanged; this method adds no data.
        /// </summary>
        internal void RaiseOnOnZoomChanged(object sender, EventArgs e)
        {
            if ((OnZoomChangedEvent != null))
            {
                OnZoomChangedEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Forwards sender and e to every rotation handler in order.
        /// </summary>
        internal void RaiseOnOnRotationChanged(object sender, EventArgs e)
        {
            if ((OnRotationChangedEvent != null))
            {
                OnRotationChangedEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Skips the call entirely when the flip event has no subscribers.
        /// </summary>
        internal void RaiseOnOnFlipHorizontalChanged(object sender, EventArgs e)
        {
            if ((OnFlipHorizontalChangedEvent != null))
            {
                OnFlipHorizontalChangedEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Same pattern for scroll notifications; new positions must be read back, for example with
        /// ImageCenterGet.
        /// </summary>
        internal void RaiseOnOnScrollChanged(object sender, EventArgs e)
        {
            if ((OnScrollChangedEvent != null))
            {
                OnScrollChangedEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Passes the typed event object through to handlers unchanged.
        /// </summary>
        internal void RaiseOnOnActiveToolChanged(object sender, _IGalretiaNextImageViewerControlEvents_OnActiveToolChangedEvent e)
        {
            if ((OnActiveToolChangedEvent != null))
            {
                OnActiveToolChangedEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Last of the raise methods; same null check and synchronous invoke as the others.
        /// </summary>
        internal void RaiseOnOnLastActiveFrameToolChanged(object sender, _IGalretiaNextImageViewerControlEvents_OnLastActiveFrameToolChangedEvent e)
        {
            if ((OnLastActiveFrameToolChangedEvent != null))
            {
                OnLastActiveFrameToolChangedEvent(sender, e);
            }
        }
    }
}
