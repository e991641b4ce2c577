/*
 * Loads FTD2XX.DLL from the test output folder and wraps two of its exports in
 * FunctionWrapperMapItem. It checks that GetFunctionDelegate turns each export address into a
 * working delegate, by opening the device at location 0x11 and closing the handle. It also checks
 * that GetFunctionDelegate gives null for a zero address.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;
using static FTD2XX_NET.FTDI;

namespace PRISAVEX.Tests
{
    public class FunctionWrapperMapItemTests
    {
        /// <summary>
        /// The delegate type sets the signature the export is called with, so its parameters must
        /// match FT_OpenExLoc.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT_STATUS OpenExLoc(uint devloc, uint dwFlags, ref IntPtr ftHandle);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT_STATUS Close(IntPtr ftHandle);

        [Fact]
        public void GivesADelegateThatCallsTheExportOrNullWithoutOne()
        {
            IntPtr library = NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "FTD2XX.DLL"));
            OpenExLoc open = new FunctionWrapperMapItem("FT_OpenExLoc", NativeLibrary.GetExport(library, "FT_OpenExLoc")).GetFunctionDelegate<OpenExLoc>();
            Close close = new FunctionWrapperMapItem("FT_Close", NativeLibrary.GetExport(library, "FT_Close")).GetFunctionDelegate<Close>();
            IntPtr handle = IntPtr.Zero;
            Assert.Equal(FT_STATUS.FT_OK, open(0x11, 4, ref handle));
            Assert.NotEqual(IntPtr.Zero, handle);
            Assert.Equal(FT_STATUS.FT_OK, close(handle));

            // A zero address yields null instead of a delegate.
            Assert.Null(new FunctionWrapperMapItem("FT_OpenExLoc", IntPtr.Zero).GetFunctionDelegate<OpenExLoc>());
        }
    }
}
