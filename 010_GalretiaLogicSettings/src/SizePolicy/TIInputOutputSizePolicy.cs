using System;
using System.Linq;
using Galretia.Logic.Primitives;
using Galretia.Logic.Primitives.InputOutputFormat;
using Galretia.Logic.Features.PaperSeries;
using DalneRio;
using AMS.Profile;
using System.Globalization;

namespace Galretia.Logic.Settings.SizePolicy
{
    /// <summary>
    /// Inherits Input/Output size policy related to TI engine.
    /// </summary>
    public class TIInputOutputSizePolicy : InputOutputSizePolicy
    {
        public TIInputOutputSizePolicy(InputOutputSizePolicy.SizePolicySetup setup)
            : base(setup)
        {
        }

        /// <summary>
        /// Returns true if one value is about 0.5cm different from value of other
        /// </summary>
        /// <param name="orgValue"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        private bool IsChanged(double orgValue, double newValue)
        {
            // The 0.5 cm threshold is converted to the current units first, so the test behaves
            // the same in cm, mm or inches; differences of 0.5 cm or less count as unchanged.
            return Math.Abs(orgValue - newValue) > Setup.Units.ConvertToCurrent(0.5, unitType.Centimeter);
        }

        /// <summary>
        /// Recalculates the output size or the output scale,
        /// depending on settings.outputSizemethod.
        /// </summary>
        protected override void RecalculateOutput()
        {
            switch (settings.outputSizemethod)
            {
                // In this policy KeepOriginalSize on the output side means the output is driven by its
                // scale, and SizeIsMinimumSize means it is driven by its size.
                case SizeMethodType.KeepOriginalSize:
                    RecalculateOutputSize();
                    break;
                case SizeMethodType.SizeIsMinimumSize:
                    RecalculateOutputScale();
                    break;
                case SizeMethodType.SizeIsMinimumLength:
                case SizeMethodType.SizeIsMinimumWidth:
                    // SizeIsMinimumLength and SizeIsMinimumWidth are not valid output methods. They are only
                    // logged, and the output is left as it was.
                    DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, String.Format(CultureInfo.InvariantCulture, "Invalid size method ({0})", settings.outputSizemethod));
                    break;
            }
        }

        /// <summary>
        /// Recalculates settings.outputScale, settings.outputSizemethod
        /// and, if the scale has to be limited, settings.outputWidth and settings.outputLength
        /// depending on values
        /// settings.inputWidth, settings.inputLength and settings.inputSizemethod -
        /// setup the rest of parameters to consistent state.
        /// </summary>
        protected override void RecalculateOutputScale()
        {
            InputOutputFormatSize insrc = new InputOutputFormatSize("", PaperSeriesType.Generic, settings.inputSizemethod, settings.inputWidth, settings.inputLength, GalretiaUnits.CurrentUnits);
            InputOutputFormatScale outscale = new InputOutputFormatScale("", settings.outputScale, false);
            InputOutputFormatSize outsize = new InputOutputFormatSize("", PaperSeriesType.Generic, SizeMethodType.SizeIsMinimumSize, settings.outputWidth, settings.outputLength, GalretiaUnits.CurrentUnits);
            PaperSeries.RecalculateOutputScale(insrc, outsize, ref outscale);

            settings.outputScale = outscale.Scale;
            // The output is now defined by its size, not its scale, so the method is forced to
            // SizeIsMinimumSize whatever it was before.
            settings.outputSizemethod = SizeMethodType.SizeIsMinimumSize;
            // When the scale calculation reports autoscale, no range check or clamping is applied
            // and the computed scale is stored unchanged.
            if (outscale.AutoScale)
                return; // autoscale is on
            // Both bounds are inclusive; a scale that lands exactly on Min or Max is kept as
            // computed and the output size is left as it was.
            if (outscale.Scale >= Setup.DestinationSettings.OutputScale.Min && outscale.Scale <= Setup.DestinationSettings.OutputScale.Max)
                return; // ok, its valid

            // limit the scale
            settings.outputScale = Math.Min(Setup.DestinationSettings.OutputScale.Max, Math.Max(Setup.DestinationSettings.OutputScale.Min, outscale.Scale));
            // recalculate the rest
            insrc = new InputOutputFormatSize("", PaperSeriesType.Generic, settings.inputSizemethod, settings.inputWidth, settings.inputLength, GalretiaUnits.CurrentUnits);
            // Once the scale is clamped, the output size is recomputed from that fixed scale so
            // width and length match the scale actually sent to the engine.
            outscale = new InputOutputFormatScale("", settings.outputScale, false);
            outsize = new InputOutputFormatSize("", PaperSeriesType.Generic, SizeMethodType.SizeIsMinimumSize, settings.outputWidth, settings.outputLength, GalretiaUnits.CurrentUnits);
            PaperSeries.RecalculateOutputSize(insrc, outscale, ref outsize);

            settings.outputWidth = outsize.Width;
            settings.outputLength = outsize.Length;
        }

