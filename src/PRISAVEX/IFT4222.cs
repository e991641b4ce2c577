/*
 * Defines the calls a managed wrapper of the FT4222 library offers, as four interfaces that differ
 * only in which feature groups they carry. IFT4222 holds every group: ten general chip calls, SPI
 * master, SPI slave and shared SPI calls, I2C master and slave, and GPIO. IFT4222_GPIO,
 * IFT4222_SPI and IFT4222_I2C each repeat the same ten general calls plus the calls of one
 * interface type only, with signatures identical to those in IFT4222. Every call returns
 * FT4222_STATUS and passes results back through ref parameters; the status, enum and struct types
 * come from GARTABEX through the using static directive.
 */
using System;
using static PRISAVEX.GARTABEX;

namespace PRISAVEX
{
    /// <summary>
    /// No inheritance links IFT4222 with the three narrower interfaces, so a class implementing it
    /// cannot be used as IFT4222_SPI, IFT4222_I2C or IFT4222_GPIO unless it lists those too.
    /// Because the signatures match, one set of methods then satisfies all of them.
    /// </summary>
    public interface IFT4222
    {
        /// <summary>
        /// In LibFT4222 this releases what an Init call set up, so another Init is needed before
        /// bus or GPIO calls work again.
        /// </summary>
        FT4222_STATUS FT4222_UnInitialize();
        FT4222_STATUS FT4222_SetClock(FT4222_ClockRate clk);
        FT4222_STATUS FT4222_GetClock(ref FT4222_ClockRate clk);
        FT4222_STATUS FT4222_SetWakeUpInterrupt(bool enable);
        FT4222_STATUS FT4222_SetInterruptTrigger(GPIO_Trigger trigger);
        FT4222_STATUS FT4222_SetSuspendOut(bool enable);
        /// <summary>
        /// The reported size limits how many bytes one transfer may carry. It is a UInt16, like the
        /// bufferSize and sizeTransferred parameters below, so no single call moves more than 65535
        /// bytes.
        /// </summary>
        FT4222_STATUS FT4222_GetMaxTransferSize(ref UInt16 maxSize);
        FT4222_STATUS FT4222_SetEventNotification(uint mask, IntPtr param);
        FT4222_STATUS FT4222_GetVersion(ref FT4222_Version version);
        FT4222_STATUS FT4222_ChipReset();

        /// <summary>
        /// ssoMap is a bit mask of the slave-select outputs to use, one bit per output. The SPI
        /// master calls below depend on this Init having succeeded first.
        /// </summary>
        FT4222_STATUS FT4222_SPIMaster_Init(FT4222_SPIMode ioTransmissionLines, FT4222_SPIClock clockDevider, FT4222_SPICPOL clockPolarity, FT4222_SPICPHA clockPhase, byte ssoMap);
        FT4222_STATUS FT4222_SPIMaster_SetLines(FT4222_SPIMode spiMode);
        /// <summary>
        /// bufferToRead is passed by ref, so an implementation may hand back a different array;
        /// read from the variable after the call, and use sizeOfRead to know how many bytes are
        /// valid. isEndTransaction true releases slave select after this transfer, while false
        /// keeps it asserted so the next call continues the same transaction.
        /// </summary>
        FT4222_STATUS FT4222_SPIMaster_SingleRead(ref byte[] bufferToRead, UInt16 bufferSize, ref UInt16 sizeOfRead, bool isEndTransaction);
        FT4222_STATUS FT4222_SPIMaster_SingleWrite(byte[] bufferToWrite, ref UInt16 sizeTransferred, bool isEndTransaction);
        /// <summary>
        /// Full duplex: one byte is read for each byte written, so bufferToRead needs at least as
        /// many bytes as bufferToWrite. sizeTransferred gives the number of bytes exchanged.
        /// </summary>
        FT4222_STATUS FT4222_SPIMaster_SingleReadWrite(ref byte[] bufferToRead, byte[] bufferToWrite, ref UInt16 sizeTransferred, bool isEndTransaction);
        /// <summary>
        /// singleWriteBytes is a byte, so at most 255 bytes go out on a single line before
        /// multiWriteBytes are written and multiReadBytes read over the multi-line mode. sizeOfRead
        /// is a UInt32 and returns the count read.
        /// </summary>
        FT4222_STATUS FT4222_SPIMaster_MultiReadWrite(ref byte[] readBuffer, ref byte[] writeBuffer, byte singleWriteBytes, UInt16 multiWriteBytes, UInt16 multiReadBytes, ref UInt32 sizeOfRead);

