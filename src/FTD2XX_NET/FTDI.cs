using System;
using System.IO;
using System.Runtime.InteropServices;

namespace FTD2XX_NET
{
    public partial class FTDI
    {
        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string dllToLoad);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// The D2XX statuses. They are the first block of GARTABEX.FT4222_STATUS, in the same
        /// order and with the same values.
        /// </summary>
        public enum FT_STATUS
        {
            FT_OK = 0,
            FT_INVALID_HANDLE,
            FT_DEVICE_NOT_FOUND,
            FT_DEVICE_NOT_OPENED,
            FT_IO_ERROR,
            FT_INSUFFICIENT_RESOURCES,
            FT_INVALID_PARAMETER,
            FT_INVALID_BAUD_RATE,
            FT_DEVICE_NOT_OPENED_FOR_ERASE,
            FT_DEVICE_NOT_OPENED_FOR_WRITE,
            FT_FAILED_TO_WRITE_DEVICE,
            FT_EEPROM_READ_FAILED,
            FT_EEPROM_WRITE_FAILED,
            FT_EEPROM_ERASE_FAILED,
            FT_EEPROM_NOT_PRESENT,
            FT_EEPROM_NOT_PROGRAMMED,
            FT_INVALID_ARGS,
            FT_NOT_SUPPORTED,
            FT_OTHER_ERROR,
            FT_DEVICE_LIST_NOT_READY,
        }

        // The dwFlags values of FT_OpenEx and FT_OpenExLoc.
        private const uint FT_OPEN_BY_SERIAL_NUMBER = 1;
        private const uint FT_OPEN_BY_DESCRIPTION = 2;
        private const uint FT_OPEN_BY_LOCATION = 4;

        private const string FTD2XXFilename = "FTD2XX.DLL";
        /// <summary>
        /// The handle of the open device. It stays IntPtr.Zero until an Open call succeeds and
        /// goes back to IntPtr.Zero on Close.
        /// </summary>
        protected IntPtr ftHandle = IntPtr.Zero;
        /// <summary>
        /// This handle is set by LoadLibrary and released by the finalizer. The three export
        /// addresses stay IntPtr.Zero when the library or the export is missing.
        /// </summary>
        private IntPtr hFTD2XXDLL = IntPtr.Zero;
        IntPtr pFT_OpenEx = IntPtr.Zero;
        IntPtr pFT_OpenExLoc = IntPtr.Zero;
        IntPtr pFT_Close = IntPtr.Zero;

        /// <summary>
        /// Default constructor
        /// </summary>
        public FTDI()
        {
            // As in GARTABEX(), the bare file name is tried first and the assembly's own folder
            // after it.
            hFTD2XXDLL = LoadLibrary(FTD2XXFilename);
            if (hFTD2XXDLL == IntPtr.Zero)
            {
                hFTD2XXDLL = LoadLibrary(Path.GetDirectoryName(GetType().Assembly.Location) + "\\" + FTD2XXFilename);
            }
            FindFunctionPointers_FTD2XX();
        }

        /// <summary>
        /// Loads only the given path. An empty path loads nothing, so every call returns
        /// FT_OTHER_ERROR.
        /// </summary>
        public FTDI(string path)
        {
            if (path == "") return;
            hFTD2XXDLL = LoadLibrary(path);
            FindFunctionPointers_FTD2XX();
        }

        ~FTDI()
        {
            if (hFTD2XXDLL != IntPtr.Zero)
            {
                FreeLibrary(hFTD2XXDLL);
                hFTD2XXDLL = IntPtr.Zero;
            }
        }

        private void FindFunctionPointers_FTD2XX()
        {
            if (hFTD2XXDLL == IntPtr.Zero)
            {
                Console.WriteLine("Failed to load FTD2XX.DLL.  Are the FTDI drivers installed?");
                return;
            }
            pFT_OpenEx = GetProcAddress(hFTD2XXDLL, "FT_OpenEx");
            pFT_OpenExLoc = GetProcAddress(hFTD2XXDLL, "FT_OpenExLoc");
            pFT_Close = GetProcAddress(hFTD2XXDLL, "FT_Close");
        }

        public FT_STATUS OpenBySerialNumber(string serialnumber)
        {
            return OpenEx(serialnumber, FT_OPEN_BY_SERIAL_NUMBER);
        }

        public FT_STATUS OpenByDescription(string description)
        {
            return OpenEx(description, FT_OPEN_BY_DESCRIPTION);
        }

        private FT_STATUS OpenEx(string devstring, uint dwFlags)
        {
            FT_STATUS ftStatus = FT_STATUS.FT_OTHER_ERROR;
            if (pFT_OpenEx != IntPtr.Zero)
            {
                tFT_OpenEx del_FT_OpenEx = (tFT_OpenEx)Marshal.GetDelegateForFunctionPointer(pFT_OpenEx, typeof(tFT_OpenEx));
                ftStatus = del_FT_OpenEx(devstring, dwFlags, ref ftHandle);
            }
            return (ftStatus);
        }

        public FT_STATUS OpenByLocation(uint location)
        {
            FT_STATUS ftStatus = FT_STATUS.FT_OTHER_ERROR;
            if (pFT_OpenExLoc != IntPtr.Zero)
            {
                tFT_OpenExLoc del_FT_OpenExLoc = (tFT_OpenExLoc)Marshal.GetDelegateForFunctionPointer(pFT_OpenExLoc, typeof(tFT_OpenExLoc));
                ftStatus = del_FT_OpenExLoc(location, FT_OPEN_BY_LOCATION, ref ftHandle);
            }
            return (ftStatus);
        }

        public FT_STATUS Close()
        {
            FT_STATUS ftStatus = FT_STATUS.FT_OTHER_ERROR;
            if (pFT_Close != IntPtr.Zero)
            {
                tFT_Close del_FT_Close = (tFT_Close)Marshal.GetDelegateForFunctionPointer(pFT_Close, typeof(tFT_Close));
                ftStatus = del_FT_Close(ftHandle);
                if (ftStatus == FT_STATUS.FT_OK)
                {
                    ftHandle = IntPtr.Zero;
                }
            }
            return (ftStatus);
        }
    }
}
