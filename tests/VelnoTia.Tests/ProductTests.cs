using System;
using System.IO;
using Microsoft.Win32;
using VelnoTia;
using Xunit;

namespace VelnoTia.Tests
{
    public class ProductTests
    {
        static ProductTests()
        {
            // Mono keeps its registry in the folder this variable names
            string folder = Path.Combine(Path.GetTempPath(), "VelnoTiaTests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", folder);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Galretia\Cis\ProductInfo"))
            {
                key.SetValue("Name", "WIDEimage test");
                key.SetValue("Version", "5.1.2");
                key.SetValue("Oem", 1, RegistryValueKind.DWord);
                key.SetValue("ColorSpace", 0, RegistryValueKind.DWord);
                key.SetValue("NameLITE", "Lite test");
            }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Galretia\Cis"))
            {
                key.SetValue("Path", @"C:\Program Files\WIDEimage");
            }
        }

        [Fact]
        public void ProductInfoIsReadFromTheRegistry()
        {
            VelnoTiaProductWideImage product = VelnoTiaModule.WideImage;
            Assert.True(product.ProductExists);
            Assert.Equal("WIDEimage test", product.Name);
            Assert.Equal("5.1.2", product.Version);
            Assert.Equal(VelnoTiaProduct.OemId.Ixvera, product.Oem);
            Assert.Equal(VelnoTiaProduct.ColorSpaceType.NTSC, product.ColorSpace);
            Assert.Equal("Lite test", product.NameLite);
            Assert.Equal("WIDEimage PRO", product.NamePro);
            Assert.Equal(@"C:\Program Files\WIDEimage", product.Path);
        }

        [Fact]
        public void AbsentKeysGiveTheDefaults()
        {
            VelnoTiaProductJetImage product = VelnoTiaModule.JetImage;
            Assert.False(product.ProductExists);
            Assert.Equal("JETimage", product.Name);
            Assert.Equal("JETimage LITE", product.NameLite);
            Assert.Equal(VelnoTiaProduct.OemId.Belmetor, product.Oem);
            Assert.Equal(VelnoTiaProduct.ColorSpaceType.sRGB, product.ColorSpace);
            Assert.Null(product.Path);
        }
    }
}
