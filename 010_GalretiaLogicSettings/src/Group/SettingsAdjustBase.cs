/*
 * Holds the image adjustment settings for a scan and keeps related values consistent with each
 * other. SettingsWithModeBase adds a scan mode setting and derives a bit depth from it.
 * SettingsAdjustBase declares the adjustment settings, and subclasses call its protected methods
 * to apply defaults, resets and ranges. Handlers registered in AddPropertyEventHandlers keep the
 * black/white threshold in step with Invert and copy the Mirror flag into the shared detection
 * results. The public setter methods queue one or more values with AddValueToHistory and then call
 * SubmitHistoryActions once, while static helpers convert between balance slider values and gamma
 * multipliers.
 */
using System;
using System.Drawing;
using Galretia.Logic.Settings.Item;
using Galretia.Logic.TaskEngine;
using Galretia.Logic.TaskEngine.PropertyInterface;

using Galretia.Logic.Primitives.History;
using Galretia.Logic.Features;

namespace Galretia.Logic.Settings.Group
{
    public abstract class SettingsWithModeBase : SettingsCollectionBase
    {
        public SettingEnum<ScanModeType> ScanMode;
        protected CTParameter<bool> m_bScanModeInPreset = new CTParameter<bool>(PARAMETER_ID.SCAN_MODE_IN_PRESET);

        public ScanBitModeType ScanBitMode
        {
            // Mode values ordered below COLOR24BIT map to 8-bit, and the rest map to 24-bit. This
            // relies on the declaration order of ScanModeType.
            get { return ScanMode.Value < ScanModeType.COLOR24BIT ? ScanBitModeType.SCANMODE_8BIT : ScanBitModeType.SCANMODE_24BIT; }
        }

        protected SettingsWithModeBase(string sectionSettings)
            : base(sectionSettings)
        {
        }
    }

    /// <summary>
    /// Basic image adjustment functionality shared by multiple feature sets.
    /// </summary>
    public abstract class SettingsAdjustBase : SettingsWithModeBase
    {
        /// <summary>
        /// Supplies most of the limits applied in SetImageAdjustRanges and is read only there in
        /// this class.
        /// </summary>
        private readonly ImageAdjustmentPropertyInterface imageAdjustSpecs;
        /// <summary>
        /// Shared with other code: the Auto*Set methods read detected values from it, and
        /// Mirror_ParamChanged writes the mirror flag into it.
        /// </summary>
        private readonly DetectionResults detection;

        public SettingSimple<bool> Invert;
        public SettingSimpleReadonly<bool> Mirror;
        public SettingSimpleReadonly<bool> AutoAlign;
        public SettingRange<double> Align;
        public SettingEnum<double> FixedRotation;
        public SettingSimple<int> FillColor;
        public SettingRange<int> Brightness;
        public SettingRange<int> Contrast;
        public SettingRange<double> Gamma;
        public SettingRangeReadonly<int> WhitePoint;
        public SettingRangeReadonly<int> BlackPoint;
        public SettingSimpleReadonly<bool> AutoWhitePoint;
        public SettingSimpleReadonly<bool> AutoBlackPoint;
        public SettingRange<int> EnhanceWhite;
        public SettingRange<int> EnhanceBlack;
        public SettingSimpleReadonly<bool> AutoEnhanceWhite;
        public SettingSimpleReadonly<bool> AutoEnhanceBlack;
        public SettingRange<double> UnsharpRadius;
        public SettingRange<int> UnsharpIntensity;
        public SettingRange<int> UnsharpThreshold;
        public SettingRange<int> Smoothen;
        public SettingRange<int> BalanceR;
        public SettingRange<int> BalanceG;
        public SettingRange<int> BalanceB;
        public SettingRange<int> Saturation;
        public SettingSimple<bool> EnhanceGray;
        public SettingRange<int> BwThreshold;
        /// <summary>
        /// The threshold as it would be without inversion; when Invert is true, BwThreshold holds
        /// 255 minus this, so an uncorrected 150 shows as 105.
        /// </summary>
        public int bwThresholdUncorrected;
        public SettingRange<int> BwAdaptiveLevel;
        public SettingRange<int> BwAdaptiveLevel2012;
        public SettingEnum<BwaMethodType> BWAMethod;
        public SettingRange<int> Despeckle;
        public SettingRange<int> Holefilling;

