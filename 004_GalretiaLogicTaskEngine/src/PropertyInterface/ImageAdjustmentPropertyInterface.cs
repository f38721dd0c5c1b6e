namespace Galretia.Logic.TaskEngine.PropertyInterface
{
    /// <summary>
    /// Handle all image adjustment properties (common for all layers).
    /// </summary>
    public abstract class ImageAdjustmentPropertyInterface : BasePropertyInterface
    {
        #region Fields

        /// <summary>
        /// The property image adjustment brightness range.
        /// </summary>
        public PropertyRange<int> BrightnessRange;

        /// <summary>
        /// The property image adjustment contrast range.
        /// </summary>
        public PropertyRange<int> ContrastRange;

        /// <summary>
        /// The property image adjustment gamma range.
        /// </summary>
        public PropertyRange<double> GammaRange;

        /// <summary>
        /// The property image adjustment white point range.
        /// </summary>
        public PropertyRange<int> WhitePointRange;

        /// <summary>
        /// The property image adjustment black point range.
        /// </summary>
        public PropertyRange<int> BlackPointRange;

        /// <summary>
        /// The property image adjustment enhance white range.
        /// </summary>
        public PropertyRange<int> EnhanceWhiteRange;

        /// <summary>
        /// The property image adjustment enhance black range.
        /// </summary>
        public PropertyRange<int> EnhanceBlackRange;

        /// <summary>
        /// The property image adjustment unsharp radius range.
        /// </summary>
        public PropertyRange<double> UnsharpRadiusRange;

        /// <summary>
        /// The property image adjustment unsharp intensity range.
        /// </summary>
        public PropertyRange<int> UnsharpIntensityRange;

        /// <summary>
        /// The property image adjustment unsharp threshold range.
        /// </summary>
        public PropertyRange<int> UnsharpThresholdRange;

        /// <summary>
        /// The property image adjustment smoothen range.
        /// </summary>
        public PropertyRange<int> SmoothenRange;

        /// <summary>
        /// The property image adjustment saturation range.
        /// </summary>
        public PropertyRange<int> SaturationRange;

        /// <summary>
        /// The property image adjustment black white threshold range.
        /// </summary>
        public PropertyRange<int> BwThresholdRange;

        /// <summary>
        /// The property image adjustment black white adaptive level range.
        /// </summary>
        public PropertyRange<int> BwAdaptiveLevelRange;

        /// <summary>
        /// The property image adjustment black white despeckle range.
        /// </summary>
        public PropertyRange<int> DespeckleRange;

        /// <summary>
        /// The property image adjustment black white holefill range.
        /// </summary>
        public PropertyRange<int> HolefillRange;

        /// <summary>
        /// The property image adjustment black white adaptive level 2012 range.
        /// </summary>
        public PropertyRange<int> BwAdaptiveLevel2012Range;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageAdjustmentPropertyInterface"/> class.
        /// </summary>
        /// <param name="engine">
        /// Task manager.
        /// </param>
        /// <param name="propertyFilter">
        /// Interesting properties filter.
        /// </param>
        protected ImageAdjustmentPropertyInterface(ManagedTaskEngine engine, string propertyFilter)
            : base(engine, propertyFilter)
        {
            // Every range starts as an empty object so callers never meet a null field before the
            // ranges are filled in.
            this.BrightnessRange = new PropertyRange<int>();
            this.ContrastRange = new PropertyRange<int>();
            this.GammaRange = new PropertyRange<double>();
            this.WhitePointRange = new PropertyRange<int>();
            this.BlackPointRange = new PropertyRange<int>();
            this.EnhanceWhiteRange = new PropertyRange<int>();
            this.EnhanceBlackRange = new PropertyRange<int>();
            this.UnsharpRadiusRange = new PropertyRange<double>();
            this.UnsharpIntensityRange = new PropertyRange<int>();
            this.UnsharpThresholdRange = new PropertyRange<int>();
            this.SmoothenRange = new PropertyRange<int>();
            this.SaturationRange = new PropertyRange<int>();
            this.BwThresholdRange = new PropertyRange<int>();
            this.BwAdaptiveLevelRange = new PropertyRange<int>();
            this.DespeckleRange = new PropertyRange<int>();
            this.HolefillRange = new PropertyRange<int>();
            this.BwAdaptiveLevel2012Range = new PropertyRange<int>();
        }

        #endregion
    }
}