        FT4222_STATUS FT4222_SPISlave_Init();
        FT4222_STATUS FT4222_SPISlave_InitEx(SPI_SlaveProtocol protocolOpt);
        FT4222_STATUS FT4222_SPISlave_SetMode(FT4222_SPICPOL clockPolarity, FT4222_SPICPHA clockPhase);
        /// <summary>
        /// Gives the number of received bytes waiting, which is the value to pass as bufferSize to
        /// FT4222_SPISlave_Read.
        /// </summary>
        FT4222_STATUS FT4222_SPISlave_GetRxStatus(ref UInt16 pRxSize);
        FT4222_STATUS FT4222_SPISlave_Read(ref byte[] bufferToRead, UInt16 bufferSize, ref UInt16 sizeOfRead);
        FT4222_STATUS FT4222_SPISlave_Write(byte[] bufferToWrite, ref UInt16 sizeTransferred);
        FT4222_STATUS FT4222_SPISlave_RxQuickResponse(bool enable);

        FT4222_STATUS FT4222_SPI_Reset();
        FT4222_STATUS FT4222_SPI_ResetTransaction(byte spiIdx);
        FT4222_STATUS FT4222_SPI_SetDrivingStrength(SPI_DrivingStrength clkStrength, SPI_DrivingStrength ioStrength, SPI_DrivingStrength ssoStregth);

        /// <summary>
        /// kbps is the bus speed in kilobits per second, for example 100 for standard mode or 400
        /// for fast mode.
        /// </summary>
        FT4222_STATUS FT4222_I2CMaster_Init(UInt32 kbps);
        FT4222_STATUS FT4222_I2CMaster_Read(UInt16 deviceAddress, ref byte[] bufferToRead, UInt16 bufferSize, ref UInt16 sizeTransferred);
        FT4222_STATUS FT4222_I2CMaster_Write(UInt16 deviceAddress, byte[] bufferToWrite, ref UInt16 sizeTransferred);
        /// <summary>
        /// The Ex forms add conditionFlag, which chooses which of start, repeated start and stop
        /// are placed around the data. For example, a write without stop followed by a read with
        /// repeated start forms a register read.
        /// </summary>
        FT4222_STATUS FT4222_I2CMaster_ReadEx(UInt16 deviceAddress, I2C_Conditions conditionFlag, ref byte[] bufferToRead, UInt16 bufferSize, ref UInt16 sizeTransferred);
        FT4222_STATUS FT4222_I2CMaster_WriteEx(UInt16 deviceAddress, I2C_Conditions conditionFlag, byte[] bufferToWrite, ref UInt16 sizeTransferred);
        FT4222_STATUS FT4222_I2CMaster_Reset();
        /// <summary>
        /// controllerStatus comes back as a raw byte of status bits, and the caller decodes it.
        /// </summary>
        FT4222_STATUS FT4222_I2CMaster_GetStatus(ref byte controllerStatus);

        FT4222_STATUS FT4222_I2CSlave_Init();
        FT4222_STATUS FT4222_I2CSlave_Reset();
        FT4222_STATUS FT4222_I2CSlave_GetAddress(ref byte addr);
        FT4222_STATUS FT4222_I2CSlave_SetAddress(byte addr);
        /// <summary>
        /// Gives the byte count waiting in the slave receive buffer, the size to request from
        /// FT4222_I2CSlave_Read.
        /// </summary>
        FT4222_STATUS FT4222_I2CSlave_GetRxStatus(ref UInt16 pRxSize);
        FT4222_STATUS FT4222_I2CSlave_Read(ref byte[] bufferToRead, UInt16 bufferSize, ref UInt16 sizeTransferred);
        FT4222_STATUS FT4222_I2CSlave_Write(byte[] bufferToWrite, ref UInt16 sizeTransferred);
        FT4222_STATUS FT4222_I2CSlave_SetClockStretch(bool enable);
        FT4222_STATUS FT4222_I2CSlave_SetRespWord(byte responseWord);