        //-Auto-indexed color
        public SettingSimple<IndexedColorMap> IndexedColorMap;
        public SettingSimple<bool> IndexedColorShowInViewer;
        public SettingSimple<bool> AutoIndexedColor;
        public SettingRange<int> AutoIndexedWantedNumberOfColor;

        //Constructor
        protected SettingsAdjustBase(string sectionSettings, ImageAdjustmentPropertyInterface imageAdjustSpecs, DetectionResults detection)
            : base(sectionSettings)
        {
            this.imageAdjustSpecs = imageAdjustSpecs;
            this.detection        = detection;
        }

        #region eventhandling

        /// <summary>
        /// Adds this class's handlers first and then lets the base class register its own.
        /// </summary>
        protected override void AddPropertyEventHandlers()
        {
            Mirror.ParamChanged             += Mirror_ParamChanged;

            BwThreshold.ParamChanged        += Threshold_ParamChanged;
            Invert.ParamChanged             += Invert_ParamChanged;
                        
            base.AddPropertyEventHandlers();
        }

        /// <summary>
        /// Re-derives the visible threshold from the stored uncorrected value whenever Invert
        /// changes, with AddNextToHistory cleared during the assignment and set back to true
        /// afterwards regardless of its earlier value. If the assignment raises
        /// Threshold_ParamChanged, that handler recovers the same uncorrected value, because 255 -
        /// (255 - u) = u.
        /// </summary>
        private void Invert_ParamChanged(object sender, SettingEventArgs a)
        {
            HistoryActionManager.Instance.AddNextToHistory = false;
            BwThreshold.Value = Invert.Value ? (255 - bwThresholdUncorrected) : bwThresholdUncorrected;
            HistoryActionManager.Instance.AddNextToHistory = true;
        }

        /// <summary>
        /// Converts the visible threshold back to its uninverted form, e.g. Invert true and
        /// BwThreshold 200 store 55.
        /// </summary>
        private void Threshold_ParamChanged(object sender, SettingEventArgs a)
        {
            bwThresholdUncorrected = Invert.Value ? (255 - BwThreshold.Value) : BwThreshold.Value;
        }

        /// <summary>
        /// Pushes the mirror state into the detection results so that later alignment detection
        /// sees it.
        /// </summary>
        private void Mirror_ParamChanged(object sender, SettingEventArgs a)
        {
           detection.AlignmentMirror = Mirror.Value;
        }

        #endregion

        #region IPropertiesHmi Members

        /// <summary>
        /// Always queues the flag itself; the detected alignment is queued only when enabling and a
        /// detection exists, so turning the flag off leaves Align at its current value.
        /// </summary>
        public void AutoAlignSet(bool value)
        {
            AutoAlign.AddValueToHistory(value);
            if (value && detection.AlignmentDetected)
            {
                Align.AddValueToHistory(detection.Alignment);
            }

            HistoryActionManager.Instance.SubmitHistoryActions(HistoryActionManager.Instance.HistoryEnabled);
        }

        /// <summary>
        /// Same pattern as AutoAlignSet, gated on AutoEnhanceBwDetected, which AutoEnhanceBlackSet
        /// also uses.
        /// </summary>
        public void AutoEnhanceWhiteSet(bool value)
        {
            AutoEnhanceWhite.AddValueToHistory(value);
            if (value && detection.AutoEnhanceBwDetected)
            {
                EnhanceWhite.AddValueToHistory(detection.EnhanceWhite);
            }
            HistoryActionManager.Instance.SubmitHistoryActions(HistoryActionManager.Instance.HistoryEnabled);
        }

        public void AutoEnhanceBlackSet(bool value)
        {
            AutoEnhanceBlack.AddValueToHistory(value);
            if (value && detection.AutoEnhanceBwDetected)
            {
                EnhanceBlack.AddValueToHistory(detection.EnhanceBlack);
            }
            HistoryActionManager.Instance.SubmitHistoryActions(HistoryActionManager.Instance.HistoryEnabled);
        }

