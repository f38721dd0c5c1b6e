using System;
using System.Collections.Generic;
using System.Linq;
using Galretia.Logic.Features.PaperSeries;
using Galretia.Logic.Primitives;
using Galretia.Logic.Settings.Group;
using Galretia.Logic.Primitives.History;
using Galretia.Logic.Settings.Item;
using Galretia.Logic.Primitives.InputOutputFormat;
using Galretia.Logic.Features;
using Galretia.Logic.TaskEngine.PropertyInterface;
using DalneRio;

namespace Galretia.Logic.Settings.SizePolicy
{
    /// <summary>
    /// Base class that keeps input (original) and output (destination) size, offsets, scale and
    /// size methods consistent, and records each change as undoable history.
    /// </summary>
    public abstract class InputOutputSizePolicy
    {
        public struct SizePolicySetup
        {
            /// <summary>
            /// <c>true</c> if in file mode; <c>false</c> if in scanner mode.
            /// </summary>
            public bool FileMode { get; set; }

            /// <summary>
            /// File reader property interface to use in file mode.
            /// </summary>
            public FileReaderPropertyInterface FileReaderInterface { get; set; }

            /// <summary>
            /// Scanner property interface to use in scanner mode.
            /// </summary>
            public ScannerPropertyInterface ScannerInterface { get; set; }

            /// <summary>
            /// Original settings group.
            /// </summary>
            public SettingsOriginal OriginalSettings { get; set; }

            /// <summary>
            /// Destination  settings group.
            /// </summary>
            public SettingsDestination DestinationSettings { get; set; }

            /// <summary>
            /// Paper format series to pick presets from.
            /// </summary>
            public PaperSeries PaperSeries { get; set; }

            /// <summary>
            /// Preference settings. (Always overwrite input size)
            /// </summary>
            public SettingsPreferences PreferenceSettings { get; set; }

            /// <summary>
            /// Latest input detectino results
            /// </summary>
            public DetectionResults DetectionResults { get; set; }

            /// <summary>
            /// Units the application is using
            /// </summary>
            public GalretiaUnits Units { get; set; }

            /// <summary>
            /// Always overwrite input size
            /// </summary>
            public bool AlwaysOverwriteOriginalSettings { get; set; }
        }

        /// <summary>
        /// This is assigned only in the constructor, so mode, interfaces and settings groups stay
        /// fixed for the life of the policy.
        /// </summary>
        protected SizePolicySetup Setup { get; private set;}
        /// <summary>
        /// This is a working copy of the engine parameters; the Change methods edit it, and
        /// SubmitSizeParameters writes back only the fields that differ.
        /// </summary>
        protected struct InputOutputSettings
        {
            public double inputXoffset;
            public double inputYoffset;
            public double inputWidth;
            public double inputLength;
            public SizeMethodType inputSizemethod;

            public double outputXoffset;
            public double outputYoffset;
            public double outputWidth;
            public double outputLength;
            public double outputScale;
            public SizeMethodType outputSizemethod;
        }
        protected InputOutputSettings settings;

        /// <summary>
        /// If the length can be detected this is set to <c>true</c>.
        /// CIS scanners are currently the only 
        /// ones where the length is not yet known.
        /// </summary>
        public bool CanDetectLength { get; set; }