        /// <summary>
        /// gpioDirections holds one direction per GPIO port, in port order; LibFT4222 expects one
        /// entry for each of the chip's four ports.
        /// </summary>
        FT4222_STATUS FT4222_GPIO_Init(GPIO_Dir[] gpioDirections);
        FT4222_STATUS FT4222_GPIO_Read(GPIO_Port portNum, ref bool readValue);
        FT4222_STATUS FT4222_GPIO_Write(GPIO_Port portNum, bool writeValue);
        FT4222_STATUS FT4222_GPIO_SetInputTrigger(GPIO_Port portNum, GPIO_Trigger trigger);
        /// <summary>
        /// countOfStoredEvents is the number of trigger events queued for the port, a fitting size
        /// for arrayOfTriggerEvents before FT4222_GPIO_ReadTriggerQueue is called.
        /// </summary>
        FT4222_STATUS FT4222_GPIO_GetTriggerEventsCount(GPIO_Port portNum, ref int countOfStoredEvents);
        /// <summary>
        /// arrayOfTriggerEvents is passed by ref, so after the call the caller's variable may point
        /// to a different array from the one it passed.
        /// </summary>
        FT4222_STATUS FT4222_GPIO_ReadTriggerQueue(GPIO_Port portNum, ref GPIO_Trigger[] arrayOfTriggerEvents);
        FT4222_STATUS FT4222_GPIO_SetWaveFormMode(bool enable);
    }

    /// <summary>
    /// Code typed against this interface can reach only the general chip calls and GPIO.
    /// </summary>
    public interface IFT4222_GPIO
    {
        FT4222_STATUS FT4222_UnInitialize();
        FT4222_STATUS FT4222_SetClock(FT4222_ClockRate clk);
        FT4222_STATUS FT4222_GetClock(ref FT4222_ClockRate clk);
        FT4222_STATUS FT4222_SetWakeUpInterrupt(bool enable);
        FT4222_STATUS FT4222_SetInterruptTrigger(GPIO_Trigger trigger);
        FT4222_STATUS FT4222_SetSuspendOut(bool enable);
        FT4222_STATUS FT4222_GetMaxTransferSize(ref UInt16 maxSize);
        FT4222_STATUS FT4222_SetEventNotification(uint mask, IntPtr param);
        FT4222_STATUS FT4222_GetVersion(ref FT4222_Version version);
        FT4222_STATUS FT4222_ChipReset();

        FT4222_STATUS FT4222_GPIO_Init(GPIO_Dir[] gpioDirections);
        FT4222_STATUS FT4222_GPIO_Read(GPIO_Port portNum, ref bool readValue);
        FT4222_STATUS FT4222_GPIO_Write(GPIO_Port portNum, bool writeValue);
        FT4222_STATUS FT4222_GPIO_SetInputTrigger(GPIO_Port portNum, GPIO_Trigger trigger);
        FT4222_STATUS FT4222_GPIO_GetTriggerEventsCount(GPIO_Port portNum, ref int countOfStoredEvents);
        FT4222_STATUS FT4222_GPIO_ReadTriggerQueue(GPIO_Port portNum, ref GPIO_Trigger[] arrayOfTriggerEvents);
        FT4222_STATUS FT4222_GPIO_SetWaveFormMode(bool enable);
    }

    /// <summary>
    /// Same general calls as IFT4222 plus all SPI master, slave and shared SPI calls, with no I2C
    /// or GPIO calls.
    /// </summary>
    public interface IFT4222_SPI
    {
        FT4222_STATUS FT4222_UnInitialize();
        FT4222_STATUS FT4222_SetClock(FT4222_ClockRate clk);
        FT4222_STATUS FT4222_GetClock(ref FT4222_ClockRate clk);
        FT4222_STATUS FT4222_SetWakeUpInterrupt(bool enable);
        FT4222_STATUS FT4222_SetInterruptTrigger(GPIO_Trigger trigger);
        FT4222_STATUS FT4222_SetSuspendOut(bool enable);
        FT4222_STATUS FT4222_GetMaxTransferSize(ref UInt16 maxSize);
        FT4222_STATUS FT4222_SetEventNotification(uint mask, IntPtr param);
        FT4222_STATUS FT4222_GetVersion(ref FT4222_Version version);
        FT4222_STATUS FT4222_ChipReset();

        FT4222_STATUS FT4222_SPIMaster_Init(FT4222_SPIMode ioTransmissionLines, FT4222_SPIClock clockDevider, FT4222_SPICPOL clockPolarity, FT4222_SPICPHA clockPhase, byte ssoMap);
        FT4222_STATUS FT4222_SPIMaster_SetLines(FT4222_SPIMode spiMode);
        FT4222_STATUS FT4222_SPIMaster_SingleRead(ref byte[] bufferToRead, UInt16 bufferSize, ref UInt16 sizeOfRead, bool isEndTransaction);
        FT4222_STATUS FT4222_SPIMaster_SingleWrite(byte[] bufferToWrite, ref UInt16 sizeTransferred, bool isEndTransaction);
        FT4222_STATUS FT4222_SPIMaster_SingleReadWrite(ref byte[] bufferToRead, byte[] bufferToWrite, ref UInt16 sizeTransferred, bool isEndTransaction);
        FT4222_STATUS FT4222_SPIMaster_MultiReadWrite(ref byte[] readBuffer, ref byte[] writeBuffer, byte singleWriteBytes, UInt16 multiWriteBytes, UInt16 multiReadBytes, ref UInt32 sizeOfRead);

