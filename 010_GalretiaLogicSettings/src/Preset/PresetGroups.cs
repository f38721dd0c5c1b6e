/*
 * Holds one independent boolean flag per named settings group plus a comment string; as a struct
 * it is copied on assignment, and by default every flag is false and the string is null.
 */
using Galretia.Logic.Settings;
using AMS.Profile;
using System.Drawing.Imaging;
using Galretia.Logic;
using Galretia.Logic.Settings.Item;

namespace Galretia.Logic.Settings.Preset
{
    public struct PresetGroups
    {
        public bool InputSize, Resolution, Option,Account,ImageType,LevelsAndThresholding,ColorAndPalette,SharpenAndBlur,RotationAndMirror,Resize,FileDestination,FileName,Options,Printer,Copies,Quality,MediaSource,ColorManagement,Margins,FastLoad;
        
        public string PresentComment; //Comment
        public bool Custom;
        public bool CustomOriginal;
    }
}
