// Stand-in for the native engine's COM interop (CTXTASKENGINECOMPLib): the detect tasks of the
// native engine, run on the page the data manager holds. DETECT_HISTO fills the grey histogram,
// DETECT_BWPOINT / BLACKPOINT / WHITEPOINT the black and white points and DETECT_BW the black and
// white levels, as the darkest and lightest grey levels present. DETECT_ALIGNMENT leaves the angle
// at 0.0: a synthetic original has no skew. The indexed colour palette is only stored.
namespace CTXTASKENGINECOMPLib
{
    using System;
    using System.Linq;

    using CTXIMAGEIOCOMPLib;
    using CTXPROPERTYINTERFACESCOMPLib;

    public partial class GalretiaTaskEngine
    {
        private void AddDetection()
        {
            store.Add("TE_PreviewAlignment", 0.0);
            store.Add("TE_AutoBlackPoint", 0);
            store.Add("TE_AutoWhitePoint", 255);
            store.Add("TE_AutoBlackLevel", 0);
            store.Add("TE_AutoWhiteLevel", 255);
            store.Add("TE_PrescanHistogramDetectionGray", new object[0]);
            // Flat R,G,B triples of boxed bytes.
            store.Add("TE_IndexColorPalette", new object[0]);
        }

        private void Detect(GalretiaTaskType task)
        {
            if (task == GalretiaTaskType.GALRETIA_TT_DETECT_ALIGNMENT)
            {
                store.Put("TE_PreviewAlignment", 0.0);
                return;
            }

            var page = dataManager.Page ?? throw HResult.Fail(HResult.E_FAIL, "The data manager holds no image");
            var histogram = Imaging.GrayHistogram(page);
            int black = Array.FindIndex(histogram, x => x > 0), white = Array.FindLastIndex(histogram, x => x > 0);
            if (task == GalretiaTaskType.GALRETIA_TT_DETECT_HISTO)
                store.Put("TE_PrescanHistogramDetectionGray", histogram.Cast<object>().ToArray());
            else if (task == GalretiaTaskType.GALRETIA_TT_DETECT_BW)
            {
                store.Put("TE_AutoBlackLevel", black);
                store.Put("TE_AutoWhiteLevel", white);
            }
            else
            {
                if (task != GalretiaTaskType.GALRETIA_TT_DETECT_WHITEPOINT)
                    store.Put("TE_AutoBlackPoint", black);
                if (task != GalretiaTaskType.GALRETIA_TT_DETECT_BLACKPOINT)
                    store.Put("TE_AutoWhitePoint", white);
            }
        }
    }
}