        /// <summary>
        /// Recalculates settings.outputWidth, settings.outputLength, settings.outputSizemethod
        /// depending on values
        /// settings.inputWidth, settings.inputLength, settings.inputSizemethod and settings.outputScale -
        /// setup the rest of parameters to consistent state.
        /// </summary>
        protected override void RecalculateOutputSize()
        {
            InputOutputFormatSize insrc = new InputOutputFormatSize("", PaperSeriesType.Generic, settings.inputSizemethod, settings.inputWidth, settings.inputLength, GalretiaUnits.CurrentUnits);
            InputOutputFormatScale outscale = new InputOutputFormatScale("", settings.outputScale, false);
            InputOutputFormatSize outsize = new InputOutputFormatSize("", PaperSeriesType.Generic, SizeMethodType.SizeIsMinimumSize, settings.outputWidth, settings.outputLength, GalretiaUnits.CurrentUnits);
            PaperSeries.RecalculateOutputSize(insrc, outscale, ref outsize);

            settings.outputWidth = outsize.Width;
            settings.outputLength = outsize.Length;
            settings.outputSizemethod = SizeMethodType.KeepOriginalSize;
        }

        /// <summary>
        /// Sets the width, leaves the length and offsets untouched. If necesssary resets xsize method.
        /// </summary>
        public override void ChangeInputWidthOnly(double width)
        {
            // Every public change method exits while a call is already in progress, so engine
            // callbacks triggered by SubmitSizeParameters cannot re-enter it.
            if (IsInCall)
                return;

            this.SyncSizeParametersWithEngine();

            // This compares against the width held in the original settings, not the current one,
            // so small edits relative to that value are ignored.
            bool changed = IsChanged(Setup.OriginalSettings.Width.Value, width);

            // if xsize method is specified then reset it
            switch (settings.inputSizemethod)
            {
                // Editing the width cancels width detection: SizeIsMinimumLength becomes SizeIsMinimumSize and
                // KeepOriginalSize becomes SizeIsMinimumWidth. Either transition forces the change through
                // even when the width moved by 0.5 cm or less.
                case SizeMethodType.SizeIsMinimumLength:
                    settings.inputSizemethod = SizeMethodType.SizeIsMinimumSize;
                    changed = true;
                    break;
                case SizeMethodType.KeepOriginalSize:
                    settings.inputSizemethod = SizeMethodType.SizeIsMinimumWidth;
                    changed = true;
                    break;
            }

            if (changed == false)
                return; // its not changed, breaks the recursion.

            // The new width is written only after the size method has been adjusted, so
            // RecalculateOutput sees the method that matches a manually set width.
            settings.inputWidth = width;
            this.RecalculateOutput();
            this.SubmitSizeParameters();
        }


        /// <summary>
        /// Sets the length, leaves width and offsets untouched. If necesssary resets input size method.
        /// </summary>
        public override void ChangeInputLengthOnly(double length)
        {
            if (IsInCall)
                return;

            // Unlike ChangeInputWidthOnly, this check runs before syncing with the engine, and a
            // change of size method alone never forces an update.
            if (IsChanged(Setup.OriginalSettings.Length.Value, length) == false)
                return; // its not changed, breaks the recursion.

            this.SyncSizeParametersWithEngine();

            // if size method is specified then reset it
            switch (settings.inputSizemethod)
            {
                // Editing the length cancels length detection: SizeIsMinimumWidth becomes SizeIsMinimumSize
                // and KeepOriginalSize becomes SizeIsMinimumLength.
                case SizeMethodType.SizeIsMinimumWidth:
                    settings.inputSizemethod = SizeMethodType.SizeIsMinimumSize;
                    break;
                case SizeMethodType.KeepOriginalSize:
                    settings.inputSizemethod = SizeMethodType.SizeIsMinimumLength;
                    break;
            }

            settings.inputLength = length;
            this.RecalculateOutput();
            this.SubmitSizeParameters();
        }

