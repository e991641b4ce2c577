using FTD2XX_NET;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PRISAVEX
{
    public partial class GARTABEX : FTD2XX_NET.FTDI, IFT4222, IFT4222_SPI, IFT4222_I2C, IFT4222_GPIO
    {
        /// <summary>
        /// These values go straight to the native clock calls, so their numbers must match the
        /// library's. The order is 60, 24, 48, 80, not ascending, so do not sort them.
        /// </summary>
        public enum FT4222_ClockRate
        {
            SYS_CLK_60 = 0,
            SYS_CLK_24,
            SYS_CLK_48,
            SYS_CLK_80,
        }

        public enum SPI_DrivingStrength
        {
            DS_4MA = 0,
            DS_8MA,
            DS_12MA,
            DS_16MA,
        }

        /// <summary>
        /// Each value equals the number of data lines, so the numbering is 0, 1, 2, 4 with no 3.
        /// </summary>
        public enum FT4222_SPIMode
        {
            //!< No transmission.
            SPI_IO_NONE = 0,
            //!< 1-bit data.
            SPI_IO_SINGLE = 1,
            //!< 2-bit data.
            SPI_IO_DUAL = 2,
            //!< 4-bit data.
            SPI_IO_QUAD = 4
        }

        /// <summary>
        /// The rates in these comments are for the 60 MHz system clock. The divisor applies to
        /// whichever FT4222_ClockRate is set, e.g. 80 / 8 = 10 MHz with SYS_CLK_80.
        /// </summary>
        public enum FT4222_SPIClock
        {
            //!< No clock.
            CLK_NONE = 0,
            //!< 60 / 2 = 30 MHz
            CLK_DIV_2 = 1,
            //!< 60 / 4 = 15 MHz.
            CLK_DIV_4 = 2,
            //!< 60 / 8 = 7.5 MHz.
            CLK_DIV_8 = 3,
            //!< 60 / 16 = 3.75 MHz.
            CLK_DIV_16 = 4,
            //!< 60 / 32 = 1.875 MHz.
            CLK_DIV_32 = 5,
            //!< 60 / 64 = 937.5 KHz.
            CLK_DIV_64 = 6,
            //!< 60 / 128 = 468.75 KHz.
            CLK_DIV_128 = 7,
            //!< 60 / 256 = 234.375 KHz.
            CLK_DIV_256 = 8,
            //!< 60 / 512 = 117.1875 KHz.
            CLK_DIV_512 = 9
        }

        public enum FT4222_SPICPOL
        {
            //!< Clock idles at low and capture data on low to high transition.
            CLK_IDLE_LOW = 0,
            //!< Clock idles at high and captures data on high to low transition.
            CLK_IDLE_HIGH = 1
        }

        public enum FT4222_SPICPHA
        {
            //!< Data captured on leading edge of clock.
            CLK_LEADING = 0,
            //!< Data captured on trailing edge of clock.
            CLK_TRAILING = 1
        }

        /// <summary>
        /// The wrappers return native codes unchanged. They also produce FT4222_OTHER_ERROR
        /// themselves when an entry point or handle is missing, and FT4222_GetVersion produces
        /// FT4222_NOT_SUPPORTED on any exception.
        /// </summary>
        public enum FT4222_STATUS
        {
            //!< The function call was executed successfully.
            FT4222_OK = 0,
            //!< The handle is invalid.
            FT4222_INVALID_HANDLE,
            //!< The device cannot be found.
            FT4222_DEVICE_NOT_FOUND,
            //!< The Device has already been opened by another application.
            FT4222_DEVICE_NOT_OPENED,
            //!< An I/O error has occurred in the transmission at SPI/I2C.
            FT4222_IO_ERROR,
            //!< Failed to allocate the resources for operation.
            FT4222_INSUFFICIENT_RESOURCES,
            //!< A parameter that is to be configured is invalid.
            FT4222_INVALID_PARAMETER,
            //!< The baud rate for transmission is invalid.
            FT4222_INVALID_BAUD_RATE,
            //!< The device has not been opened for erasing the memory.
            FT4222_DEVICE_NOT_OPENED_FOR_ERASE,
            //!< The device has not been opened for writing the memory.
            FT4222_DEVICE_NOT_OPENED_FOR_WRITE,
            //!< Failed to write the device.
            FT4222_FAILED_TO_WRITE_DEVICE,
            //!< Failed to read the EEPROM.
            FT4222_EEPROM_READ_FAILED,
            //!< Failed to write the EEPROM.
            FT4222_EEPROM_WRITE_FAILED,
            //!< Failed to erase the EEPROM.
            FT4222_EEPROM_ERASE_FAILED,
            //!< The EEPROM is not present.
            FT4222_EEPROM_NOT_PRESENT,
            //!< The EEPROM is blank.
            FT4222_EEPROM_NOT_PROGRAMMED,
            //!< A pointer to the buffer is invalid.
            FT4222_INVALID_ARGS,
            //!< The function is not supported by this device.
            FT4222_NOT_SUPPORTED,
            //!< The other error.
            FT4222_OTHER_ERROR,
            //!< The device is not ready, need to wait FT_ListDevices returns correct number of connected devices.
            FT4222_DEVICE_LIST_NOT_READY,
            //!< The device is not supported.
            FT4222_DEVICE_NOT_SUPPORTED = 1000,
            //!< The clock was not supported.
            FT4222_CLK_NOT_SUPPORTED,
            //!< The vender command was not supported in that mode.
            FT4222_VENDER_CMD_NOT_SUPPORTED,
            //!< The interface is not SPI mode.
            FT4222_IS_NOT_SPI_MODE,
            //!< The interface is not I2C mode.
            FT4222_IS_NOT_I2C_MODE,
            /// <summary>
            /// Implicit numbering continues from the 1000 block, so this member is 1005. Inserting
            /// or removing a member above it moves every later value away from the native codes.
            /// </summary>
            FT4222_IS_NOT_SPI_SINGLE_MODE,
            FT4222_IS_NOT_SPI_MULTI_MODE,
            FT4222_WRONG_I2C_ADDR,
            FT4222_INVAILD_FUNCTION,
            FT4222_INVALID_POINTER,
            FT4222_EXCEEDED_MAX_TRANSFER_SIZE,
            //!< Problems occurred when reading the dirver buffer
            FT4222_FAILED_TO_READ_DEVICE,
            FT4222_I2C_NOT_SUPPORTED_IN_THIS_MODE,
            FT4222_GPIO_NOT_SUPPORTED_IN_THIS_MODE,
            FT4222_GPIO_EXCEEDED_MAX_PORTNUM,
            FT4222_GPIO_WRITE_NOT_SUPPORTED,
            FT4222_GPIO_PULLUP_INVALID_IN_INPUTMODE,
            FT4222_GPIO_PULLDOWN_INVALID_IN_INPUTMODE,
            FT4222_GPIO_OPENDRAIN_INVALID_IN_OUTPUTMODE,
            FT4222_INTERRUPT_NOT_SUPPORTED,
            FT4222_GPIO_INPUT_NOT_SUPPORTED,
            FT4222_EVENT_NOT_SUPPORTED,
            FT4222_FUN_NOT_SUPPORTED,
        }

        public enum SPI_SlaveProtocol
        {
            SPI_SLAVE_WITH_PROTOCOL,
            SPI_SLAVE_NO_PROTOCOL,
            SPI_SLAVE_NO_ACK,
        };

        [Flags]
        //There are masks (allow multiple flags)
        public enum I2C_Conditions : int
        {
            /// <summary>
            /// REPEATED_START (0x03) contains START's bit, and START_AND_STOP (0x06) equals START |
            /// STOP. Compare conditions for equality, because HasFlag(START) is also true for a
            /// repeated start.
            /// </summary>
            I2C_CONDITION_START = 0x02,
            I2C_CONDITION_REPEATED_START = 0x03,
            I2C_CONDITION_STOP = 0x04,
            I2C_CONDITION_START_AND_STOP = 0x06
        }


        public enum GPIO_Dir
        {
            GPIO_OUTPUT = 0,
            GPIO_INPUT
        }

        public enum GPIO_Port
        {
            // Output: Any mode        Input: Any mode  Suspend out
            GPIO_PORT0 = 0,
            // Output: Any mode        Input: Any mode  Suspend out            Interrupt()
            GPIO_PORT1,
            // Output: Any mode        Input: Any mode  DCNT        DREQ        WAKEUP()      CLKO(only for W_MODE 1/2)
            GPIO_PORT2,
            // Output: Any mode        Input: Any mode  IO[2]        IO[1]        IO[0]
            GPIO_PORT3
        }

        [Flags]
        public enum GPIO_Trigger
        {
            /// <summary>
            /// Triggers combine by OR, e.g. RISING | FALLING = 0x03. The wrappers pass the value
            /// through unchanged.
            /// </summary>
            GPIO_TRIGGER_RISING = 0x01,
            GPIO_TRIGGER_FALLING = 0x02,
            GPIO_TRIGGER_LEVEL_HIGH = 0x04,
            GPIO_TRIGGER_LEVEL_LOW = 0x08,
        }


        /// <summary>
        /// The field order and Pack = 4 give an 8-byte layout that the native call fills by
        /// reference. Keep both fields UInt32 and in this order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct FT4222_Version
        {
            public UInt32 chipVersion;
            public UInt32 dllVersion;
        }

        /// <summary>
        /// Pairs an export name with its address in the loaded library. Each GetFunctionDelegate
        /// call builds a new delegate over that address, and the address is only valid while the
        /// library stays loaded.
        /// </summary>
        public class FunctionWrapperMapItem
        {
            protected IntPtr UnManagedFunction = IntPtr.Zero;
            protected string functionName = "";

            public FunctionWrapperMapItem(string functionName, IntPtr functionPointer)
            {
                this.functionName = functionName;
                this.UnManagedFunction = functionPointer;
            }

            /// <summary>
            /// GetDelegateForFunctionPointer throws ArgumentException unless T is a non-generic
            /// delegate type, and the exception reaches the caller as it is.
            /// </summary>
            public T GetFunctionDelegate<T>()
            {
                return (T)(object)Marshal.GetDelegateForFunctionPointer(UnManagedFunction, typeof(T));
            }
        }

        //Fields
        protected Dictionary<string, FunctionWrapperMapItem> m_FunctionWrapperMap = null;

        //Methods 
        /// <summary>
        /// Looks up the named function in the loaded library and adds it to the map.
        /// </summary>
        /// <param name="functionName">Name of the exported function.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected virtual bool InitializeAndAddToFunctionWrapperMap(string functionName, ref Dictionary<string, FunctionWrapperMapItem> map)
        {
            // Returns false without touching the map for a null or empty name, a null map, no
            // loaded library, or an export the library lacks. A missing entry point therefore
            // simply leaves no key.
            if (functionName == null) { return (false); }
            if (functionName == "") { return (false); }
            if (map == null) { return (false); }
            if (hLibFT4222DLL == IntPtr.Zero) { return (false); }
            IntPtr pFunction = GetProcAddress(hLibFT4222DLL, functionName);
            if (pFunction == IntPtr.Zero) { return (false); }
            // A name already present has its address replaced, so a repeated lookup keeps the
            // newest pointer instead of throwing as Dictionary.Add would.
            if (map.ContainsKey(functionName) == true)
            {
                map[functionName] = new FunctionWrapperMapItem(functionName, pFunction);
            }
            else
            {
                map.Add(functionName, new FunctionWrapperMapItem(functionName, pFunction));
            }
            // This is true whenever an entry was stored above. The map is never reassigned through
            // the ref parameter.
            return (map.ContainsKey(functionName));
        }
    }
}