        /// <summary>
        /// In scanner mode the limit is the scanner's maximum width; in file mode it is the width
        /// reported by the file reader.
        /// </summary>
        protected double MaxWidth
        {
            get
            {
                if (!Setup.FileMode)
                    return Setup.ScannerInterface.MaxWidth;
                return Setup.FileReaderInterface.Width;
            }
        }
        /// <summary>
        /// Changes the input size
        /// </summary>
        /// <param name="xoffset">Left edge x-offset</param>
        /// <param name="yoffset">Top edge y-offset</param>
        /// <param name="width">Witdh</param>
        /// <param name="length">Length</param>
        public abstract void ChangeInputSize(double xoffset, double yoffset, double width, double length);
        /// <summary>
        /// Changes the input width only
        /// The input length is calculated on the basis of the minimum and maximum possibilities of the scanner.
        /// </summary>
        /// <param name="width">Width</param>
        public abstract void ChangeInputWidthOnly(double width);
        /// <summary>
        /// Changes the input length only
        /// The input width is calculated on the basis of the minimum and maximum possibilities of the scanner.
        /// </summary>
        /// <param name="Length">Length</param>
        public abstract void ChangeInputLengthOnly(double length);
        /// <summary>
        /// Changes the input size method (SizeIsMinimumSize, SizeIsMinimumLength, SizeIsMinimumWidth xo)
        /// </summary>
        /// <param name="sm">SizeMethods to be set</param>
        public abstract void ChangeInputSizeMethod(SizeMethodType sm);
        /// <summary>
        /// Changes the input size to the paper format provided
        /// </summary>
        /// <param name="format">Format to be applied</param>
        public abstract void ChangeInputPaperFormat(InputOutputFormatSize format);
        /// <summary>
        /// Changes the output size
        /// </summary>
        /// <param name="xoffset">Left edge x-offset</param>
        /// <param name="yoffset">Top edge y-offset</param>
        /// <param name="width">Witdh</param>
        /// <param name="length">Length</param>
        public abstract void ChangeOutputSize(double xoffset, double yoffset, double width, double length);
        /// <summary>
        /// Changes the output width only
        /// The output length is calculated on the basis of the minimum and maximum possibilities of the scanner.
        /// </summary>
        /// <param name="width">Width</param>
        public abstract void ChangeOutputWidthOnly(double width);
        /// <summary>
        /// Changes the output length only
        /// The output width is calculated on the basis of the minimum and maximum possibilities of the scanner.
        /// </summary>
        /// <param name="Length">Length</param>
        public abstract void ChangeOutputLengthOnly(double length);
        /// <summary>
        /// Changes the output size method (keep the same, calculate based on scale, manual, copy input size)
        /// </summary>
        /// <param name="sm">SizeMethods to be set</param>
        public abstract void ChangeOutputSizeMethod(SizeMethodType sm);
        /// <summary>
        /// Changes the output size to the paper format provided
        /// </summary>
        /// <param name="format">Format to be applied</param>
        public abstract void ChangeOutputPaperFormat(InputOutputFormatSize format);
        /// <summary>
        /// Changes the output scale only, the output size will be set on the basis of the input size and the output scale
        /// </summary>
        /// <param name="scale">Scale</param>
        public abstract void ChangeOutputScaleOnly(double scale);

        /// <summary>
        /// Recalculate the full output settings
        /// </summary>
        protected abstract void RecalculateOutput();
        /// <summary>
        /// Recalculates the scale depending upon the current output widht and length
        /// </summary>
        protected abstract void RecalculateOutputScale();
        /// <summary>
        /// Recalculates the output size based upon the scale
        /// </summary>
        protected abstract void RecalculateOutputSize();

        /// <summary>
        /// Setup the object with a required setup structure.
        /// </summary>
        /// <param name="setup"></param>
        protected InputOutputSizePolicy(SizePolicySetup setup)
        {
            Setup = setup;
        }

        /// <summary>
        /// Changes the input paper format to the paper format provided via a string [i.e. A4 (210,297)]
        /// </summary>
        /// <param name="name"></param>
        public void ChangeInputPaperFormat(string name)
        {
            // Re-entry is ignored while a submit is in progress, so value-change handlers fired by
            // the history writes cannot start a second change.
            if (IsInCall)
                return;
            // The working copy is refreshed first so the change is applied on top of the current
            // parameter values, not stale ones.
            SyncSizeParametersWithEngine();

            InputOutputFormatSize outputformat = Setup.PaperSeries.FindSizeFormat(name);
            // An unknown format name is ignored quietly, and nothing changes.
            if (outputformat == null)
                return;
            ChangeInputPaperFormat(outputformat);
        }

        /// <summary>
        /// Changes the output paper format to the paper format provided via a string [i.e. A4 (210,297)]
        /// </summary>
        /// <param name="name"></param>
        public void ChangeOutputPaperFormat(string name)
        {
            // This is the same re-entry guard as for the input format.
            if (IsInCall)
                return;
            SyncSizeParametersWithEngine();

            InputOutputFormatSize outputformat = Setup.PaperSeries.FindSizeFormat(name);
            // An unknown format name changes nothing.
            if (outputformat == null)
                return;
            ChangeOutputPaperFormat(outputformat);
        }