        /// <summary>
        /// White and black point auto setters share the AutoBwPointDetected gate, so either one
        /// copies only its own detected point.
        /// </summary>
        public void AutoWhitePointSet(bool value)
        {
            AutoWhitePoint.AddValueToHistory(value);
            if (value && detection.AutoBwPointDetected)
            {
                WhitePoint.AddValueToHistory(detection.WhitePoint);
            }
            HistoryActionManager.Instance.SubmitHistoryActions(HistoryActionManager.Instance.HistoryEnabled);
        }
        public void AutoBlackPointSet(bool value)
        {
            AutoBlackPoint.AddValueToHistory(value);
            if (value && detection.AutoBwPointDetected)
            {
                BlackPoint.AddValueToHistory(detection.BlackPoint);
            }
            HistoryActionManager.Instance.SubmitHistoryActions(HistoryActionManager.Instance.HistoryEnabled);
        }

        /// <summary>
        /// Queues the new mirror state, requeues the current fixed rotation unchanged and negates
        /// the fine alignment, e.g. 2.5 degrees becomes -2.5, all before a single submit.
        /// </summary>
        public void MirrorSet(bool value)
        {
            Mirror.AddValueToHistory(value);
            FixedRotation.AddValueToHistory(FixedRotation.Value);

            Align.AddValueToHistory(-Align.Value);


            HistoryActionManager.Instance.SubmitHistoryActions(HistoryActionManager.Instance.HistoryEnabled);
        }
        
        /// <summary>
        /// Keeps black point below white point with a gap of 10 by moving the white point when
        /// needed. Example: WhitePoint 90, bp 100 gives wp 110. With WhitePoint.Max 255 and bp 250,
        /// wp would be 260, so it is clamped to 255 and bp drops to 245. Submits with UseHistory
        /// rather than HistoryEnabled.
        /// </summary>
        public void SetBlackPoint(int bp)
        {
            if (bp >= WhitePoint.Value)
            {
                int wp = bp + 10;
                if(wp > WhitePoint.Max)
                {
                    wp = WhitePoint.Max;
                    bp = wp - 10;
                }
                WhitePoint.AddValueToHistory(wp);
            }
            BlackPoint.AddValueToHistory(bp);
            HistoryActionManager.Instance.SubmitHistoryActions(UseHistory);
        }

        /// <summary>
        /// Mirror image of SetBlackPoint: with BlackPoint 20, BlackPoint.Min 0 and wp 5, bp would
        /// be -5, so it becomes 0 and wp rises to 10.
        /// </summary>
        public void SetWhitePoint(int wp)
        {
            if (wp <= BlackPoint.Value)
            {
                int bp = wp - 10;
                if(bp < BlackPoint.Min)
                {
                    bp = BlackPoint.Min;
                    wp = bp + 10;
                }
                BlackPoint.AddValueToHistory(bp);
            }
            WhitePoint.AddValueToHistory(wp);
            HistoryActionManager.Instance.SubmitHistoryActions(UseHistory);
        }

        /// <summary>
        /// All three channels are queued before one submit, so they are handed to
        /// SubmitHistoryActions together.
        /// </summary>
        public void SetBalance(int bR, int bG, int bB)
        {
            BalanceR.AddValueToHistory(bR);
            BalanceG.AddValueToHistory(bG);
            BalanceB.AddValueToHistory(bB);

            HistoryActionManager.Instance.SubmitHistoryActions(UseHistory);
        }

        #endregion

