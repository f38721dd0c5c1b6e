/*
 * Reads installation details for several products from HKEY_LOCAL_MACHINE on demand and caches
 * them in one object per product. VelnoTiaProduct starts with built-in defaults, and its
 * properties trigger one of two lazy reads. The base key supplies Path, and its ProductInfo subkey
 * supplies every other value; a registry value replaces a default only when it is present. Derived
 * classes add extra name values by overriding ReadProductInfo and reading from the same open key
 * after the base values. VelnoTiaModule creates each product object on first access and returns
 * that same object afterwards, so every caller shares the cached reads.
 */
using System;
using Microsoft.Win32;

namespace VelnoTia
{
    /// <summary>
    /// The two read flags are independent. Asking for Path never opens the ProductInfo subkey, and
    /// asking for any other property never opens the base key.
    /// </summary>
    public class VelnoTiaProduct
    {
        /// <summary>
        /// Subkey path relative to HKEY_LOCAL_MACHINE, with no leading backslash.
        /// </summary>
        private readonly string _keyProductBase;
        /// <summary>
        /// For example, the key SOFTWARE\Galretia\Cis becomes SOFTWARE\Galretia\Cis\ProductInfo.
        /// </summary>
        private readonly string _keyProductInfo;

        /// <summary>
        /// Set only after the key opened. While a key is missing, the flag stays false and every
        /// property access tries again.
        /// </summary>
        private bool _productBaseRead;
        private bool _productInfoRead;

        private string _path = null;
        private bool _productExists = false;
        private string _company;
        private string _installBuild;
        private string _link;
        private string _name;
        /// <summary>
        /// Raw registry number; it is translated to OemId only in the Oem getter.
        /// </summary>
        private int _oem;
        /// <summary>
        /// Kept as the enum's underlying int (sRGB is 1) so it can serve as the GetValue default
        /// for an int registry value.
        /// </summary>
        private int _colorSpace = (int) ColorSpaceType.sRGB;
        private string _version;

        /// <summary>
        /// Only stores key paths and defaults and touches no registry. Derived constructors can
        /// therefore set their own defaults before the first lazy read overrides them.
        /// </summary>
        internal VelnoTiaProduct(string key, string defaultName)
        {
            _keyProductBase = key;
            _keyProductInfo = _keyProductBase + @"\ProductInfo";

            // Path returns null when the base key exists but has no Path value.
            _path = null;
            _company = @"Belmetor";
            _installBuild = @"0";
            _link = @"www.belmetor.example";
            _name = defaultName;
            _oem = 0;
            _version = @"0.0.0";
        }


        protected void ReadBaseIfNecessary()
        {
            if (_productBaseRead)
                return;

            // OpenSubKey opens the key read-only and returns null if it is missing; the using
            // block closes the handle.
            using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(_keyProductBase))
            {
                // Returning without setting the flag means a later installation is picked up on
                // the next access.
                if (regKey == null)
                    return;

                // The current field is the default, so an absent value leaves it unchanged. The
                // cast needs a string value and throws for any other registry type.
                _path = (string)regKey.GetValue(@"Path", _path);
            }
            _productBaseRead = true;
        }

