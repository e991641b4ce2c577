/*
 * Loads the native FT4222 library when the object is constructed and resolves its exports by name
 * into m_FunctionWrapperMap; each public method then looks up its export, turns the stored pointer
 * into a typed delegate, and calls it with the ftHandle inherited from the FTDI base class. A
 * method returns FT4222_OTHER_ERROR without calling native code when its export is not in the map
 * or when ftHandle is zero; otherwise it returns whatever status the native function reports. The
 * three SPI slave data methods are the exception: they use raw pointers cached at the end of
 * FindFunctionPointers_FT4222, check the module handle themselves, and catch and log every
 * exception. The only required order is construction first, since that is the only place the map
 * is built, and a nonzero ftHandle before any call can reach the hardware. The finalizer releases
 * the library module.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace PRISAVEX
{
    public partial class GARTABEX : FTD2XX_NET.FTDI, IFT4222, IFT4222_SPI, IFT4222_I2C, IFT4222_GPIO
    {
        /// <summary>
        /// Returns a module handle, or IntPtr.Zero when the DLL cannot be found or loaded; both
        /// constructors test for zero to decide whether to resolve exports.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string dllToLoad);

        /// <summary>
        /// Returns IntPtr.Zero when the named export does not exist;
        /// InitializeAndAddToFunctionWrapperMap relies on that to skip missing functions, and
        /// FindFunctionPointers_FT4222 also calls it directly for three SPI slave entry points.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

        /// <summary>
        /// Called only from the finalizer, once per instance, with whatever module handle the
        /// instance still holds.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr hModule);

        protected object m_readWriteLock = new object();
        /// <summary>
        /// Tried first as a bare file name, so the normal Windows DLL search order decides which
        /// copy is loaded; the default constructor then retries with the same name joined to the
        /// folder of this assembly.
        /// </summary>
        protected string LibFT4222Filename = "LibFT4222-64.dll";
        /// <summary>
        /// Cached raw entry points for the SPI slave RxStatus, Read and Write calls, filled after
        /// the map is built; they stay IntPtr.Zero when the library was never loaded or the export
        /// is absent, and the matching wrappers log a message in that case instead of calling.
        /// </summary>
        IntPtr pFT_SPISlave_GetRxStatus = IntPtr.Zero;
        IntPtr pFT_SPISlave_Read = IntPtr.Zero;
        IntPtr pFT_SPISlave_Write = IntPtr.Zero;
        /// <summary>
        /// Module handle shared by constructors, pointer lookup and finalizer; while it is zero,
        /// InitializeAndAddToFunctionWrapperMap adds nothing and the cached SPI slave wrappers
        /// return before touching their pointers.
        /// </summary>
        private IntPtr hLibFT4222DLL = IntPtr.Zero;

        /// <summary>
        /// Default constructor
        /// </summary>
        public GARTABEX()
        {
            // The field still holds its IntPtr.Zero initializer here, so the load is always
            // attempted on construction.
            if (hLibFT4222DLL == IntPtr.Zero)
            {
                // A bare name lets Windows search its usual locations, including the application
                // directory and PATH.
                hLibFT4222DLL = LoadLibrary(LibFT4222Filename);
                if (hLibFT4222DLL == IntPtr.Zero)
                {
                    // Fallback path is the directory of the assembly containing this type plus a
                    // backslash and the file name, so a DLL shipped next to this assembly is still
                    // found when it is not on the search path.
                    Console.WriteLine("Attempting to load LibFT4222-64.dll from:\n" + Path.GetDirectoryName(GetType().Assembly.Location));
                    hLibFT4222DLL = LoadLibrary(Path.GetDirectoryName(GetType().Assembly.Location) + "\\" + LibFT4222Filename);
                }
            }
            // Only a loaded module gets its exports resolved; otherwise m_FunctionWrapperMap is
            // never created and keeps its null initializer.
            if (hLibFT4222DLL != IntPtr.Zero)
            {
                FindFunctionPointers_FT4222();
            }
            else
            {
                Console.WriteLine("Failed to load LibFT4222.DLL.  Are the FTDI for FT4222 drivers installed?");
            }
        }

        /// <summary>
        /// The same string goes to the FTDI base constructor and, below, to LoadLibrary, so one
        /// path serves both the base class and the FT4222 library.
        /// </summary>
        public GARTABEX(string path) : base(path)
        {
            // An empty path returns before any load attempt, leaving the module handle zero, the
            // map null and the cached pointers zero.
            if (path == "") return;

            if (hLibFT4222DLL == IntPtr.Zero)
            {
                // The path is passed as given; unlike the default constructor, no second
                // LoadLibrary call follows a failure, and the message printed next only names the
                // assembly folder.
                hLibFT4222DLL = LoadLibrary(path);
                if (hLibFT4222DLL == IntPtr.Zero)
                {
                    Console.WriteLine("Attempting to load LibFT4222.dll from:\n" + Path.GetDirectoryName(GetType().Assembly.Location));
                }
            }
            // Same gate as in the default constructor: exports are resolved only when a module
            // handle was obtained.
            if (hLibFT4222DLL != IntPtr.Zero)
            {
                FindFunctionPointers_FT4222();
            }
            else
            {
                Console.WriteLine("Failed to load LibFT4222.DLL.  Are the FTDI for FT4222 drivers installed?");
            }
        }
        /// <summary>
        /// Runs when the garbage collector finalizes the object; once FreeLibrary drops the
        /// module's last reference, the pointers held in the map and in the cached fields point
        /// into code that is no longer loaded.
        /// </summary>
        ~GARTABEX()
        {
            // Called even when the load failed, in which case the handle passed is IntPtr.Zero.
            FreeLibrary(hLibFT4222DLL);
            hLibFT4222DLL = IntPtr.Zero;
        }
        /// <summary>
        /// Attempts to load the entry points.  Function pointers will be IntPtr.Zero if not exists.
        /// </summary>
        private void FindFunctionPointers_FT4222()
        {
            // A new dictionary replaces any earlier one, so calling this again rebuilds the map
            // from the current module handle instead of merging.
            m_FunctionWrapperMap = new Dictionary<string, FunctionWrapperMapItem>();
            // The bool result is ignored: an export that is missing leaves no key, and the public
            // wrapper for it then finds nothing in TryGetValue and returns FT4222_OTHER_ERROR.
            InitializeAndAddToFunctionWrapperMap("FT4222_UnInitialize", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_SetClock", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_GetClock", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_SetWakeUpInterrupt", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_SetInterruptTrigger", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_SetSuspendOut", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_GetMaxTransferSize", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_SetEventNotification", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_GetVersion", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_ChipReset", ref m_FunctionWrapperMap);


            // SPI master exports; FT4222_SPIMaster_SingleRead, SingleWrite, SingleReadWrite and
            // MultiReadWrite differ in how the wrappers size and allocate buffers.
            InitializeAndAddToFunctionWrapperMap("FT4222_SPIMaster_Init", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_SPIMaster_SetLines", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_SPIMaster_SingleRead", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_SPIMaster_SingleWrite", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_SPIMaster_SingleReadWrite", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_SPIMaster_MultiReadWrite", ref m_FunctionWrapperMap);


            // SPI slave exports; GetRxStatus, Read and Write are stored in the map here but their
            // public wrappers use the raw pointers fetched at the end of this method instead.
            InitializeAndAddToFunctionWrapperMap("FT4222_SPISlave_Init", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_SPISlave_InitEx", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_SPISlave_SetMode", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_SPISlave_GetRxStatus", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_SPISlave_Read", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_SPISlave_Write", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_SPISlave_RxQuickResponse", ref m_FunctionWrapperMap);


            // Exports shared by SPI master and slave use.
            InitializeAndAddToFunctionWrapperMap("FT4222_SPI_Reset", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_SPI_ResetTransaction", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_SPI_SetDrivingStrength", ref m_FunctionWrapperMap);


            // I2C master exports; the Ex variants take an extra condition byte.
            InitializeAndAddToFunctionWrapperMap("FT4222_I2CMaster_Init", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_I2CMaster_Read", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_I2CMaster_Write", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_I2CMaster_ReadEx", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_I2CMaster_WriteEx", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_I2CMaster_Reset", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_I2CMaster_GetStatus", ref m_FunctionWrapperMap);


            // I2C slave exports.
            InitializeAndAddToFunctionWrapperMap("FT4222_I2CSlave_Init", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_I2CSlave_Reset", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_I2CSlave_GetAddress", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_I2CSlave_SetAddress", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_I2CSlave_GetRxStatus", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_I2CSlave_Read", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_I2CSlave_Write", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_I2CSlave_SetClockStretch", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_I2CSlave_SetRespWord", ref m_FunctionWrapperMap);


            // GPIO exports; FT4222_GPIO_GetTriggerStatus is wrapped under the public name
            // FT4222_GPIO_GetTriggerEventsCount.
            InitializeAndAddToFunctionWrapperMap("FT4222_GPIO_Init", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_GPIO_Read", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_GPIO_Write", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_GPIO_SetInputTrigger", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_GPIO_GetTriggerStatus", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_GPIO_ReadTriggerQueue", ref m_FunctionWrapperMap);
            InitializeAndAddToFunctionWrapperMap("FT4222_GPIO_SetWaveFormMode", ref m_FunctionWrapperMap);


            // Fetched straight from the module a second time, independent of the map, so these
            // fields hold the same addresses the map holds for the same names.
            pFT_SPISlave_GetRxStatus = GetProcAddress(hLibFT4222DLL, "FT4222_SPISlave_GetRxStatus");
            pFT_SPISlave_Read = GetProcAddress(hLibFT4222DLL, "FT4222_SPISlave_Read");
            pFT_SPISlave_Write = GetProcAddress(hLibFT4222DLL, "FT4222_SPISlave_Write");
        }

        /// <summary>
        /// The delegate definitions.
        /// </summary>
        # region delegate definitions

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_UnInitialize(IntPtr ftHandle);
        /// <summary>
        /// Enum arguments cross as their integer values, for example SYS_CLK_80 is passed as 3 and
        /// SYS_CLK_60 as 0.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SetClock(IntPtr ftHandle, FT4222_ClockRate clk);
        /// <summary>
        /// The native function writes the current clock back through the ref argument.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_GetClock(IntPtr ftHandle, ref FT4222_ClockRate clk);
        /// <summary>
        /// A Boolean parameter with no MarshalAs attribute is marshaled as the 4-byte Win32 BOOL by
        /// default.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SetWakeUpInterrupt(IntPtr ftHandle, Boolean enable);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SetInterruptTrigger(IntPtr ftHandle, GPIO_Trigger trigger);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SetSuspendOut(IntPtr ftHandle, Boolean enable);
        /// <summary>
        /// Output parameter; the native side writes the size into this 16-bit value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_GetMaxTransferSize(IntPtr ftHandle, ref UInt16 maxSize);
        /// <summary>
        /// param is handed to native code as an untouched pointer; this wrapper does not allocate
        /// or interpret it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SetEventNotification(IntPtr ftHandle, UInt32 mask, IntPtr param);
        /// <summary>
        /// The ref struct is passed by address; FT4222_Version is sequential with two UInt32
        /// fields, 8 bytes in total, which the native side fills.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_GetVersion(IntPtr ftHandle, ref FT4222_Version version);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_ChipReset(IntPtr ftHandle);


        /// <summary>
        /// The four enums go across as integers, for example SPI_IO_QUAD as 4 and CLK_DIV_8 as 3,
        /// and ssoMap as a single unchanged byte.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SPIMaster_Init(IntPtr ftHandle,
                                                                            FT4222_SPIMode ioTransmissionLines,
                                                                            FT4222_SPIClock clockDevider,
                                                                            FT4222_SPICPOL clockPolarity,
                                                                            FT4222_SPICPHA clockPhase,
                                                                            Byte ssoMap);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SPIMaster_SetLines(IntPtr ftHandle, FT4222_SPIMode spiMode);
        /// <summary>
        /// A ref to the first array element is how these delegates hand a byte array to native
        /// code: the marshaler pins the array and passes the address of element 0, so bufferSize,
        /// not the array object, tells the native side how many bytes are available.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SPIMaster_SingleRead(IntPtr ftHandle,
                                                                                ref Byte buffer,
                                                                                UInt16 bufferSize,
                                                                                ref UInt16 sizeOfRead,
                                                                                Boolean isEndTransaction);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SPIMaster_SingleWrite(IntPtr ftHandle,
                                                                                ref Byte buffer,
                                                                                UInt16 bufferSize,
                                                                                ref UInt16 sizeTransferred,
                                                                                Boolean isEndTransaction);
        /// <summary>
        /// One bufferSize is shared by the read and the write buffer, so both arrays are taken to
        /// have that many bytes.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SPIMaster_SingleReadWrite(IntPtr ftHandle,
                                                                      ref Byte readBuffer,
                                                                      ref Byte writeBuffer,
                                                                      UInt16 bufferSize,
                                                                      ref UInt16 sizeTransferred,
                                                                      Boolean isEndTransaction);
        /// <summary>
        /// singleWriteBytes is a byte, so at most 255, while the multi counts are 16-bit and the
        /// read count comes back as a 32-bit value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SPIMaster_MultiReadWrite(IntPtr ftHandle,
                                                                      ref Byte readBuffer,
                                                                      ref Byte writeBuffer,
                                                                      byte singleWriteBytes,
                                                                      UInt16 multiWriteBytes,
                                                                      UInt16 multiReadBytes,
                                                                      ref UInt32 sizeOfRead);


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SPISlave_Init(IntPtr ftHandle);
        /// <summary>
        /// SPI_SlaveProtocol has no explicit values, so the options cross as 0, 1 and 2 in
        /// declaration order.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SPISlave_InitEx(IntPtr ftHandle, SPI_SlaveProtocol protocolOpt);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SPISlave_SetMode(IntPtr ftHandle,
                                                                   FT4222_SPICPOL clockPolarity,
                                                                   FT4222_SPICPHA clockPhase);
        /// <summary>
        /// Output parameter receiving the number of bytes waiting in the receive buffer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SPISlave_GetRxStatus(IntPtr ftHandle, ref UInt16 pRxSize);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SPISlave_Read(IntPtr ftHandle,
                                                                ref Byte buffer,
                                                                UInt16 bufferSize,
                                                                ref UInt16 sizeOfRead);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SPISlave_Write(IntPtr ftHandle,
                                                                 ref Byte buffer,
                                                                 UInt16 bufferSize,
                                                                 ref UInt16 sizeTransferred);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SPISlave_RxQuickResponse(IntPtr ftHandle, Boolean enable);


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SPI_Reset(IntPtr ftHandle);
        /// <summary>
        /// spiIdx is a single byte passed unchanged.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SPI_ResetTransaction(IntPtr ftHandle, Byte spiIdx);
        /// <summary>
        /// Each strength crosses as an integer from 0 for DS_4MA to 3 for DS_16MA, one each for
        /// clock, data lines and chip select.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_SPI_SetDrivingStrength(IntPtr ftHandle, 
                                                        SPI_DrivingStrength clkStrength, 
                                                        SPI_DrivingStrength ioStrength, 
                                                        SPI_DrivingStrength ssoStregth);


        /// <summary>
        /// Output byte that the native function fills with the controller status.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_I2CMaster_GetStatus(IntPtr ftHandle, ref Byte controllerStatus);
        /// <summary>
        /// Bus speed passed as a 32-bit kbps value, unchanged from the caller.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_I2CMaster_Init(IntPtr ftHandle, UInt32 kbps);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_I2CMaster_Read(IntPtr ftHandle, UInt16 deviceAddress, ref Byte buffer, UInt16 bufferSize, ref UInt16 sizeTransferred);
        /// <summary>
        /// flag is a plain byte; the public ReadEx and WriteEx wrappers fill it by casting an
        /// I2C_Conditions value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_I2CMaster_ReadEx(IntPtr ftHandle, UInt16 deviceAddress, Byte flag, ref Byte buffer, UInt16 bufferSize, ref UInt16 sizeTransferred);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_I2CMaster_Reset(IntPtr ftHandle);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_I2CMaster_Write(IntPtr ftHandle, UInt16 deviceAddress, ref Byte buffer, UInt16 bufferSize, ref UInt16 sizeTransferred);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_I2CMaster_WriteEx(IntPtr ftHandle, UInt16 deviceAddress, Byte flag, ref Byte buffer, UInt16 bufferSize, ref UInt16 sizeTransferred);



        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_I2CSlave_Init(IntPtr ftHandle);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_I2CSlave_Reset(IntPtr ftHandle);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_I2CSlave_GetAddress(IntPtr ftHandle, ref Byte addr);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_I2CSlave_SetAddress(IntPtr ftHandle, Byte addr);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_I2CSlave_GetRxStatus(IntPtr ftHandle, ref UInt16 pRxSize);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_I2CSlave_Read(IntPtr ftHandle, ref Byte buffer, UInt16 bufferSize, ref UInt16 sizeTransferred);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_I2CSlave_Write(IntPtr ftHandle, ref Byte buffer, UInt16 bufferSize, ref UInt16 sizeTransferred);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_I2CSlave_SetClockStretch(IntPtr ftHandle, Boolean enable);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_I2CSlave_SetRespWord(IntPtr ftHandle, Byte responseWord);


        /// <summary>
        /// The whole GPIO_Dir array is passed; its elements are int-backed enums, GPIO_OUTPUT as 0
        /// and GPIO_INPUT as 1.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_GPIO_Init(IntPtr ftHandle, GPIO_Dir[] gpioDir);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_GPIO_Read(IntPtr ftHandle, GPIO_Port portNum, ref Boolean readValue);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_GPIO_Write(IntPtr ftHandle, GPIO_Port portNum, Boolean writeValue);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_GPIO_SetInputTrigger(IntPtr ftHandle, GPIO_Port portNum, GPIO_Trigger trigger);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_GPIO_GetTriggerStatus(IntPtr ftHandle, GPIO_Port portNum, ref UInt16 queueSize);
        /// <summary>
        /// events is an unmanaged buffer the caller allocates and frees; readSize gives its length
        /// in bytes and sizeofRead receives how many bytes were written.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_GPIO_ReadTriggerQueue(IntPtr ftHandle, GPIO_Port portNum, IntPtr events, UInt16 readSize, ref UInt16 sizeofRead);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate FT4222_STATUS tFT_FT4222_GPIO_SetWaveFormMode(IntPtr ftHandle, Boolean enable);
        #endregion

        #region IFT4222 Member Functions
        /// <summary>
        /// Template for most wrappers below: look the export up by name, build a delegate, call it
        /// only when ftHandle is nonzero, and otherwise return the FT4222_OTHER_ERROR default.
        /// </summary>
        public FT4222_STATUS FT4222_UnInitialize()
        {
            // FT4222_OTHER_ERROR doubles as the result when the native function was never reached,
            // so a caller cannot tell a skipped call from a native error of that kind.
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_UnInitialize", out functionWrapperMapItem) == true)
            {
                // The delegate is built before the handle test, so a delegate is created even on
                // calls that end up skipped.
                tFT_FT4222_UnInitialize del_FT4222_UnInitialize = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_UnInitialize>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_UnInitialize(ftHandle);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// clk is forwarded as its enum value; the result is the native status, or
        /// FT4222_OTHER_ERROR when the export or handle is missing.
        /// </summary>
        public FT4222_STATUS FT4222_SetClock(FT4222_ClockRate clk)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_SetClock", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_SetClock del_FT4222_SetClock = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_SetClock>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_SetClock(ftHandle, clk);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// When the call is skipped, clk keeps whatever value the caller passed in.
        /// </summary>
        public FT4222_STATUS FT4222_GetClock(ref FT4222_ClockRate clk)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_GetClock", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_GetClock del_FT4222_GetClock = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_GetClock>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_GetClock(ftHandle, ref clk);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// enable is forwarded unchanged to the native wake-up interrupt setting.
        /// </summary>
        public FT4222_STATUS FT4222_SetWakeUpInterrupt(bool enable)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_SetWakeUpInterrupt", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_SetWakeUpInterrupt del_FT4222_SetWakeUpInterrupt = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_SetWakeUpInterrupt>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_SetWakeUpInterrupt(ftHandle, enable);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// GPIO_Trigger is a flags enum, so conditions can be combined, for example RISING |
        /// FALLING is passed as 0x03.
        /// </summary>
        public FT4222_STATUS FT4222_SetInterruptTrigger(GPIO_Trigger trigger)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_SetInterruptTrigger", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_SetInterruptTrigger del_FT4222_SetInterruptTrigger = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_SetInterruptTrigger>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_SetInterruptTrigger(ftHandle, trigger);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// enable is forwarded unchanged; no state is kept on the managed side.
        /// </summary>
        public FT4222_STATUS FT4222_SetSuspendOut(bool enable)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_SetSuspendOut", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_SetSuspendOut del_FT4222_SetSuspendOut = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_SetSuspendOut>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_SetSuspendOut(ftHandle, enable);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// maxSize is written only when the native call runs; otherwise the caller's value stays.
        /// </summary>
        public FT4222_STATUS FT4222_GetMaxTransferSize(ref UInt16 maxSize)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_GetMaxTransferSize", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_GetMaxTransferSize del_FT4222_GetMaxTransferSize = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_GetMaxTransferSize>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_GetMaxTransferSize(ftHandle, ref maxSize);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// Both mask and the pointer go through untouched; their meaning is left to the native
        /// side.
        /// </summary>
        public FT4222_STATUS FT4222_SetEventNotification(uint mask, IntPtr param)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_SetEventNotification", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_SetEventNotification del_FT4222_SetEventNotification = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_SetEventNotification>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_SetEventNotification(ftHandle, mask, param);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// The only wrapper in this group with a try/catch, so an exception while building the
        /// delegate or during the call becomes a status instead of propagating.
        /// </summary>
        public FT4222_STATUS FT4222_GetVersion(ref FT4222_Version version)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            try
            {
                FunctionWrapperMapItem functionWrapperMapItem = null;
                if (m_FunctionWrapperMap.TryGetValue("FT4222_GetVersion", out functionWrapperMapItem) == true)
                {
                    tFT_FT4222_GetVersion del_FT4222_GetVersion = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_GetVersion>();
                    if (ftHandle != IntPtr.Zero)
                    {
                        ftStatus = del_FT4222_GetVersion(ftHandle, ref version);
                    }
                }
            }
            catch (Exception)
            {
                // Every exception, whatever its type, is reported as FT4222_NOT_SUPPORTED, and
                // version may then be partly or not at all filled.
                return (FT4222_STATUS.FT4222_NOT_SUPPORTED);
            }
            return (ftStatus);
        }

        /// <summary>
        /// No argument beyond the handle; the result is the native status or the default.
        /// </summary>
        public FT4222_STATUS FT4222_ChipReset()
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_ChipReset", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_ChipReset del_FT4222_ChipReset = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_ChipReset>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_ChipReset(ftHandle);
                }
            }
            return (ftStatus);
        }
        #endregion

        #region IFT4222_SPI Member Functions

        /// <summary>
        /// Forwards all five settings in one call; nothing is validated here, so out-of-range enum
        /// values reach native code as their integers.
        /// </summary>
        public FT4222_STATUS FT4222_SPIMaster_Init(FT4222_SPIMode ioTransmissionLines, 
                                                   FT4222_SPIClock clockDevider, 
                                                   FT4222_SPICPOL clockPolarity,
                                                   FT4222_SPICPHA clockPhase, Byte ssoMap)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_SPIMaster_Init", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_SPIMaster_Init del_FT4222_SPIMaster_Init = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_SPIMaster_Init>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_SPIMaster_Init(ftHandle, ioTransmissionLines, clockDevider, clockPolarity, clockPhase, ssoMap);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// Changes only the number of data lines; the value is passed as its enum integer, 1, 2 or
        /// 4, or 0 for none.
        /// </summary>
        public FT4222_STATUS FT4222_SPIMaster_SetLines(FT4222_SPIMode spiMode)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_SPIMaster_SetLines", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_SPIMaster_SetLines del_FT4222_SPIMaster_SetLines = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_SPIMaster_SetLines>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_SPIMaster_SetLines(ftHandle, spiMode);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// The caller's array is always replaced, when the call runs, by a new zero-filled array of
        /// bufferSize bytes; any array passed in is discarded. sizeOfRead tells how many of those
        /// bytes were actually read.
        /// </summary>
        public FT4222_STATUS FT4222_SPIMaster_SingleRead(ref Byte[] bufferToRead, UInt16 bufferSize, ref UInt16 sizeOfRead, Boolean isEndTransaction)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_SPIMaster_SingleRead", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_SPIMaster_SingleRead del_FT4222_SPIMaster_SingleRead = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_SPIMaster_SingleRead>();
                if (ftHandle != IntPtr.Zero)
                {
                    // With bufferSize 0 the new array is empty and taking element 0 on the next
                    // line throws IndexOutOfRangeException.
                    bufferToRead = new byte[bufferSize];
                    ftStatus = del_FT4222_SPIMaster_SingleRead(ftHandle, ref bufferToRead[0], bufferSize, ref sizeOfRead, isEndTransaction);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// The byte count comes from the array length, so the whole array is written;
        /// sizeTransferred reports how much went out.
        /// </summary>
        public FT4222_STATUS FT4222_SPIMaster_SingleWrite(Byte[] bufferToWrite, ref UInt16 sizeTransferred, Boolean isEndTransaction)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_SPIMaster_SingleWrite", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_SPIMaster_SingleWrite del_FT4222_SPIMaster_SingleWrite = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_SPIMaster_SingleWrite>();
                if (ftHandle != IntPtr.Zero)
                {
                    // The cast keeps only the low 16 bits of the length, for example 70000 becomes
                    // 4464, and an empty array throws IndexOutOfRangeException when element 0 is
                    // taken.
                    ftStatus = del_FT4222_SPIMaster_SingleWrite(ftHandle, ref bufferToWrite[0], (UInt16)bufferToWrite.Length, ref sizeTransferred, isEndTransaction);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// Unlike SingleRead, the read array is not reallocated: the caller's own array receives
        /// the data.
        /// </summary>
        public FT4222_STATUS FT4222_SPIMaster_SingleReadWrite(ref Byte[] bufferToRead, Byte[] bufferToWrite, 
                                                              ref UInt16 sizeTransferred, 
                                                              Boolean isEndTransaction)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_SPIMaster_SingleReadWrite", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_SPIMaster_SingleReadWrite del_FT4222_SPIMaster_SingleReadWrite = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_SPIMaster_SingleReadWrite>();
                if (ftHandle != IntPtr.Zero)
                { 
                    // Reset before the size check so the early INVALID_ARGS return also leaves
                    // sizeTransferred at 0.
                    sizeTransferred = 0;
                    int size = bufferToWrite.Length;
                    // An empty write array returns FT4222_INVALID_ARGS instead of failing on
                    // element 0; no other size check is made.
                    if (size == 0)
                        return FT4222_STATUS.FT4222_INVALID_ARGS;
                    // The write length is used for both buffers, so bufferToRead must hold at
                    // least as many bytes as bufferToWrite, and an empty bufferToRead throws
                    // IndexOutOfRangeException on element 0.
                    ftStatus = del_FT4222_SPIMaster_SingleReadWrite(ftHandle, ref bufferToRead[0], ref bufferToWrite[0], (ushort)size, ref sizeTransferred, isEndTransaction);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// The write array is used as given while the read array is replaced; the three counts tell
        /// the native side how the write data splits into single-line and multi-line parts and how
        /// much to read.
        /// </summary>
        public FT4222_STATUS FT4222_SPIMaster_MultiReadWrite(ref Byte[] readBuffer, ref Byte[] writeBuffer, 
                                                             byte singleWriteBytes, ushort multiWriteBytes, 
                                                             ushort multiReadBytes, ref uint sizeOfRead)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_SPIMaster_MultiReadWrite", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_SPIMaster_MultiReadWrite del_FT4222_SPIMaster_MultiReadWrite = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_SPIMaster_MultiReadWrite>();
                if (ftHandle != IntPtr.Zero)
                {
                    // The read array is sized exactly to multiReadBytes, so multiReadBytes of 0
                    // gives an empty array and element 0 on the next line throws
                    // IndexOutOfRangeException.
                    readBuffer = new byte[multiReadBytes];
                    // writeBuffer is passed by ref but not changed here; it must have at least one
                    // element for index 0 to exist.
                    ftStatus = del_FT4222_SPIMaster_MultiReadWrite(ftHandle, ref readBuffer[0], ref writeBuffer[0], singleWriteBytes, multiWriteBytes, multiReadBytes, ref sizeOfRead);
                }
            }
            return (ftStatus);
        }


        /// <summary>
        /// Takes no settings beyond the handle; the protocol option is only selectable through
        /// InitEx.
        /// </summary>
        public FT4222_STATUS FT4222_SPISlave_Init()
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_SPISlave_Init", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_SPISlave_Init del_FT4222_SPISlave_Init = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_SPISlave_Init>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_SPISlave_Init(ftHandle);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// protocolOpt crosses as its integer, 0 for SPI_SLAVE_WITH_PROTOCOL up to 2 for
        /// SPI_SLAVE_NO_ACK.
        /// </summary>
        public FT4222_STATUS FT4222_SPISlave_InitEx(SPI_SlaveProtocol protocolOpt)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_SPISlave_InitEx", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_SPISlave_InitEx del_FT4222_SPISlave_InitEx = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_SPISlave_InitEx>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_SPISlave_InitEx(ftHandle, protocolOpt);
                }
            }
            return (ftStatus);
        }
        /// <summary>
        /// Sets polarity and phase of the slave, each passed as 0 or 1 from its enum.
        /// </summary>
        public FT4222_STATUS FT4222_SPISlave_SetMode(FT4222_SPICPOL clockPolarity, FT4222_SPICPHA clockPhase)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_SPISlave_SetMode", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_SPISlave_SetMode del_FT4222_SPISlave_SetMode = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_SPISlave_SetMode>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_SPISlave_SetMode(ftHandle, clockPolarity, clockPhase);
                }
            }
            return (ftStatus);
        }
        
        /// <summary>
        /// Uses the cached pFT_SPISlave_GetRxStatus pointer rather than the map, so it works
        /// without m_FunctionWrapperMap and reports problems on the console instead of only through
        /// the status.
        /// </summary>
        public FT4222_STATUS FT4222_SPISlave_GetRxStatus(ref UInt16 pRxSize)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            try
            {
                // Returns FT4222_OTHER_ERROR straight away when no module was ever loaded.
                if (hLibFT4222DLL == IntPtr.Zero) { return ftStatus; }
                if (pFT_SPISlave_GetRxStatus != IntPtr.Zero)
                {
                    // The delegate is built directly from the cached pointer with
                    // Marshal.GetDelegateForFunctionPointer and cast to the delegate type.
                    tFT_FT4222_SPISlave_GetRxStatus del_FT4222_SPISlave_GetRxStatus = (tFT_FT4222_SPISlave_GetRxStatus)
                            Marshal.GetDelegateForFunctionPointer(pFT_SPISlave_GetRxStatus, typeof(tFT_FT4222_SPISlave_GetRxStatus));
                    if (ftHandle != IntPtr.Zero)
                    {
                        ftStatus = del_FT4222_SPISlave_GetRxStatus(ftHandle, ref pRxSize);
                    }
                }
                else
                {
                    // Reached when the export was not found; the status stays FT4222_OTHER_ERROR.
                    Console.WriteLine("Failed to load function FT_SPISlave_GetRxStatus.");
                }
            }
            catch (Exception ex)
            {
                // The exception is written to the console and swallowed; the method then returns
                // the status it held before the exception, FT4222_OTHER_ERROR unless the native
                // call had already returned.
                Console.WriteLine("FT4222_SPISlave_GetRxStatus() failed with exception!, " + ex.Message);
            }
            return (ftStatus);
        }

        /// <summary>
        /// The caller's array is used as is, not reallocated, and bufferSize is passed separately
        /// from its length, so the caller sizes the array; an empty array throws on element 0, and
        /// that exception is caught and logged below.
        /// </summary>
        public FT4222_STATUS FT4222_SPISlave_Read(ref Byte[] bufferToRead, UInt16 bufferSize, ref UInt16 sizeOfRead)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            try
            {
                if (hLibFT4222DLL == IntPtr.Zero) { return ftStatus; }
                if (pFT_SPISlave_Read != IntPtr.Zero)
                {
                    tFT_FT4222_SPISlave_Read del_FT4222_SPISlave_Read = (tFT_FT4222_SPISlave_Read)
                            Marshal.GetDelegateForFunctionPointer(pFT_SPISlave_Read, typeof(tFT_FT4222_SPISlave_Read));
                    if (ftHandle != IntPtr.Zero)
                    {
                        // sizeOfRead is the count of bytes the native side placed in bufferToRead.
                        ftStatus = del_FT4222_SPISlave_Read(ftHandle, ref bufferToRead[0], bufferSize, ref sizeOfRead);
                    }
                }
                else
                {
                    Console.WriteLine("Failed to load function FT_SPISlave_Read.");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("FT4222_SPISlave_Read() failed with exception!, " + ex.Message);
            }
            return (ftStatus);
        }

        /// <summary>
        /// Length is taken from the array and cast to 16 bits, so arrays longer than 65535 bytes
        /// pass only the low 16 bits of their length; exceptions, including the one from an empty
        /// array, are caught and logged.
        /// </summary>
        public FT4222_STATUS FT4222_SPISlave_Write(Byte[] bufferToWrite, ref UInt16 sizeTransferred)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            try
            {
                if (hLibFT4222DLL == IntPtr.Zero) { return ftStatus; }
                if (pFT_SPISlave_Write != IntPtr.Zero)
                {
                    tFT_FT4222_SPISlave_Write del_FT4222_SPISlave_Write = (tFT_FT4222_SPISlave_Write)
                            Marshal.GetDelegateForFunctionPointer(pFT_SPISlave_Write, typeof(tFT_FT4222_SPISlave_Write));
                    if (ftHandle != IntPtr.Zero)
                    {
                        ftStatus = del_FT4222_SPISlave_Write(ftHandle, ref bufferToWrite[0], (ushort)bufferToWrite.Length, ref sizeTransferred);
                    }
                }
                else
                {
                    Console.WriteLine("Failed to load function FT_SPISlave_Write.");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("FT4222_SPISlave_Write() failed with exception!, " + ex.Message);
            }
            return (ftStatus);
        }
        /// <summary>
        /// Map-based like the other wrappers, with no try/catch, so exceptions from delegate
        /// creation reach the caller.
        /// </summary>
        public FT4222_STATUS FT4222_SPISlave_RxQuickResponse(Boolean enable)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_SPISlave_RxQuickResponse", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_SPISlave_RxQuickResponse del_FT4222_SPISlave_RxQuickResponse = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_SPISlave_RxQuickResponse>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_SPISlave_RxQuickResponse(ftHandle, enable);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// Resets the SPI side with only the handle; the result is the native status or
        /// FT4222_OTHER_ERROR.
        /// </summary>
        public FT4222_STATUS FT4222_SPI_Reset()
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_SPI_Reset", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_SPI_Reset del_FT4222_SPI_Reset = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_SPI_Reset>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_SPI_Reset(ftHandle);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// spiIdx is forwarded as a byte without range checking.
        /// </summary>
        public FT4222_STATUS FT4222_SPI_ResetTransaction(byte spiIdx)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_SPI_ResetTransaction", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_SPI_ResetTransaction del_FT4222_SPI_ResetTransaction = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_SPI_ResetTransaction>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_SPI_ResetTransaction(ftHandle, spiIdx);
                }
            }
            return (ftStatus);
        }
        
        /// <summary>
        /// The three strengths are independent; each is one of four enum values from 0 to 3.
        /// </summary>
        public FT4222_STATUS FT4222_SPI_SetDrivingStrength(SPI_DrivingStrength clkStrength, 
                                                          SPI_DrivingStrength ioStrength, 
                                                          SPI_DrivingStrength ssoStregth)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_SPI_SetDrivingStrength", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_SPI_SetDrivingStrength del_FT4222_SPI_SetDrivingStrength = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_SPI_SetDrivingStrength>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_SPI_SetDrivingStrength(ftHandle, clkStrength, ioStrength, ssoStregth);
                }
            }
            return (ftStatus);
        }

        #endregion

        #region IFT4222_I2C Member Functions
        /// <summary>
        /// kbps goes through unchanged; any range limit is left to the native function.
        /// </summary>
        public FT4222_STATUS FT4222_I2CMaster_Init(uint kbps)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_I2CMaster_Init", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_I2CMaster_Init del_FT4222_I2CMaster_Init = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_I2CMaster_Init>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_I2CMaster_Init(ftHandle, kbps);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// Like the SPI master read, the caller's array is replaced by a new one of bufferSize
        /// bytes, and a bufferSize of 0 throws IndexOutOfRangeException on element 0.
        /// </summary>
        public FT4222_STATUS FT4222_I2CMaster_Read(UInt16 deviceAddress, ref Byte[] bufferToRead, UInt16 bufferSize, ref UInt16 sizeTransferred)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_I2CMaster_Read", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_I2CMaster_Read del_FT4222_I2CMaster_Read = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_I2CMaster_Read>();
                if (ftHandle != IntPtr.Zero)
                {
                    bufferToRead = new byte[bufferSize];
                    ftStatus = del_FT4222_I2CMaster_Read(ftHandle, deviceAddress, ref bufferToRead[0], bufferSize, ref sizeTransferred);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// The full array is written, its length cast to 16 bits; an empty array throws on element
        /// 0.
        /// </summary>
        public FT4222_STATUS FT4222_I2CMaster_Write(UInt16 deviceAddress, Byte[] bufferToWrite, ref UInt16 sizeTransferred)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_I2CMaster_Write", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_I2CMaster_Write del_FT4222_I2CMaster_Write = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_I2CMaster_Write>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_I2CMaster_Write(ftHandle, deviceAddress, ref bufferToWrite[0], (UInt16)bufferToWrite.Length, ref sizeTransferred);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// conditionFlag is cast to a byte for the native call, and the values combine bitwise:
        /// START (0x02) | STOP (0x04) gives 0x06, the same as I2C_CONDITION_START_AND_STOP, while
        /// REPEATED_START is 0x03.
        /// </summary>
        public FT4222_STATUS FT4222_I2CMaster_ReadEx(UInt16 deviceAddress, I2C_Conditions conditionFlag,
                                             ref Byte[] bufferToRead,
                                             UInt16 bufferSize,
                                             ref UInt16 sizeTransferred)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_I2CMaster_ReadEx", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_I2CMaster_ReadEx del_FT4222_I2CMaster_ReadEx = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_I2CMaster_ReadEx>();
                if (ftHandle != IntPtr.Zero)
                {
                    // A fresh array of bufferSize bytes replaces the caller's, as in the plain
                    // Read.
                    bufferToRead = new byte[bufferSize];
                    ftStatus = del_FT4222_I2CMaster_ReadEx(ftHandle, deviceAddress, (byte)conditionFlag, ref bufferToRead[0], bufferSize, ref sizeTransferred);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// Same byte cast of the condition flags as ReadEx, for example I2C_CONDITION_STOP goes
        /// across as 4.
        /// </summary>
        public FT4222_STATUS FT4222_I2CMaster_WriteEx(UInt16 deviceAddress, I2C_Conditions conditionFlag,
                                              Byte[] bufferToWrite,
                                              ref UInt16 sizeTransferred)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_I2CMaster_WriteEx", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_I2CMaster_WriteEx del_FT4222_I2CMaster_WriteEx = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_I2CMaster_WriteEx>();
                if (ftHandle != IntPtr.Zero)
                {
                    // The write length is the array length cast to 16 bits.
                    ftStatus = del_FT4222_I2CMaster_WriteEx(ftHandle, deviceAddress, (byte)conditionFlag, ref bufferToWrite[0], (ushort)bufferToWrite.Length, ref sizeTransferred);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// Resets the I2C master with only the handle as argument.
        /// </summary>
        public FT4222_STATUS FT4222_I2CMaster_Reset()
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_I2CMaster_Reset", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_I2CMaster_Reset del_FT4222_I2CMaster_Reset = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_I2CMaster_Reset>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_I2CMaster_Reset(ftHandle);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// controllerStatus is written only when the native call runs; the raw byte is returned
        /// without interpretation.
        /// </summary>
        public FT4222_STATUS FT4222_I2CMaster_GetStatus(ref Byte controllerStatus)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_I2CMaster_GetStatus", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_I2CMaster_GetStatus del_FT4222_I2CMaster_GetStatus = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_I2CMaster_GetStatus>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_I2CMaster_GetStatus(ftHandle, ref controllerStatus);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// Puts the interface into I2C slave use; takes only the handle.
        /// </summary>
        public FT4222_STATUS FT4222_I2CSlave_Init()
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_I2CSlave_Init", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_I2CSlave_Init del_FT4222_I2CSlave_Init = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_I2CSlave_Init>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_I2CSlave_Init(ftHandle);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// Resets the I2C slave; the result is the native status or the default.
        /// </summary>
        public FT4222_STATUS FT4222_I2CSlave_Reset()
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_I2CSlave_Reset", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_I2CSlave_Reset del_FT4222_I2CSlave_Reset = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_I2CSlave_Reset>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_I2CSlave_Reset(ftHandle);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// addr receives the current slave address from native code, or stays as passed in when the
        /// call is skipped.
        /// </summary>
        public FT4222_STATUS FT4222_I2CSlave_GetAddress(ref Byte addr)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_I2CSlave_GetAddress", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_I2CSlave_GetAddress del_FT4222_I2CSlave_GetAddress = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_I2CSlave_GetAddress>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_I2CSlave_GetAddress(ftHandle, ref addr);
                }
            }
            return (ftStatus);
        }
        /// <summary>
        /// addr is forwarded as one byte with no check on its range.
        /// </summary>
        public FT4222_STATUS FT4222_I2CSlave_SetAddress(Byte addr)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_I2CSlave_SetAddress", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_I2CSlave_SetAddress del_FT4222_I2CSlave_SetAddress = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_I2CSlave_SetAddress>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_I2CSlave_SetAddress(ftHandle, addr);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// pRxSize receives the count of bytes waiting for the slave to read.
        /// </summary>
        public FT4222_STATUS FT4222_I2CSlave_GetRxStatus(ref UInt16 pRxSize)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_I2CSlave_GetRxStatus", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_I2CSlave_GetRxStatus del_FT4222_I2CSlave_GetRxStatus = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_I2CSlave_GetRxStatus>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_I2CSlave_GetRxStatus(ftHandle, ref pRxSize);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// Replaces the caller's array with a new one of bufferSize bytes before reading, like the
        /// master reads; bufferSize 0 throws on element 0.
        /// </summary>
        public FT4222_STATUS FT4222_I2CSlave_Read(ref Byte[] bufferToRead, UInt16 bufferSize, ref UInt16 sizeTransferred)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_I2CSlave_Read", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_I2CSlave_Read del_FT4222_I2CSlave_Read = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_I2CSlave_Read>();
                if (ftHandle != IntPtr.Zero)
                {
                    bufferToRead = new byte[bufferSize];
                    ftStatus = del_FT4222_I2CSlave_Read(ftHandle, ref bufferToRead[0], bufferSize, ref sizeTransferred);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// Sends the whole array, its length cast to 16 bits; an empty array throws on element 0.
        /// </summary>
        public FT4222_STATUS FT4222_I2CSlave_Write(Byte[] bufferToWrite, ref UInt16 sizeTransferred)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_I2CSlave_Write", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_I2CSlave_Write del_FT4222_I2CSlave_Write = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_I2CSlave_Write>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_I2CSlave_Write(ftHandle, ref bufferToWrite[0], (ushort)bufferToWrite.Length, ref sizeTransferred);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// enable goes through unchanged as a 4-byte BOOL.
        /// </summary>
        public FT4222_STATUS FT4222_I2CSlave_SetClockStretch(Boolean enable)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_I2CSlave_SetClockStretch", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_I2CSlave_SetClockStretch del_FT4222_I2CSlave_SetClockStretch = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_I2CSlave_SetClockStretch>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_I2CSlave_SetClockStretch(ftHandle, enable);
                }
            }
            return (ftStatus);
        }
        /// <summary>
        /// The byte is forwarded unchanged.
        /// </summary>
        public FT4222_STATUS FT4222_I2CSlave_SetRespWord(Byte responseWord)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_I2CSlave_SetRespWord", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_I2CSlave_SetRespWord del_FT4222_I2CSlave_SetRespWord = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_I2CSlave_SetRespWord>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_I2CSlave_SetRespWord(ftHandle, responseWord);
                }
            }
            return (ftStatus);
        }
        #endregion

        #region IFT4222_GPIO Member Functions
        /// <summary>
        /// Expects one direction per port, in port order GPIO_PORT0 to GPIO_PORT3.
        /// </summary>
        public FT4222_STATUS FT4222_GPIO_Init(GPIO_Dir[] gpioDirections)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            // The length check runs before the map lookup, so a wrong-sized array returns
            // FT4222_INVALID_ARGS even when nothing was loaded; a null array throws
            // NullReferenceException here.
            if (gpioDirections.Length != 4) { return FT4222_STATUS.FT4222_INVALID_ARGS; }
            if (m_FunctionWrapperMap.TryGetValue("FT4222_GPIO_Init", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_GPIO_Init del_FT4222_GPIO_Init = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_GPIO_Init>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_GPIO_Init(ftHandle, gpioDirections);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// readValue receives the port level from native code and is untouched when the call is
        /// skipped.
        /// </summary>
        public FT4222_STATUS FT4222_GPIO_Read(GPIO_Port portNum, ref bool readValue)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_GPIO_Read", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_GPIO_Read del_FT4222_GPIO_Read = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_GPIO_Read>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_GPIO_Read(ftHandle, portNum, ref readValue);
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// writeValue is forwarded as a BOOL for the given port.
        /// </summary>
        public FT4222_STATUS FT4222_GPIO_Write(GPIO_Port portNum, bool writeValue)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_GPIO_Write", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_GPIO_Write del_FT4222_GPIO_Write = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_GPIO_Write>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_GPIO_Write(ftHandle, portNum, writeValue);
                }
            }
            return (ftStatus);
        }
        /// <summary>
        /// Sets which edges or levels are recorded for one port; flags can be OR-ed, for example
        /// LEVEL_HIGH | LEVEL_LOW is 0x0C.
        /// </summary>
        public FT4222_STATUS FT4222_GPIO_SetInputTrigger(GPIO_Port portNum, GPIO_Trigger trigger)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_GPIO_SetInputTrigger", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_GPIO_SetInputTrigger del_FT4222_GPIO_SetInputTrigger = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_GPIO_SetInputTrigger>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_GPIO_SetInputTrigger(ftHandle, portNum, trigger);
                }
            }
            return (ftStatus);
        }
        /// <summary>
        /// Wraps FT4222_GPIO_GetTriggerStatus and converts its queue size into an event count by
        /// dividing by 4.
        /// </summary>
        public FT4222_STATUS FT4222_GPIO_GetTriggerEventsCount(GPIO_Port portNum, ref int countOfStoredEvents)
        {
            // Cleared first, so the count is 0 on every path that does not reach a successful
            // native call.
            countOfStoredEvents = 0;
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_GPIO_GetTriggerStatus", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_GPIO_GetTriggerStatus del_FT4222_GPIO_GetTriggerStatus = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_GPIO_GetTriggerStatus>();
                if (ftHandle != IntPtr.Zero)
                {
                    UInt16 queueSize = 0;
                    ftStatus = del_FT4222_GPIO_GetTriggerStatus(ftHandle, portNum, ref queueSize);
                    // The count is updated only on FT4222_OK; any other status leaves it 0.
                    if (ftStatus == FT4222_STATUS.FT4222_OK)
                    {
                        if (queueSize > 0)
                        {
                            // Integer division: a queueSize of 12 gives 3, and 6 gives 1.
                            countOfStoredEvents = queueSize / 4;
                        }
                    }
                }
            }
            return (ftStatus);
        }

        /// <summary>
        /// Asks for the event count first, then reads that many 4-byte events from native code into
        /// unmanaged memory and copies them into a new array.
        /// </summary>
        public FT4222_STATUS FT4222_GPIO_ReadTriggerQueue(GPIO_Port portNum, ref GPIO_Trigger[] arrayOfTriggerEvents)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_GPIO_ReadTriggerQueue", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_GPIO_ReadTriggerQueue del_FT4222_GPIO_ReadTriggerQueue = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_GPIO_ReadTriggerQueue>();
                int countOfStoredEvents = 0;
                // This nested call does its own map and handle checks; with a zero handle it
                // returns FT4222_OTHER_ERROR and a count of 0, which then skips the read below.
                ftStatus = this.FT4222_GPIO_GetTriggerEventsCount(portNum, ref countOfStoredEvents);
                // The caller's array is always replaced once the export is in the map, even with
                // an empty array when the count is 0 or the count call failed.
                arrayOfTriggerEvents = new GPIO_Trigger[countOfStoredEvents];
                // Each event is a 4-byte value.
                int iSize = arrayOfTriggerEvents.Length * sizeof(int);
                // When nothing was counted no native read happens, and the status returned is the
                // one from the count call.
                if (0 < iSize)
                {
                    // Allocated before the handle test and freed after it in the same block, so
                    // the buffer is released whether or not the read runs, as long as no exception
                    // occurs.
                    IntPtr ptrArrayOfTriggerEvents = Marshal.AllocHGlobal(iSize);
                    if (ftHandle != IntPtr.Zero)
                    {
                        UInt16 sizeofRead = 0;
                        ftStatus = del_FT4222_GPIO_ReadTriggerQueue(
                                        ftHandle, portNum, ptrArrayOfTriggerEvents, (UInt16)iSize, ref sizeofRead);
                        if (ftStatus == FT4222_STATUS.FT4222_OK)
                        {
                            // Each 4-byte value read is cast to GPIO_Trigger; if sizeofRead is 8
                            // the loop reads 2 values at offsets 0 and 4, and array entries beyond
                            // sizeofRead / 4 keep the default value 0, which matches no
                            // GPIO_Trigger member.
                            for (int i = 0; i < sizeofRead / sizeof(int); i++)
                                arrayOfTriggerEvents[i] = (GPIO_Trigger)Marshal.ReadInt32(ptrArrayOfTriggerEvents, i * sizeof(int));
                        }
                    }
                    // Frees the unmanaged buffer after the events have been copied into the
                    // managed array.
                    Marshal.FreeHGlobal(ptrArrayOfTriggerEvents);
                }
            }
            return (ftStatus);
        }
        
        /// <summary>
        /// enable is forwarded unchanged as a BOOL; the result is the native status or
        /// FT4222_OTHER_ERROR.
        /// </summary>
        public FT4222_STATUS FT4222_GPIO_SetWaveFormMode(Boolean enable)
        {
            FT4222_STATUS ftStatus = FT4222_STATUS.FT4222_OTHER_ERROR;
            FunctionWrapperMapItem functionWrapperMapItem = null;
            if (m_FunctionWrapperMap.TryGetValue("FT4222_GPIO_SetWaveFormMode", out functionWrapperMapItem) == true)
            {
                tFT_FT4222_GPIO_SetWaveFormMode del_FT4222_GPIO_SetWaveFormMode = functionWrapperMapItem.GetFunctionDelegate<tFT_FT4222_GPIO_SetWaveFormMode>();
                if (ftHandle != IntPtr.Zero)
                {
                    ftStatus = del_FT4222_GPIO_SetWaveFormMode(ftHandle, enable);
                }
            }
            return (ftStatus);
        }
        #endregion
    }
}