        /// <summary>
        /// Sets input size, if it is changed, recalculate input and output parameters to consistent state.
        /// </summary>
        /// <returns></returns>
        public override void ChangeInputSize(double xoffset, double yoffset, double width, double length)
        {
            if (IsInCall)
                return;

            this.SyncSizeParametersWithEngine();

            bool xoffsetChanged = IsChanged(settings.inputXoffset, xoffset);
            bool yoffsetChanged = IsChanged(settings.inputYoffset, yoffset);
            bool widthChanged = IsChanged(settings.inputWidth, width);
            bool lengthChanged = IsChanged(settings.inputLength, length);

            // Each size method keeps detection only on the axis that was not edited. An edit to an
            // already manual axis leaves the method as it is.
            SizeMethodType newspec = settings.inputSizemethod;
            switch (settings.inputSizemethod)
            {
                case SizeMethodType.SizeIsMinimumWidth:
                    if (yoffsetChanged || lengthChanged)
                        newspec = SizeMethodType.SizeIsMinimumSize;
                    break;
                case SizeMethodType.SizeIsMinimumLength:
                    if (xoffsetChanged || widthChanged)
                        newspec = SizeMethodType.SizeIsMinimumSize;
                    break;
                case SizeMethodType.KeepOriginalSize:
                    // With KeepOriginalSize, editing only the x axis keeps length detection as
                    // SizeIsMinimumWidth, editing only the y axis keeps width detection as SizeIsMinimumLength,
                    // and editing both axes drops to SizeIsMinimumSize.
                    if ((xoffsetChanged || widthChanged) && !yoffsetChanged && !lengthChanged)
                        newspec = SizeMethodType.SizeIsMinimumWidth; // lengt offset leave unchanged
                    else if ((yoffsetChanged || lengthChanged) && !xoffsetChanged && !widthChanged)
                        newspec = SizeMethodType.SizeIsMinimumLength; // width and xoffset leave unchanged
                    else if (xoffsetChanged || widthChanged || yoffsetChanged || lengthChanged)
                        newspec = SizeMethodType.SizeIsMinimumSize;
                    break;
                case SizeMethodType.SizeIsMinimumSize:
                    break;
            }

            // All four values are stored even if none differ by more than 0.5 cm, so the input is
            // always recalculated and submitted again.
            settings.inputXoffset = xoffset;
            settings.inputYoffset = yoffset;
            settings.inputWidth = width;
            settings.inputLength = length;
            settings.inputSizemethod = newspec;
            this.RecalculateOutput();
            this.SubmitSizeParameters();
        }

        public override void ChangeInputSizeMethod(SizeMethodType sm)
        {
            if (IsInCall)
                return;

            this.SyncSizeParametersWithEngine();
            settings.inputSizemethod = sm;
            // Width and offset are taken from detection only when a size was detected; otherwise
            // the current values are kept and only the method changes.
            if (Setup.DetectionResults.SizeDetected)
            {
                // change width
                switch (sm)
                {
                    case SizeMethodType.SizeIsMinimumLength:
                    case SizeMethodType.KeepOriginalSize:
                        this.CalculateWidthAndXOffset(out settings.inputWidth, out settings.inputXoffset, settings.inputSizemethod);
                        break;
                }

                // change length
                switch (sm)
                {
                    case SizeMethodType.SizeIsMinimumWidth:
                    case SizeMethodType.KeepOriginalSize:
                        // The length is calculated after the width, and it receives the width as a
                        // parameter, so for KeepOriginalSize the width must be updated first.
                        this.CalculateLengthAndYOffset(out settings.inputLength, out settings.inputYoffset, settings.inputWidth, settings.inputSizemethod);
                        break;
                }
            }
            this.RecalculateOutput();
            this.SubmitSizeParameters();
        }