        /// <summary>
        /// Virtual so subclasses can change or extend the defaults; each default here lies inside
        /// the range later set by SetImageAdjustRanges only as far as the specs allow.
        /// </summary>
        protected virtual void SetImageAdjustDefaults()
        {
            Invert.SetDefault(false);
            bwThresholdUncorrected = Invert.Value ? (255 - BwThreshold.Value) : BwThreshold.Value;
            Mirror.SetDefault(false);
            
            AutoAlign.SetDefault(false);
            Align.SetDefault(0);
            FixedRotation.SetDefault(0);
            // Fill color is stored as a packed ARGB integer, not as a Color.
            FillColor.SetDefault(Color.White.ToArgb());
            Brightness.SetDefault(0);
            Contrast.SetDefault(0);
            // A gamma of 1 together with balance 0 gives a factor of 1 in CombineGammaAndBalance,
            // leaving the extra gamma unchanged.
            Gamma.SetDefault(1);
            WhitePoint.SetDefault(255);
            BlackPoint.SetDefault(0);
            AutoWhitePoint.SetDefault(false);
            AutoBlackPoint.SetDefault(false);
            EnhanceWhite.SetDefault(0);
            EnhanceBlack.SetDefault(0);
            AutoEnhanceWhite.SetDefault(false);
            AutoEnhanceBlack.SetDefault(false);
            Smoothen.SetDefault(0);
            UnsharpRadius.SetDefault(1);
            UnsharpIntensity.SetDefault(0);
            UnsharpThreshold.SetDefault(0);
            Saturation.SetDefault(0);
            BalanceR.SetDefault(0);
            BalanceG.SetDefault(0);
            BalanceB.SetDefault(0);
            EnhanceGray.SetDefault(false);
            Despeckle.SetDefault(0);
            Holefilling.SetDefault(0);
            BwThreshold.SetDefault(150);
            BwAdaptiveLevel.SetDefault(0);
            BwAdaptiveLevel2012.SetDefault(0);
            // The valid values are set before the default is applied.
            BWAMethod.SetValidEnumsUnfiltered();
            BWAMethod.SetDefault(BwaMethodType.BWANormal);
            IndexedColorMap.SetDefault(new IndexedColorMap());
            IndexedColorShowInViewer.SetDefault(true);
            AutoIndexedColor.SetDefault(true);
            AutoIndexedWantedNumberOfColor.SetDefault(256);
        }

        /// <summary>
        /// Resets the same settings that SetImageAdjustDefaults configures; bwThresholdUncorrected
        /// is not reset directly here.
        /// </summary>
        protected void ResetImageAdjustParameters()
        {
            Invert.Reset();
            Mirror.Reset();
            AutoAlign.Reset();
            Align.Reset();
            FixedRotation.Reset();
            FillColor.Reset();
            Brightness.Reset();
            Contrast.Reset();
            Gamma.Reset();
            WhitePoint.Reset();
            BlackPoint.Reset();
            AutoWhitePoint.Reset();
            AutoBlackPoint.Reset();
            EnhanceWhite.Reset();
            EnhanceBlack.Reset();
            AutoEnhanceWhite.Reset();
            AutoEnhanceBlack.Reset();
            Smoothen.Reset();
            UnsharpRadius.Reset();
            UnsharpIntensity.Reset();
            UnsharpThreshold.Reset();
            BalanceR.Reset();
            BalanceG.Reset();
            BalanceB.Reset();
            Saturation.Reset();
            EnhanceGray.Reset();
            Despeckle.Reset();
            Holefilling.Reset();
            BwThreshold.Reset();
            BwAdaptiveLevel.Reset();
            BwAdaptiveLevel2012.Reset();
            BWAMethod.Reset();
            IndexedColorMap.Reset();
            IndexedColorShowInViewer.Reset();
            AutoIndexedColor.Reset();
            AutoIndexedWantedNumberOfColor.Reset();
        }
        /// <summary>
        /// Align allows plus or minus 90 degrees in 0.1 steps, while FixedRotation is limited to
        /// quarter turns. Balance uses a fixed -100..100 range, which Balance2Gamma maps to gamma
        /// factors of 0.5 to 2.0; the other limits come from the injected specs.
        /// </summary>
        protected void SetImageAdjustRanges()
        {
            Align.SetRange(-90, 90, 0.1);
            FixedRotation.SetValidEnumsUnfiltered(new[] { 0d, 90, 180, 270 });
           
            Brightness.SetRange(imageAdjustSpecs.BrightnessRange);
            Contrast.SetRange(imageAdjustSpecs.ContrastRange);
            Gamma.SetRange(imageAdjustSpecs.GammaRange);
            WhitePoint.SetRange(imageAdjustSpecs.WhitePointRange);
            BlackPoint.SetRange(imageAdjustSpecs.BlackPointRange);
            EnhanceWhite.SetRange(imageAdjustSpecs.EnhanceWhiteRange);
            EnhanceBlack.SetRange(imageAdjustSpecs.EnhanceBlackRange);
            UnsharpRadius.SetRange(imageAdjustSpecs.UnsharpRadiusRange);
            UnsharpThreshold.SetRange(imageAdjustSpecs.UnsharpThresholdRange);
            UnsharpIntensity.SetRange(imageAdjustSpecs.UnsharpIntensityRange);
            Smoothen.SetRange(imageAdjustSpecs.SmoothenRange);
            BalanceR.SetRange(-100, 100, 1);
            BalanceG.SetRange(-100, 100, 1);
            BalanceB.SetRange(-100, 100, 1);
            Saturation.SetRange(imageAdjustSpecs.SaturationRange);
            Despeckle.SetRange(imageAdjustSpecs.DespeckleRange);
            Holefilling.SetRange(imageAdjustSpecs.HolefillRange);
            BwThreshold.SetRange(imageAdjustSpecs.BwThresholdRange);
            BwAdaptiveLevel.SetRange(imageAdjustSpecs.BwAdaptiveLevelRange);
            BwAdaptiveLevel2012.SetRange(imageAdjustSpecs.BwAdaptiveLevel2012Range);

            // Between 2 and 256 colors, so the default of 256 sits at the top of the range.
            AutoIndexedWantedNumberOfColor.SetRange(2, 256, 1);
        }