        protected void ReadProductInfoIfNecessary()
        {
            if (_productInfoRead)
                return;

            // Reset first so that a missing subkey always reports false.
            _productExists = false;

            using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(_keyProductInfo))
            {
                if (regKey == null)
                    return;

                // Existence is marked before the values are read. If a cast in ReadProductInfo
                // throws, ProductExists is already true, the flag stays false, and the read is
                // repeated on the next access.
                _productExists = true;
                
                ReadProductInfo(regKey);
            }
            _productInfoRead = true;
        }

        /// <summary>
        /// Each value falls back to its field's current contents, which are the constructor
        /// defaults until a read succeeds. The int casts unbox, so Oem and ColorSpace must be
        /// stored as 32-bit DWORD values; any other type throws InvalidCastException.
        /// </summary>
        protected virtual void ReadProductInfo(RegistryKey regKey)
        {
            _company = (string)regKey.GetValue(@"Company", _company);
            _installBuild = (string)regKey.GetValue(@"InstallBuild", _installBuild);
            _link = (string)regKey.GetValue(@"Link", _link);
            _name = (string)regKey.GetValue(@"Name", _name);
            _oem = (int)regKey.GetValue(@"Oem", _oem);
            _version = (string)regKey.GetValue(@"Version", _version);
            _colorSpace = (int)regKey.GetValue(@"ColorSpace", _colorSpace);
            
        }

        public string Path
        {
            get
            {
                ReadBaseIfNecessary();
                return _path;
            }
        }

        public bool ProductExists
        {
            get
            {
                // True once the subkey opened, even if it holds no values; in that case every
                // other property keeps its default.
                ReadProductInfoIfNecessary();
                return _productExists;
            }
        }

        public string Company
        {
            get
            {
                ReadProductInfoIfNecessary();
                return _company;
            }
        }

        public string InstallBuild
        {
            get
            {
                ReadProductInfoIfNecessary();
                return _installBuild;
            }
        }

        public string Link
        {
            get
            {
                ReadProductInfoIfNecessary();
                return _link;
            }
        }

        public string Name
        {
            get
            {
                ReadProductInfoIfNecessary();
                return _name;
            }
        }

        public OemId Oem
        {
            get
            {
                ReadProductInfoIfNecessary();
                // Raw registry numbers map to enum members explicitly, not by cast, so the stored
                // numbering does not have to follow the enum declaration order. Unknown numbers
                // are logged and fall back to Belmetor.
                switch (_oem)
                {
                    // Worked case: registry value 2 returns the member declared second, whose enum
                    // value is 1. A plain cast of 2 would give the member declared third.
                    case 0: return OemId.Belmetor;
                    case 1: return OemId.Ixvera;
                    case 2: return OemId.HP;
                    case 3: return OemId.Gartedor;
                    case 4: return OemId.Ralvirix;                    
                    default:
                        // _oem is not corrected, so this is logged again on every call of the
                        // getter.
                        DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, @"Invalid OEM");
                        return OemId.Belmetor;
                }
            }

        }

        public ColorSpaceType ColorSpace
        {
            get
            {
                ReadProductInfoIfNecessary();
                // Here the registry numbers match the enum's own numbering: 0 gives NTSC and 1
                // gives sRGB. Any other number is logged and treated as sRGB.
                switch (_colorSpace)
                {
                    case 0:
                        return ColorSpaceType.NTSC;
                    case 1:
                        return ColorSpaceType.sRGB;                    
                    default:
                        DalneRio.Log.WriteLine(DalneRio.Log.Level.Error, @"Invalid OEM");
                        return ColorSpaceType.sRGB;
                }
            }
        }

        public string Version
        {
            get
            {
                ReadProductInfoIfNecessary();
                return _version;
            }
        }

        /// <summary>
        /// The declaration order, and so the numeric values, differ from the registry numbering
        /// decoded in the Oem getter.
        /// </summary>
        public enum OemId
        {
            Belmetor,
            HP,
            Ixvera,
            Gartedor,
            Ralvirix
        }

        public enum ColorSpaceType
        {
            NTSC,
            sRGB            
        }

    }

    /// <summary>
    /// Reads the same ProductInfo subkey as the base class and adds three name variants.
    /// </summary>
    public class VelnoTiaProductWideImage : VelnoTiaProduct
    {
        const string _sDefaultProductName = "WIDEimage";

        private string _sNameLite;
        private string _sNamePro;
        private string _sTwainClientName;

        /// <summary>
        /// The base constructor runs first but reads nothing, so these defaults are in place before
        /// any registry read can override them.
        /// </summary>
        internal VelnoTiaProductWideImage()
            : base(@"SOFTWARE\Galretia\Cis", _sDefaultProductName)
        {
            _sNameLite = "WIDEimage LITE";
            _sNamePro = "WIDEimage PRO";
            _sTwainClientName = "WIDEimage TWAIN";
        }

        protected override void ReadProductInfo(RegistryKey regKey)
        {
            // Base values are read first. If one of them throws, the extra names below are skipped
            // and keep their defaults.
            base.ReadProductInfo(regKey);

            // Like the base values, each name is overwritten only when present and must be a
            // string.
            _sNameLite = (string)regKey.GetValue(@"NameLITE", _sNameLite);
            _sNamePro = (string)regKey.GetValue(@"NamePRO", _sNamePro);
            _sTwainClientName = (string)regKey.GetValue(@"TWAINclientName", _sTwainClientName);
        }

        public string NameLite
        {
            get
            {
                ReadProductInfoIfNecessary();
                return _sNameLite;
            }
        }

        public string NamePro
        {
            get
            {
                ReadProductInfoIfNecessary();
                return _sNamePro;
            }
        }

        public string TwainClientName
        {
            get
            {
                ReadProductInfoIfNecessary();
                return _sTwainClientName;
            }
        }
    }

    /// <summary>
    /// Follows the same pattern with its own key and two extra names.
    /// </summary>
    public class VelnoTiaProductJetImage : VelnoTiaProduct
    {
        const string _sDefaultProductName = "JETimage";

        private string _sNameLite;
        private string _sNamePro;

        internal VelnoTiaProductJetImage()
            : base(@"SOFTWARE\Galretia\Ji", _sDefaultProductName)
        {
            _sNameLite = "JETimage LITE";
            _sNamePro = "JETimage PRO";
        }

        /// <summary>
        /// The extra names come from the same ProductInfo subkey handle the base method used.
        /// </summary>
        protected override void ReadProductInfo(RegistryKey regKey)
        {
            base.ReadProductInfo(regKey);

            _sNameLite = (string)regKey.GetValue(@"NameLITE", _sNameLite);
            _sNamePro = (string)regKey.GetValue(@"NamePRO", _sNamePro);
        }

        public string NameLite
        {
            get
            {
                ReadProductInfoIfNecessary();
                return _sNameLite;
            }
        }

        public string NamePro
        {
            get
            {
                ReadProductInfoIfNecessary();
                return _sNamePro;
            }
        }
    }

    /// <summary>
    /// Adds client, server and remote scan server names, read from the values Client, Server and
    /// RemoteScanServer.
    /// </summary>
    public class VelnoTiaProductWideSystem : VelnoTiaProduct
    {
        const string _sDefaultProductName = "WIDEsystem";

        private string _sClientName;
        private string _sServerName;
        private string _sRemoteScanServerName;

        internal VelnoTiaProductWideSystem()
            : base(@"SOFTWARE\Galretia\Ws", _sDefaultProductName)
        {
            _sClientName = "WIDEsystem CLIENT";
            _sServerName = "WIDEsystem SERVER";
            _sRemoteScanServerName = "WIDEsystem REMOTE SERVER";
        }

        /// <summary>
        /// Base fields are filled first; the three names then read with their constructor defaults
        /// as fallbacks.
        /// </summary>
        protected override void ReadProductInfo(RegistryKey regKey)
        {
            base.ReadProductInfo(regKey);

            _sClientName = (string)regKey.GetValue(@"Client", _sClientName);
            _sServerName = (string)regKey.GetValue(@"Server", _sServerName);
            _sRemoteScanServerName = (string)regKey.GetValue(@"RemoteScanServer", _sRemoteScanServerName);
        }

        public string ClientName
        {
            get
            {
                ReadProductInfoIfNecessary();
                return _sClientName;
            }
        }
        public string ServerName
        {
            get
            {
                ReadProductInfoIfNecessary();
                return _sServerName;
            }
        }
        public string RemoteScanServerName
        {
            get
            {
                ReadProductInfoIfNecessary();
                return _sRemoteScanServerName;
            }
        }
    }

    /// <summary>
    /// Creating a product object only stores its key paths, so these getters never touch the
    /// registry. The read happens when a property of the returned object is first used.
    /// </summary>
    public static class VelnoTiaModule
    {
        /// <summary>
        /// Null until the matching getter runs and never reset afterwards, so cached registry
        /// values last as long as the class is loaded.
        /// </summary>
        private static VelnoTiaProduct _regNextImage;
        private static VelnoTiaProduct _regTouchImage;
        private static VelnoTiaProduct _regScannerMaintenance;
        private static VelnoTiaProduct _regScannerValidation;
        private static VelnoTiaProduct _regScanTest;
        private static VelnoTiaProduct _regScanCheck;
        private static VelnoTiaProduct _regSdk;
        /// <summary>
        /// Typed as the derived classes so callers can reach the extra name properties without a
        /// cast.
        /// </summary>
        private static VelnoTiaProductJetImage _regJetImage;
        private static VelnoTiaProductWideImage _regWideImage;
        private static VelnoTiaProductWideSystem _regWideSystem;



        public static VelnoTiaProduct NextImage
        {
            get
            {

                if (_regNextImage == null)
                {
                    // Plain products get their key and default name here; only the three derived
                    // products have dedicated constructors.
                    _regNextImage = new VelnoTiaProduct(@"SOFTWARE\Galretia\Ni", "Nextimage");
                }

                return _regNextImage;
            }
        }

        public static VelnoTiaProduct TouchImage
        {
            get
            {
                if (_regTouchImage == null)
                {
                    _regTouchImage = new VelnoTiaProduct(@"SOFTWARE\Galretia\Ti", "TouchImage");
                }

                return _regTouchImage;
            }
        }

        public static VelnoTiaProduct ScannerMaintenance
        {
            get
            {
                if (_regScannerMaintenance == null)
                {
                    _regScannerMaintenance = new VelnoTiaProduct(@"SOFTWARE\Galretia\Sm", "Scanner Maintenance");
                }

                return _regScannerMaintenance;
            }
        }

        public static VelnoTiaProduct ScannerValidation
        {
            get
            {
                if (_regScannerValidation == null)
                {
                    _regScannerValidation = new VelnoTiaProduct(@"SOFTWARE\Galretia\Sv", "Scanner Validation");
                }

                return _regScannerValidation;
            }
        }

        public static VelnoTiaProduct ScanTest
        {
            get
            {
                if (_regScanTest == null)
                {
                    _regScanTest = new VelnoTiaProduct(@"SOFTWARE\Galretia\St6", "SCANtest");
                }

                return _regScanTest;
            }
        }
        public static VelnoTiaProduct ScanCheck
        {
            get
            {
                if (_regScanCheck == null)
                {
                    _regScanCheck = new VelnoTiaProduct(@"SOFTWARE\Galretia\Sc", "SCANcheck");
                }

                return _regScanCheck;
            }
        }


        public static VelnoTiaProduct Sdk
        {
            get
            {
                if (_regSdk == null)
                {
                    _regSdk = new VelnoTiaProduct(@"SOFTWARE\Galretia\Sdk", "SDK");
                }

                return _regSdk;
            }
        }


        public static VelnoTiaProductJetImage JetImage
        {
            get
            {
                if (_regJetImage == null)
                {
                    // The key path and default name come from the derived constructor.
                    _regJetImage = new VelnoTiaProductJetImage();
                }

                return _regJetImage;
            }
        }

        public static VelnoTiaProductWideImage WideImage
        {
            get
            {
                if (_regWideImage == null)
                {
                    _regWideImage = new VelnoTiaProductWideImage();
                }

                return _regWideImage;
            }
        }

        public static VelnoTiaProductWideSystem WideSystem
        {
            get
            {
                if (_regWideSystem == null)
                {
                    // Same create-once pattern as the other getters; the instance is kept and
                    // returned on every later call.
                    _regWideSystem = new VelnoTiaProductWideSystem();
                }

                return _regWideSystem;
            }
        }
    }

}