        /// <summary>
        /// This method has no IsInCall guard and no change check, so every call recalculates and
        /// submits.
        /// </summary>
        public override void ChangeInputPaperFormat(InputOutputFormatSize format)
        {
            // The offsets are reset to zero because a paper format defines its size from the
            // origin.
            settings.inputXoffset = 0;
            settings.inputYoffset = 0;
            settings.inputWidth = format.Width;
            settings.inputLength = format.Length;
            settings.inputSizemethod = format.SizeMethod;
            this.RecalculateOutput();
            this.SubmitSizeParameters();
        }

        public override void ChangeOutputPaperFormat(InputOutputFormatSize format)
        {
            settings.outputWidth = format.Width;
            settings.outputLength = format.Length;
            settings.outputSizemethod = format.SizeMethod;
            // The scale is always recalculated from the new output format, whatever SizeMethod the
            // format carries, because RecalculateOutputScale overwrites the method with
            // SizeIsMinimumSize.
            this.RecalculateOutputScale();
            this.SubmitSizeParameters();
        }

        public override void ChangeOutputSize(double xoffset, double yoffset, double width, double length)
        {
            if (IsInCall)
                return;

            this.SyncSizeParametersWithEngine();

            bool xoffsetChanged = IsChanged(settings.outputXoffset, xoffset);
            bool yoffsetChanged = IsChanged(settings.outputYoffset, yoffset);
            bool widthChanged = IsChanged(settings.outputWidth, width);
            bool lengthChanged = IsChanged(settings.outputLength, length);

            // The method counts as changed while the output is not SizeIsMinimumSize, so entering an
            // explicit size always switches to size-driven output, even with identical values.
            if (!xoffsetChanged && !yoffsetChanged && !widthChanged && !lengthChanged && settings.outputSizemethod == SizeMethodType.SizeIsMinimumSize)
                return; // nothing changed - recursion break

            settings.outputWidth = width;
            settings.outputLength = length;
            settings.outputXoffset = xoffset;
            settings.outputYoffset = yoffset;
            this.RecalculateOutputScale();
            this.SubmitSizeParameters();
        }

        public override void ChangeOutputWidthOnly(double width)
        {
            if (IsInCall)
                return;

            // The comparison uses the destination's current values, so the early return happens
            // only when the output is already size-driven and the width is within 0.5 cm.
            if (Setup.DestinationSettings.OutputSizeMethod.Value == SizeMethodType.SizeIsMinimumSize && IsChanged(Setup.DestinationSettings.OutputWidth.Value, width) == false)
                return; // not changed, break recursion

            this.SyncSizeParametersWithEngine();

            settings.outputWidth = width;
            this.RecalculateOutputScale();
            this.SubmitSizeParameters();
        }

        public override void ChangeOutputLengthOnly(double length)
        {
            if (IsInCall)
                return;

            if (Setup.DestinationSettings.OutputSizeMethod.Value == SizeMethodType.SizeIsMinimumSize && IsChanged(Setup.DestinationSettings.OutputLength.Value, length) == false)
                return; // not changed, break recursion
            
            this.SyncSizeParametersWithEngine();

            settings.outputLength = length;
            this.RecalculateOutputScale();
            this.SubmitSizeParameters();
        }

        public override void ChangeOutputSizeMethod(SizeMethodType sm)
        {
            if (IsInCall)
                return;

            // recursion break
            if (Setup.DestinationSettings.OutputSizeMethod.Value == sm)
                return; // size method didn't changed;

            this.SyncSizeParametersWithEngine();

            settings.outputSizemethod = sm;
            this.RecalculateOutput();
            this.SubmitSizeParameters();
        }

        public override void ChangeOutputScaleOnly(double scale)
        {
            if (IsInCall)
                return;
            
            // A scale within 0.01 of the current one counts as unchanged only when the output is
            // already scale-driven (KeepOriginalSize); otherwise it is applied so the method switches
            // over.
            if (Setup.DestinationSettings.OutputSizeMethod.Value == SizeMethodType.KeepOriginalSize && Math.Abs(scale - Setup.DestinationSettings.OutputScale.Value) < 0.01)
                return;  // recursion break
            
            this.SyncSizeParametersWithEngine();

            settings.outputScale = Math.Min(Setup.DestinationSettings.OutputScale.Max, Math.Max(Setup.DestinationSettings.OutputScale.Min, scale));
            this.RecalculateOutputSize();
            this.SubmitSizeParameters();
        }

    }
}