        private bool _isInCall;
        /// <summary>
        /// This flag is set only for the duration of SubmitSizeParameters, and it blocks both the
        /// string-format entry points and nested submits.
        /// </summary>
        protected bool IsInCall
        {
            get
            {
                return _isInCall;
            }
            set
            {
                _isInCall = value;
            }
        }
        /// <summary>
        /// Synchronize the current engine input and output setup paramters with the settings
        /// </summary>
        protected void SyncSizeParametersWithEngine()
        {
            // Every field is overwritten from the settings groups, so earlier unsubmitted edits in
            // the working copy are discarded.
            settings.inputXoffset = Setup.OriginalSettings.XOffset.Value;
            settings.inputYoffset = Setup.OriginalSettings.YOffset.Value;
            settings.inputWidth = Setup.OriginalSettings.Width.Value;
            settings.inputLength = Setup.OriginalSettings.Length.Value;
            settings.inputSizemethod = Setup.OriginalSettings.SizeMethod.Value;
            settings.outputXoffset = Setup.DestinationSettings.OutputXOffset.Value;
            settings.outputYoffset = Setup.DestinationSettings.OutputYOffset.Value;
            settings.outputWidth = Setup.DestinationSettings.OutputWidth.Value;
            settings.outputLength = Setup.DestinationSettings.OutputLength.Value;
            settings.outputScale = Setup.DestinationSettings.OutputScale.Value;
            settings.outputSizemethod = Setup.DestinationSettings.OutputSizeMethod.Value;
        }
        /// <summary>
        /// Submit all changed settings as new history items
        /// </summary>
        protected void SubmitSizeParameters()
        {
            // Writing to history can raise change handlers that call back here, and this guard
            // makes such nested calls do nothing.
            if (IsInCall)
                return;
            IsInCall = true;

            PARAMETER_ID paramToLog = PARAMETER_ID.NONE;

            // An out-of-range scale is replaced by the default before comparison, so an invalid
            // scale is never written to history.
            if (settings.outputScale < Setup.DestinationSettings.OutputScale.Min || settings.outputScale > Setup.DestinationSettings.OutputScale.Max)
                    settings.outputScale = Setup.DestinationSettings.OutputScale.Default;

            // Only fields that differ from their current value are added to history, and equal
            // values are skipped. These are exact double comparisons.
            if (settings.inputXoffset != Setup.OriginalSettings.XOffset.Value)
            {
                paramToLog = Setup.OriginalSettings.XOffset.ParameterID;
                Setup.OriginalSettings.XOffset.AddValueToHistory(settings.inputXoffset);
            }

            if (settings.inputYoffset != Setup.OriginalSettings.YOffset.Value)
            {
                // The log ID names the single parameter when only one changed, otherwise a group
                // ID. For example, changing X and Y offsets together is logged as
                // INPUTSIZE_HISTORY_GROUP.
                paramToLog = paramToLog == PARAMETER_ID.NONE ? Setup.OriginalSettings.YOffset.ParameterID : PARAMETER_ID.INPUTSIZE_HISTORY_GROUP;
                Setup.OriginalSettings.YOffset.AddValueToHistory(settings.inputYoffset);
            }

            // Input width is written only for the SizeIsMinimumSize or SizeIsMinimumWidth method, or when overwrite
            // is forced; under SizeIsMinimumLength a changed width is not stored.
            if (settings.inputWidth != Setup.OriginalSettings.Width.Value &&
                (Setup.AlwaysOverwriteOriginalSettings || settings.inputSizemethod == SizeMethodType.SizeIsMinimumSize || settings.inputSizemethod == SizeMethodType.SizeIsMinimumWidth))
            {

                paramToLog = paramToLog == PARAMETER_ID.NONE ? Setup.OriginalSettings.Width.ParameterID : PARAMETER_ID.INPUTSIZE_HISTORY_GROUP;
                Setup.OriginalSettings.Width.AddValueToHistory(settings.inputWidth);
            }

            // Input length is written only for the SizeIsMinimumSize or SizeIsMinimumLength method, or when overwrite is
            // forced; under SizeIsMinimumWidth a changed length is not stored.
            if (settings.inputLength != Setup.OriginalSettings.Length.Value &&
                (Setup.AlwaysOverwriteOriginalSettings || settings.inputSizemethod == SizeMethodType.SizeIsMinimumSize || settings.inputSizemethod == SizeMethodType.SizeIsMinimumLength))
            {

                paramToLog = paramToLog == PARAMETER_ID.NONE ? Setup.OriginalSettings.Length.ParameterID : PARAMETER_ID.INPUTSIZE_HISTORY_GROUP;
                Setup.OriginalSettings.Length.AddValueToHistory(settings.inputLength);
            }

            if (settings.inputSizemethod != Setup.OriginalSettings.SizeMethod.Value)
            {
                paramToLog = paramToLog == PARAMETER_ID.NONE ? Setup.OriginalSettings.SizeMethod.ParameterID : PARAMETER_ID.INPUTSIZE_HISTORY_GROUP;
                Setup.OriginalSettings.SizeMethod.AddValueToHistory(settings.inputSizemethod);
            }

            if (settings.outputXoffset != Setup.DestinationSettings.OutputXOffset.Value)
            {
                // When input and output both change the group becomes
                // INPUTOUTPUTSIZE_HISTORY_GROUP; output-only changes become
                // OUTPUTSIZE_HISTORY_GROUP.
                paramToLog = paramToLog == PARAMETER_ID.NONE ? Setup.DestinationSettings.OutputXOffset.ParameterID : 
                                                paramToLog == PARAMETER_ID.INPUTSIZE_HISTORY_GROUP ? PARAMETER_ID.INPUTOUTPUTSIZE_HISTORY_GROUP : PARAMETER_ID.OUTPUTSIZE_HISTORY_GROUP;
                Setup.DestinationSettings.OutputXOffset.AddValueToHistory(settings.outputXoffset);
            }

            if (settings.outputYoffset != Setup.DestinationSettings.OutputYOffset.Value)
            {
                paramToLog = paramToLog == PARAMETER_ID.NONE ? Setup.DestinationSettings.OutputYOffset.ParameterID :
                                                paramToLog == PARAMETER_ID.INPUTSIZE_HISTORY_GROUP ? PARAMETER_ID.INPUTOUTPUTSIZE_HISTORY_GROUP : PARAMETER_ID.OUTPUTSIZE_HISTORY_GROUP;
                Setup.DestinationSettings.OutputYOffset.AddValueToHistory(settings.outputYoffset);
            }

            if (settings.outputWidth != Setup.DestinationSettings.OutputWidth.Value)
            {
                paramToLog = paramToLog == PARAMETER_ID.NONE ? Setup.DestinationSettings.OutputWidth.ParameterID :
                                                paramToLog == PARAMETER_ID.INPUTSIZE_HISTORY_GROUP ? PARAMETER_ID.INPUTOUTPUTSIZE_HISTORY_GROUP : PARAMETER_ID.OUTPUTSIZE_HISTORY_GROUP;
                Setup.DestinationSettings.OutputWidth.AddValueToHistory(settings.outputWidth);
            }

            if (settings.outputLength != Setup.DestinationSettings.OutputLength.Value)
            {
                paramToLog = paramToLog == PARAMETER_ID.NONE ? Setup.DestinationSettings.OutputLength.ParameterID :
                                                paramToLog == PARAMETER_ID.INPUTSIZE_HISTORY_GROUP ? PARAMETER_ID.INPUTOUTPUTSIZE_HISTORY_GROUP : PARAMETER_ID.OUTPUTSIZE_HISTORY_GROUP;
                Setup.DestinationSettings.OutputLength.AddValueToHistory(settings.outputLength);
            }

            if (settings.outputScale != Setup.DestinationSettings.OutputScale.Value)
            {
                paramToLog = paramToLog == PARAMETER_ID.NONE ? Setup.DestinationSettings.OutputScale.ParameterID :
                                                paramToLog == PARAMETER_ID.INPUTSIZE_HISTORY_GROUP ? PARAMETER_ID.INPUTOUTPUTSIZE_HISTORY_GROUP : PARAMETER_ID.OUTPUTSIZE_HISTORY_GROUP;
                Setup.DestinationSettings.OutputScale.AddValueToHistory(settings.outputScale);
            }

            if (settings.outputSizemethod != Setup.DestinationSettings.OutputSizeMethod.Value)
            {
                paramToLog = paramToLog == PARAMETER_ID.NONE ? Setup.DestinationSettings.OutputSizeMethod.ParameterID :
                                                paramToLog == PARAMETER_ID.INPUTSIZE_HISTORY_GROUP ? PARAMETER_ID.INPUTOUTPUTSIZE_HISTORY_GROUP : PARAMETER_ID.OUTPUTSIZE_HISTORY_GROUP;
                Setup.DestinationSettings.OutputSizeMethod.AddValueToHistory(settings.outputSizemethod);
            }
            // All additions are submitted as one history action, so a single undo reverts the
            // whole size change. paramToLog stays NONE if nothing changed.
            HistoryActionManager.Instance.SubmitHistoryActions(true, (int)paramToLog); // full size changed.
            // The flag is not reset if any history call throws, and later calls would then be
            // ignored.
            IsInCall = false;
        }
        /// <summary>
        /// Calculates Width and Xoffset
        /// </summary>
        /// <param name="width"></param>
        /// <param name="offset"></param>
        /// <param name="sizeMethod"></param>
        public void CalculateWidthAndXOffset(out double width, out double offset, SizeMethodType sizeMethod)
        {
            // First check if size is forced
            bool canPickUpPaperFromReverse = Setup.ScannerInterface.SupportsOffsetLoad && Setup.OriginalSettings.OffsetLoad.Value;
            // The detection cases take the detected left edge and width and then refine them; the
            // other cases use the stored width and centre it when needed.
            switch (sizeMethod)
            {
                // Detection Based
                case SizeMethodType.SizeIsMinimumWidth:
                case SizeMethodType.KeepOriginalSize:
                    // were detected
                    width = Setup.DetectionResults.Size.Width;
                    // swapped or detected
                    offset = Setup.DetectionResults.Size.Left;
                    // The demo scanner always reports full width at offset 0 and skips all
                    // snapping.
                    if (Setup.ScannerInterface.IsDemoScanner)
                    {
                        // to prevent offset is to big if "swapped" x,y results
                        offset = 0;
                        // create fake demo width
                        width = Setup.ScannerInterface.MaxWidth;
                        return;
                    }
                    // Use detected from hardware or simulated detected from file.
                    if (Setup.OriginalSettings.AutoSizeMethod.Value != AutoSizeMethodType.Software)
                    {
                        // Sensor-based width is used only when the paper cannot be picked up from
                        // the reverse side.
                        if (Setup.ScannerInterface.HasAutoSizeSensors && !canPickUpPaperFromReverse)
                        {
                            CalculateWidthBasedOnSensors(out width, out offset);
                            break;
                        }
                        // Otherwise the detected width and offset are snapped to the paper series,
                        // and centring applies for centre load or reverse pickup.
                        Setup.PaperSeries.SnapWidthAndOffset(ref width, ref offset, Setup.OriginalSettings.AutoSizeMethod.Value, Setup.ScannerInterface.MaxWidth, Setup.ScannerInterface.CenterLoad || canPickUpPaperFromReverse);
                    }
                    break;
                // Manual and original based.
                case SizeMethodType.SizeIsMinimumLength:
                case SizeMethodType.SizeIsMinimumSize:
                default:
                    width = Setup.OriginalSettings.Width.Value;
                    // For centred paper the offset splits the spare width evenly. For example, a
                    // max of 216 and a width of 210 gives an offset of 3.
                    if (Setup.ScannerInterface.CenterLoad || canPickUpPaperFromReverse)
                        offset = (Setup.ScannerInterface.MaxWidth - width) / 2;
                    else
                        offset = 0;
                    break;
            }
        }
        /// <summary>
        /// Calculates the width if auto detected sensors are avaliable.
        /// </summary>
        /// <remarks>
        /// offset is always set to 0. This is because the special cases of center loading ADF are already covered in the Scanner property interface.
        /// Special cases like center loading ADF or pick up from reverse can safely assume that offset is 0.
        /// </remarks>
        /// <param name="width">width</param>
        /// <param name="offset">offset</param>
        public void CalculateWidthBasedOnSensors(out double width, out double offset)
        {
            // do not change normal scanner situation
            offset = 0;
            // The sensors give a bracket of possible widths, and the series picks the best paper
            // width inside it.
            double min = Setup.ScannerInterface.DetectedMinPaperWidth;
            double max = Setup.ScannerInterface.DetectedMaxPaperWidth;
            double maxUnits = Setup.ScannerInterface.MaxWidth;
            // An oversize reading is only logged; the value is kept. The small tolerance absorbs
            // rounding from unit conversion.
            if (max > maxUnits + 0.000001)
            {
                Log.WriteLine(Log.Level.Warning, String.Format("Detected Width ({0}) > Max Scan Width ({1})", max, maxUnits));
            }
            // A missing or zero maximum reading falls back to the scanner's maximum width, so the
            // snap always gets a usable upper bound.
            if (max <= 0)
            {
                Log.WriteLine(Log.Level.Warning, String.Format("Detected Width ({0}) <= 0", max));
                max = maxUnits;
            }
            width = Setup.PaperSeries.FindBestSnapTo(min, max, Setup.OriginalSettings.AutoSizeMethod.Value);
        }
        /// <summary>
        /// Calculates length and top (Y) offset
        /// </summary>
        /// <param name="length"></param>
        /// <param name="offset"></param>
        /// <param name="width">width used to look up possible lengths</param>
        /// <param name="sizeMethod"></param>
        public void CalculateLengthAndYOffset(out double length, out double offset, double width, SizeMethodType sizeMethod)
        {
            // Both outputs are zero unless a case below sets them, for example detection with
            // CanDetectLength false.
            length = 0;
            offset = 0;
            switch (sizeMethod)
            {
                // Both Detected
                case SizeMethodType.SizeIsMinimumWidth:
                case SizeMethodType.KeepOriginalSize:
                    // Are both detected take the offset
                    if (Setup.ScannerInterface.IsDemoScanner)
                    {
                        // to prevent offset is to big if "swapped" x,y results
                        offset = 0;
                        // create fake demo length
                        length = Setup.ScannerInterface.MaxLength;
                        return;
                    }
                    // When the length is not yet known, the result is length 0 and offset 0.
                    if (CanDetectLength)
                    {
                        // swapped or detected
                        length = Setup.DetectionResults.Size.Length;
                        offset = Setup.DetectionResults.Size.Top;
                        if (Setup.OriginalSettings.AutoSizeMethod.Value != AutoSizeMethodType.Software)
                        {
                            List<double> lengths = Setup.PaperSeries.FindPossibleLengths(width, Setup.OriginalSettings.AutoSizeMethod.Value);
                            if (lengths.Count > 0)
                            {
                                // The possible paper length nearest to the detected length is
                                // chosen, and ties go to the first one in the list.
                                double snap = lengths.OrderBy(x => Math.Abs(x - Setup.DetectionResults.Size.Length)).First(); // this might not be the best solution
                                // The snapped page is centred on the detection. For example, a
                                // detected length of 290 at top 10 that snaps to 297 gives an
                                // offset of 6.5.
                                offset = offset - (snap - length)/2;  // take the center above or below the detected selection
                                // The offset is clamped so that snapping to a longer page never
                                // yields a negative top edge.
                                offset = Math.Max(0, offset);
                                length = snap;
                                break;
                            }
                        }
                    }
                    break;
                // Both Original or Manual, this just a fallback action, normally never reached
                case SizeMethodType.SizeIsMinimumSize:
                case SizeMethodType.SizeIsMinimumLength:
                default:
                    // These values are read straight from the original settings, with no snapping
                    // or clamping.
                    length = Setup.OriginalSettings.Length.Value;
                    offset = Setup.OriginalSettings.YOffset.Value;
                    break;
            }
        }
    }
}