        FT4222_STATUS FT4222_SPISlave_Init();
        FT4222_STATUS FT4222_SPISlave_InitEx(SPI_SlaveProtocol protocolOpt);
        FT4222_STATUS FT4222_SPISlave_SetMode(FT4222_SPICPOL clockPolarity, FT4222_SPICPHA clockPhase);
        FT4222_STATUS FT4222_SPISlave_GetRxStatus(ref UInt16 pRxSize);
        FT4222_STATUS FT4222_SPISlave_Read(ref byte[] bufferToRead, UInt16 bufferSize, ref UInt16 sizeOfRead);
        FT4222_STATUS FT4222_SPISlave_Write(byte[] bufferToWrite, ref UInt16 sizeTransferred);
        FT4222_STATUS FT4222_SPISlave_RxQuickResponse(bool enable);

        FT4222_STATUS FT4222_SPI_Reset();
        FT4222_STATUS FT4222_SPI_ResetTransaction(byte spiIdx);
        FT4222_STATUS FT4222_SPI_SetDrivingStrength(SPI_DrivingStrength clkStrength, SPI_DrivingStrength ioStrength, SPI_DrivingStrength ssoStregth);
    }

    /// <summary>
    /// Same general calls plus I2C master and slave, with no SPI or GPIO calls.
    /// </summary>
    public interface IFT4222_I2C
    {
        FT4222_STATUS FT4222_UnInitialize();
        FT4222_STATUS FT4222_SetClock(FT4222_ClockRate clk);
        FT4222_STATUS FT4222_GetClock(ref FT4222_ClockRate clk);
        FT4222_STATUS FT4222_SetWakeUpInterrupt(bool enable);
        FT4222_STATUS FT4222_SetInterruptTrigger(GPIO_Trigger trigger);
        FT4222_STATUS FT4222_SetSuspendOut(bool enable);
        FT4222_STATUS FT4222_GetMaxTransferSize(ref UInt16 maxSize);
        FT4222_STATUS FT4222_SetEventNotification(uint mask, IntPtr param);
        FT4222_STATUS FT4222_GetVersion(ref FT4222_Version version);
        FT4222_STATUS FT4222_ChipReset();

        FT4222_STATUS FT4222_I2CMaster_Init(UInt32 kbps);
        FT4222_STATUS FT4222_I2CMaster_Read(UInt16 deviceAddress, ref byte[] bufferToRead, UInt16 bufferSize, ref UInt16 sizeTransferred);
        FT4222_STATUS FT4222_I2CMaster_Write(UInt16 deviceAddress, byte[] bufferToWrite, ref UInt16 sizeTransferred);
        FT4222_STATUS FT4222_I2CMaster_ReadEx(UInt16 deviceAddress, I2C_Conditions conditionFlag, ref byte[] bufferToRead, UInt16 bufferSize, ref UInt16 sizeTransferred);
        FT4222_STATUS FT4222_I2CMaster_WriteEx(UInt16 deviceAddress, I2C_Conditions conditionFlag, byte[] bufferToWrite, ref UInt16 sizeTransferred);
        FT4222_STATUS FT4222_I2CMaster_Reset();
        FT4222_STATUS FT4222_I2CMaster_GetStatus(ref byte controllerStatus);

        FT4222_STATUS FT4222_I2CSlave_Init();
        FT4222_STATUS FT4222_I2CSlave_Reset();
        FT4222_STATUS FT4222_I2CSlave_GetAddress(ref byte addr);
        FT4222_STATUS FT4222_I2CSlave_SetAddress(byte addr);
        FT4222_STATUS FT4222_I2CSlave_GetRxStatus(ref UInt16 pRxSize);
        FT4222_STATUS FT4222_I2CSlave_Read(ref byte[] bufferToRead, UInt16 bufferSize, ref UInt16 sizeTransferred);
        FT4222_STATUS FT4222_I2CSlave_Write(byte[] bufferToWrite, ref UInt16 sizeTransferred);
        FT4222_STATUS FT4222_I2CSlave_SetClockStretch(bool enable);
        FT4222_STATUS FT4222_I2CSlave_SetRespWord(byte responseWord);
    }
}
