/*
 * Holds the results of the automatic detections (deskew angle, auto black/white points, enhance
 * levels, document size, gray histogram and indexed background palette), all read from the task
 * engine's property interface. Each detection has a Save method that copies the engine's current
 * property values into fields. Each also has a Clear method that restores defaults, and ClearAll
 * resets every one of them. The detection must have run before a Save method is called, because
 * Save only reads properties by name and casts the boxed values. HistogramChanged fires on every
 * histogram save or clear, and whenever the current scan mode changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Galretia.Logic.Primitives;
using Galretia.Logic.TaskEngine;
using Galretia.Logic.TaskEngine.PropertyInterface;

namespace Galretia.Logic.Features
{
    public class DetectionResults
    {
        public delegate void HistogramChangedHandler();

        /// <summary>
        /// Source of every detected value; each Save method reads a named property from it and
        /// unboxes the result, so a property holding another type throws InvalidCastException.
        /// </summary>
        readonly BasePropertyInterface propertyInterface;
        /// <summary>
        /// Raw saved angle, rounded to one decimal; the public Alignment applies the mirror sign on
        /// each read, so the stored value is never negated.
        /// </summary>
        private double alignment;
        /// <summary>
        /// Exposed as-is through DetectorStack; nothing in this class pushes or pops it.
        /// </summary>
        private readonly Stack<TaskType> detectorStack = new Stack<TaskType>();
        /// <summary>
        /// Detected document bounds in the current units; a zero width means no size has been saved
        /// since the last clear.
        /// </summary>
        private UnitRectangle size = new UnitRectangle(GalretiaUnits.Scan);
        /// <summary>
        /// Gray-level counts copied by the last HistogramSave; the array is reused in place when
        /// the new data has the same length.
        /// </summary>
        private int[] histogram;
        /// <summary>
        /// Mode the histogram was captured in; together with histogramModeCurrent it decides
        /// whether Histogram returns the array or null.
        /// </summary>
        private ScanModeType histogramModeDetected;
        private ScanModeType histogramModeCurrent;
        private HistogramChangedHandler histogramChangedHandler;
        private IndexedColorMap colorMap;

        public DetectionResults(BasePropertyInterface propertyInterface)
        {
            this.propertyInterface = propertyInterface;
            CurrentAnalysis = TaskType.None;
        }

        public TaskType CurrentAnalysis { get; set; }

        public Stack<TaskType> DetectorStack
        {
            get { return detectorStack; }
        }

        /// <summary>
        /// Resets every detection group; HistogramClear also raises HistogramChanged even when no
        /// histogram was stored.
        /// </summary>
        public void ClearAll()
        {
            AlignmentClear();
            BwPointClear();
            EnhanceBwClear();
            SizeClear();
            HistogramClear();
            ColorMapClear();
        }

        #region Deskew alignment detection
        public bool AlignmentDetected { get; private set; }
        public bool AlignmentMirror
        {
            get;
            set;
        }

        /// <summary>
        /// Example: a saved angle of 2.3 reads as -2.3 while AlignmentMirror is true, and flipping
        /// the flag changes the sign without touching the stored value.
        /// </summary>
        public double Alignment
        {
            get { return AlignmentMirror ? -alignment : alignment; }
        }

        public void AlignmentClear()
        {
            AlignmentDetected = false;
            alignment = 0;
        }

        public void AlignmentSave()
        {
            // Rounds to one decimal, e.g. 2.346 becomes 2.3; the property must hold a boxed double
            // or the cast throws.
            alignment = Math.Round((double)propertyInterface.GetValue("TE_PreviewAlignment"), 1);
            AlignmentDetected = true;
        }

        #endregion
        #region Auto BW detection

        public bool AutoBwPointDetected { get; private set; }
        public int WhitePoint { get; private set; }
        public int BlackPoint { get; private set; }

        /// <summary>
        /// Defaults span the full 8-bit range, 0 for black and 255 for white.
        /// </summary>
        public void BwPointClear()
        {
            AutoBwPointDetected = false;
            BlackPoint = 0;
            WhitePoint = 255;
        }

        public void BwPointSave()
        {
            AutoBwPointDetected = true;
            BlackPoint = (int)propertyInterface.GetValue("TE_AutoBlackPoint");
            WhitePoint = (int) propertyInterface.GetValue("TE_AutoWhitePoint");
        }

        #endregion

        #region Enhance BW detection
        public bool AutoEnhanceBwDetected { get; private set; }
        public int EnhanceBlack { get; private set; }
        public int EnhanceWhite { get; private set; }

        public void EnhanceBwClear()
        {
            AutoEnhanceBwDetected = false;
            EnhanceBlack = 0;
            EnhanceWhite = 255;
        }

        /// <summary>
        /// Same pattern as the black/white points but from the level properties; here the detected
        /// flag is set only after both reads succeed.
        /// </summary>
        public void EnhanceBwSave()
        {
            EnhanceBlack = (int) propertyInterface.GetValue("TE_AutoBlackLevel");
            EnhanceWhite = (int) propertyInterface.GetValue("TE_AutoWhiteLevel");
            AutoEnhanceBwDetected = true;
        }

        #endregion

        #region Size detection

        public bool SizeDetected
        {
            get { return size.Width > 0; } //Warning: This is NOT Length because we want a valid size when resetting length to 0 manually!
        }
        
        public UnitRectangle Size
        {
            get { return size; }
        }

        public void SizeClear()
        {
            size.Left = 0;
            size.Length = 0;
            size.Width = 0;
            size.Top = 0;
        }

        /// <summary>
        /// Width comes from the detected left/right edges when both were found. Length comes from
        /// the detected edges only for wide-format scanners. Either falls back to the full
        /// data-manager image extent.
        /// </summary>
        public void SizeSave(int activeDpi, ScannerType scannerType)
        {
            WidthSave(activeDpi);
            LengthSave(activeDpi, scannerType);
        }

        private void WidthSave(int activeDpi)
        {
            bool readDataMngrProps = true;
            var autoSizeFoundLeft = (int)propertyInterface.GetValue("galretiaScannerProp_propAutoSizeFoundLeft");
            var autoSizeFoundRight = (int)propertyInterface.GetValue("galretiaScannerProp_propAutoSizeFoundRight");
            // A negative value from either edge means it was not found, so both must be
            // non-negative. Example: left 150 and right 2150 pixels give Left 150 and Width 2000
            // pixels, each converted at activeDpi into the current units.
            if (autoSizeFoundLeft >= 0 && autoSizeFoundRight >= 0)
            {
                readDataMngrProps = false;
                size.Left = GalretiaUnits.Convert(autoSizeFoundLeft, unitType.Pixels, GalretiaUnits.CurrentUnits, activeDpi);
                size.Width = GalretiaUnits.Convert(autoSizeFoundRight - autoSizeFoundLeft, unitType.Pixels, GalretiaUnits.CurrentUnits, activeDpi);
            }

            if (readDataMngrProps)
            {
                // Better value is missing. Use max. image area instead.
                var imageWidth = (int) propertyInterface.GetValue("TE_DataManagerImageWidth");
                size.Left = 0;
                size.Width = GalretiaUnits.Convert(imageWidth, unitType.Pixels, GalretiaUnits.CurrentUnits, activeDpi);
            }
        }

        private void LengthSave(int activeDpi, ScannerType scannerType)
        {
            bool readDataMngrProps = true;
            int autoSizeTop, autoSizeBottom;
            // Only the wide-format case reads a detected top and bottom; every other scanner type
            // leaves readDataMngrProps true and uses the full image length.
            switch (scannerType)
            {
                case ScannerType.WideFormat:
                    autoSizeTop = (int)propertyInterface.GetValue("galretiaScannerProp_propAutoSizeFoundTop");
                    autoSizeBottom = (int)propertyInterface.GetValue("galretiaScannerProp_propAutoSizeFoundBottom");
                    if (autoSizeTop >= 0 && autoSizeBottom >= 0)
                    {
                        readDataMngrProps = false;
                        size.Top = GalretiaUnits.Convert(autoSizeTop, unitType.Pixels, GalretiaUnits.CurrentUnits, activeDpi);
                        size.Length = GalretiaUnits.Convert(autoSizeBottom - autoSizeTop, unitType.Pixels, GalretiaUnits.CurrentUnits, activeDpi);
                        // A bottom at or above the top gives zero or negative length, so one inch
                        // is used instead to keep the size usable.
                        if (0 >= size.Length)
                        {
                            size.Length = GalretiaUnits.Convert(1, unitType.Inch, GalretiaUnits.CurrentUnits, activeDpi);
                        }
                    }
                    break;
            }

            if (readDataMngrProps)
            {
                var imageLength = (int) propertyInterface.GetValue("TE_DataManagerImageLength");
                // Better value is missing. Use max. image area instead.
                size.Top = 0;
                size.Length = GalretiaUnits.Convert(imageLength, unitType.Pixels, GalretiaUnits.CurrentUnits, activeDpi);
                // Same one-inch floor when the data manager reports a zero image length.
                if (0 >= size.Length)
                {
                    size.Length = GalretiaUnits.Convert(1, unitType.Inch, GalretiaUnits.CurrentUnits, activeDpi);
                }
            }
        }
        #endregion

        #region HistogramDetection

        public int[] Histogram
        {
            get
            {
                // Returns null once the current scan mode differs from the mode of the last save,
                // so a histogram captured in one mode is not shown for another.
                return histogramModeDetected == histogramModeCurrent ? histogram : null;
            }
        }

        public void HistogramClear()
        {
            histogram = null;
            OnNotifyHistogramChanged();
        }

        public void HistogramSave(ScanModeType mode)
        {
            // The mode is recorded even when no data arrives, so a null histogram counts as the
            // result for this mode.
            histogramModeDetected = mode;
            var histo = (object[]) propertyInterface.GetValue("TE_PrescanHistogramDetectionGray");
            if (histo == null || histo.Length <= 0)
            {
                histogram = null;
                OnNotifyHistogramChanged();
                return;
            }

            // Reallocates only when the bin count changes; otherwise it overwrites the existing
            // array, which any caller holding the previous reference will also see.
            if (histogram == null || histogram.Length != histo.Length)
            {
                histogram = new int[histo.Length];
            }
            for (int i = 0; i < histo.Length; i++)
            {
                histogram[i] = (int)histo[i];
            }
            OnNotifyHistogramChanged();
        }

        public ScanModeType HistogramModeCurrent
        {
            set
            {
                // Raises the event only on an actual change, because a change can switch Histogram
                // between the array and null.
                if (histogramModeCurrent != value)
                {
                    histogramModeCurrent = value;
                    OnNotifyHistogramChanged();
                }
            }
        }

        /// <summary>
        /// Lock-free subscription: each accessor builds a new combined delegate and installs it
        /// with CompareExchange. If another thread replaced the field in between, it retries, so
        /// concurrent adds and removes are not lost.
        /// </summary>
        public event HistogramChangedHandler HistogramChanged
        {
            add
            {
                HistogramChangedHandler priorHandler = histogramChangedHandler;
                HistogramChangedHandler newHandler;

                do
                {
                    newHandler = priorHandler;
                    var combined = (HistogramChangedHandler)Delegate.Combine(newHandler, value);
                    priorHandler = System.Threading.Interlocked.CompareExchange(ref histogramChangedHandler, combined, newHandler);
                } while ((object)priorHandler != (object)newHandler);

            }
            remove
            {
                HistogramChangedHandler priorHandler = histogramChangedHandler;
                HistogramChangedHandler newHandler;

                do
                {
                    newHandler = priorHandler;
                    var remaining = (HistogramChangedHandler)Delegate.Remove(newHandler, value);
                    priorHandler = System.Threading.Interlocked.CompareExchange(ref histogramChangedHandler, remaining, newHandler);
                } while ((object)priorHandler != (object)newHandler);

            }
        }

        /// <summary>
        /// Invokes subscribers synchronously on whichever thread saved, cleared or changed the
        /// mode.
        /// </summary>
        private void OnNotifyHistogramChanged()
        {
            if (histogramChangedHandler != null)
            {
                histogramChangedHandler();
            }
        }

        #endregion

        #region Background color detection
        public bool ColorMapDetected { get; private set; }

        public IndexedColorMap ColorMap
        {
            // Returns a copy so callers cannot alter the stored palette.
            get { return colorMap.Clone(); }
        }

        public void ColorMapClear()
        {
            ColorMapDetected = false;
            colorMap = null;
        }

        public void ColorMapSave()
        {
            // The property is a flat array of R, G, B triples, e.g. 6 entries yield two colors;
            // each entry must be a boxed byte for the unboxing casts to succeed.
            var colors = (object[])propertyInterface.GetValue("TE_IndexColorPalette");
            if (colors == null || colors.Length <= 0)
            {
                ColorMapDetected = false;
                colorMap = null;
                return;
            }
            
            colorMap = new IndexedColorMap();
            for (var i = 0; i < colors.Length; i += 3)
            {
                colorMap.Add(Color.FromArgb((byte)colors[i], (byte)colors[i + 1], (byte)colors[i + 2]));
            }

            colorMap.RestoreAndSortColors(Color.Black);
            ColorMapDetected = true;
        }
        #endregion
    }
}
