/*
 * Holds the batch scanning settings under the "BATCH" group name. They are one EnableBatchScan
 * parameter, also the only entry of ParamsWithNullArg, and a plain bool field that Reset does not
 * touch.
 */
using Galretia.Logic.Settings.Item;

namespace Galretia.Logic.Settings.Group
{
    public class SettingsBatch : SettingsCollectionBase
    {
        // Scanning Batch Settings Params
        public SettingSimple<bool> EnableBatchScan;

        /// <summary>
        ///  A Batch has to have only 1 Account
        /// </summary>
        public bool HasPromptedForAccountingInformationInThisBatch;

        /// <summary>
        /// CreateProperties must run first, because the handler setup and Reset both use
        /// EnableBatchScan, which is null until it is created.
        /// </summary>
        public SettingsBatch() : base("BATCH")
        {
            CreateProperties();
            AddPropertyEventHandlers();
            Reset();
        }

        private void CreateProperties()
        {
            AddToAllParams(EnableBatchScan = SettingSimple<bool>.CreateNew(PARAMETER_ID.BATCH_SCAN,
                                                                           PARAMETER_ID.BATCH_SCAN_IN_PRESET,
                                                                           true));
            ParamsWithNullArg = new ISettingPersistance[] { EnableBatchScan };
        }

        protected override void AddPropertyEventHandlers()
        {
            base.AddPropertyEventHandlers();
        }

        private void SetDefaults()
        {
            EnableBatchScan.SetDefault(false);
            EnableBatchScan.UseHistory = false;
        }

        private void ResetParams()
        {
            EnableBatchScan.Reset();
        }

        /// <summary>
        /// SetDefaults runs before ResetParams, so the false default and the disabled history are
        /// in place when the parameter is reset.
        /// </summary>
        public override void Reset()
        {
            SetDefaults();
            ResetParams();
        }
    }
}
