/*
 * Checks opening and closing the device by description, serial number and location, both with the
 * default library and with an explicit library path. It also checks the statuses returned for an
 * unknown key, for a device already held by another wrapper, for a wrapper never opened, and for
 * one built from an empty path. A last test compares the assembly's identity attributes with fixed
 * strings. Each test closes what it opens, so the next test can open the device again.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using PRISAVEX;
using Xunit;
using static FTD2XX_NET.FTDI;
using static PRISAVEX.GARTABEX;

// There is one device, so no two tests may use it at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PRISAVEX.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void OpensTheDeviceByEachKeyAndClosesIt()
        {
            // The same wrapper is opened and closed three times in a row, so Close must leave it
            // ready to open again.
            var chip = new GARTABEX();
            Assert.Equal(FT_STATUS.FT_OK, chip.OpenByDescription("FT4222 A"));
            Assert.Equal(FT_STATUS.FT_OK, chip.Close());
            Assert.Equal(FT_STATUS.FT_OK, chip.OpenBySerialNumber("FT4222A"));
            Assert.Equal(FT_STATUS.FT_OK, chip.Close());
            Assert.Equal(FT_STATUS.FT_OK, chip.OpenByLocation(0x11));
            Assert.Equal(FT_STATUS.FT_OK, chip.Close());

            // Passes the full path of LibFT4222-64.dll in the test output folder instead of using
            // the default, and expects the same device to open.
            var byPath = new GARTABEX(Path.Combine(AppContext.BaseDirectory, "LibFT4222-64.dll"));
            Assert.Equal(FT_STATUS.FT_OK, byPath.OpenByDescription("FT4222 A"));
            Assert.Equal(FT_STATUS.FT_OK, byPath.Close());
        }

        [Fact]
        public void AnUnknownOrAlreadyOpenDeviceIsNotOpened()
        {
            var chip = new GARTABEX();
            // Neither the description "FT4222 B" nor location 0x12 matches the device, so both
            // calls give FT_DEVICE_NOT_FOUND.
            Assert.Equal(FT_STATUS.FT_DEVICE_NOT_FOUND, chip.OpenByDescription("FT4222 B"));
            Assert.Equal(FT_STATUS.FT_DEVICE_NOT_FOUND, chip.OpenByLocation(0x12));

            Assert.Equal(FT_STATUS.FT_OK, chip.OpenBySerialNumber("FT4222A"));
            // A second wrapper cannot open the device while chip holds it, so the order of these
            // calls matters. chip is closed last so that later tests find the device free.
            Assert.Equal(FT_STATUS.FT_DEVICE_NOT_OPENED, new GARTABEX().OpenBySerialNumber("FT4222A"));
            Assert.Equal(FT_STATUS.FT_OK, chip.Close());
        }

        [Fact]
        public void WithoutADeviceOrLibraryTheWrappersGiveTheirOwnStatus()
        {
            FT4222_ClockRate clock = FT4222_ClockRate.SYS_CLK_60;
            // A wrapper that was never opened gets FT4222_OTHER_ERROR instead of a clock value.
            Assert.Equal(FT4222_STATUS.FT4222_OTHER_ERROR, new GARTABEX().FT4222_GetClock(ref clock));

            UseWithoutLibrary();
            // Its finalizers free a library that was never loaded, which must fail quietly.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Kept out of line so that noLibrary is unreachable once this method returns, which lets
        /// GC.Collect in the caller finalize it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UseWithoutLibrary()
        {
            var noLibrary = new GARTABEX("");
            FT4222_Version version = new FT4222_Version();
            // GetVersion answers FT4222_NOT_SUPPORTED here, while the slave calls below give
            // FT4222_OTHER_ERROR.
            Assert.Equal(FT4222_STATUS.FT4222_NOT_SUPPORTED, noLibrary.FT4222_GetVersion(ref version));
            byte[] buffer = new byte[4];
            UInt16 size = 0;
            Assert.Equal(FT4222_STATUS.FT4222_OTHER_ERROR, noLibrary.FT4222_SPISlave_Read(ref buffer, 4, ref size));
            Assert.Equal(FT4222_STATUS.FT4222_OTHER_ERROR, noLibrary.FT4222_SPISlave_Write(buffer, ref size));
            Assert.Equal(FT4222_STATUS.FT4222_OTHER_ERROR, noLibrary.FT4222_SPISlave_GetRxStatus(ref size));
            Assert.Equal(FT_STATUS.FT_OTHER_ERROR, noLibrary.OpenByDescription("FT4222 A"));
        }

        [Fact]
        public void TheAssemblyStatesItsIdentity()
        {
            Assembly assembly = typeof(GARTABEX).Assembly;
            // Each string must match exactly, spaces included.
            Assert.Equal("PRISAVEX Wrapper", assembly.GetCustomAttribute<AssemblyTitleAttribute>().Title);
            Assert.Equal("PRISAVEX Wrapper - Module", assembly.GetCustomAttribute<AssemblyDescriptionAttribute>().Description);
            Assert.Equal("Talmevio Technologies GmbH", assembly.GetCustomAttribute<AssemblyCompanyAttribute>().Company);
            Assert.Equal("PRISAVEX Wrapper - Library", assembly.GetCustomAttribute<AssemblyProductAttribute>().Product);
            Assert.Equal("Copyright ©  2023", assembly.GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright);
            Assert.Equal("2.0.3.0", assembly.GetCustomAttribute<AssemblyFileVersionAttribute>().Version);
            Assert.Equal("2.2.8.1+FDB9E1B", assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion);
        }
    }
}