        /// <summary>
        /// Calculates the gamma value from the custom balance + gamma slider values + printer settings
        /// </summary>
        public double GammaWithBalanceR(double dExtraGamma)
        {
            return CombineGammaAndBalance(Gamma.Value, BalanceR.Value, dExtraGamma);
        }

        /// <summary>
        /// Calculates the gamma value from the custom balance + gamma slider values + printer settings
        /// </summary>
        public double GammaWithBalanceG(double dExtraGamma)
        {
            return CombineGammaAndBalance(Gamma.Value, BalanceG.Value, dExtraGamma);
        }

        /// <summary>
        /// Calculates the gamma value from the custom balance + gamma slider values + printer settings
        /// </summary>
        public double GammaWithBalanceB(double dExtraGamma)
        {
            return CombineGammaAndBalance(Gamma.Value, BalanceB.Value, dExtraGamma);
        }

        /// <summary>
        /// Calculates the gamma value from a balance value + gamma + extra gamma (printer setting)
        /// </summary>
        /// <returns>gamma as double</returns>
        private static double CombineGammaAndBalance(double dGamma, int iBalance, double dPrinterBalance)
        {
            // The three factors are multiplied: gamma 1.2, balance 50 (factor 1.5) and extra gamma
            // 1.0 give 1.8.
            double dBalance = Balance2Gamma(iBalance);
            return dGamma * dBalance * dPrinterBalance;
        }

        /// <summary>
        /// Calculates the gamma value from a balance value
        /// </summary>
        public static double Balance2Gamma(int balance)
        {
            // The two sides have different slopes: positive balance adds 1 percent per step and
            // negative balance subtracts half a percent per step, so 100 gives 2.0, 0 gives 1.0
            // and -100 gives 0.5.
            return balance >= 0 ? (1d + balance / 100d) : (1d + balance / 200d);
        }

        /// <summary>
        /// Calculates the balance value from a gamma value
        /// </summary>
        public static int Gamma2Balance(double gamma)
        {
            // Inverse of Balance2Gamma: 1.5 gives 50 and 0.75 gives -50, while exactly 1.0 takes
            // the second branch and gives 0. Convert.ToInt32 rounds to the nearest integer, with
            // halves going to the even number.
            return (gamma > 1.0
                       ? System.Convert.ToInt32(100d*(gamma - 1))
                       : System.Convert.ToInt32(200d*(gamma - 1)));
        }

        /// <summary>
        /// Calculates the balance value from a gamma value, limited to minBalance..maxBalance
        /// </summary>
        public static int Gamma2Balance(double gamma, int minBalance, int maxBalance)
        {
            // Clamps after conversion, e.g. gamma 3.0 gives 200, which is limited to a max of 100.
            // If minBalance exceeds maxBalance, minBalance wins because Math.Max is applied last.
            int balance = Gamma2Balance(gamma);
            return Math.Max(minBalance, Math.Min(maxBalance, balance));
        }

        /// <summary>
        /// Gives the default threshold in the same inverted form that BwThreshold shows, e.g. a
        /// default of 150 reads as 105 while Invert is on.
        /// </summary>
        public int BwThresholdDefault
        {
            get
            {
                if (Invert.Value)
                {
                    return 255 - BwThreshold.Default;
                }
                return BwThreshold.Default;
            }
        }

    }
}
