/*
 * Tests chip-wide settings and the SPI master and slave calls on a device that OpenDevice opens
 * before each test and closes after it, since xUnit builds a new instance for every test. Each
 * test first puts the chip in a mode through InitSpiMaster or an init call. It then checks the
 * returned status and the bytes or counts that come back. Together the tests pin down the queue
 * rules: written bytes wait until a read ends the transaction, a reset empties them, and 512 bytes
 * is the largest single transfer.
 */
using System;
using Xunit;
using static PRISAVEX.GARTABEX;
using static PRISAVEX.GARTABEX.FT4222_STATUS;

namespace PRISAVEX.Tests
{
    public class ChipAndSpiTests : OpenDevice
    {
        /// <summary>
        /// Puts the chip in SPI master mode with the given line mode and a fixed clock divider,
        /// polarity, phase and last argument, and fails the test unless FT4222_OK comes back.
        /// </summary>
        private void InitSpiMaster(FT4222_SPIMode lines)
        {
            Assert.Equal(FT4222_OK, chip.FT4222_SPIMaster_Init(lines, FT4222_SPIClock.CLK_DIV_16, FT4222_SPICPOL.CLK_IDLE_LOW, FT4222_SPICPHA.CLK_LEADING, 0x01));
        }

        [Fact]
        public void ChipSettingsAreKeptUntilReset()
        {
            // Starts at SYS_CLK_60, so the first check can pass only if GetClock wrote SYS_CLK_80
            // into it.
            FT4222_ClockRate clock = FT4222_ClockRate.SYS_CLK_60;
            Assert.Equal(FT4222_OK, chip.FT4222_SetClock(FT4222_ClockRate.SYS_CLK_80));
            Assert.Equal(FT4222_OK, chip.FT4222_GetClock(ref clock));
            Assert.Equal(FT4222_ClockRate.SYS_CLK_80, clock);

            // These setters are checked only for FT4222_OK; none of their settings is read back.
            Assert.Equal(FT4222_OK, chip.FT4222_SetWakeUpInterrupt(true));
            Assert.Equal(FT4222_OK, chip.FT4222_SetInterruptTrigger(GPIO_Trigger.GPIO_TRIGGER_RISING));
            Assert.Equal(FT4222_OK, chip.FT4222_SetSuspendOut(false));
            Assert.Equal(FT4222_OK, chip.FT4222_SetEventNotification(0x01, IntPtr.Zero));
            UInt16 maxSize = 0;
            Assert.Equal(FT4222_OK, chip.FT4222_GetMaxTransferSize(ref maxSize));
            // This 512 is the limit that SpiMasterRejectsWhatItCannotSend crosses with a 513-byte
            // write.
            Assert.Equal(512, maxSize);

            // clock still holds SYS_CLK_80 here, so reading SYS_CLK_60 afterwards shows the reset
            // undid the earlier setting.
            Assert.Equal(FT4222_OK, chip.FT4222_ChipReset());
            Assert.Equal(FT4222_OK, chip.FT4222_GetClock(ref clock));
            Assert.Equal(FT4222_ClockRate.SYS_CLK_60, clock);

            InitSpiMaster(FT4222_SPIMode.SPI_IO_SINGLE);
            // UnInitialize leaves SPI mode, so SetLines is then refused with
            // FT4222_IS_NOT_SPI_MODE.
            Assert.Equal(FT4222_OK, chip.FT4222_UnInitialize());
            Assert.Equal(FT4222_IS_NOT_SPI_MODE, chip.FT4222_SPIMaster_SetLines(FT4222_SPIMode.SPI_IO_SINGLE));
        }

        [Fact]
        public void GetVersionFillsBothNumbers()
        {
            // Both fields start at zero, so nonzero values show that the call filled them.
            FT4222_Version version = new FT4222_Version();
            Assert.Equal(FT4222_OK, chip.FT4222_GetVersion(ref version));
            Assert.NotEqual(0u, version.chipVersion);
            Assert.NotEqual(0u, version.dllVersion);
        }

        [Fact]
        public void SpiMasterReadsBackWhatItWrote()
        {
            InitSpiMaster(FT4222_SPIMode.SPI_IO_SINGLE);
            UInt16 size = 0;
            byte[] read = null;
            // The last argument false leaves the transaction open, so the three bytes stay queued
            // for the reads below.
            Assert.Equal(FT4222_OK, chip.FT4222_SPIMaster_SingleWrite(new byte[] { 1, 2, 3 }, ref size, false));
            Assert.Equal(3, size);
            // read is null going in, and the call supplies an array of the two requested bytes,
            // here 1 and 2.
            Assert.Equal(FT4222_OK, chip.FT4222_SPIMaster_SingleRead(ref read, 2, ref size, true));
            Assert.Equal(new byte[] { 1, 2 }, read);
            // The end of the transaction dropped the third byte.
            Assert.Equal(FT4222_OK, chip.FT4222_SPIMaster_SingleRead(ref read, 1, ref size, true));
            Assert.Equal(new byte[] { 0 }, read);

            // SingleReadWrite is given a caller-allocated three-byte buffer, and each written byte
            // comes back in the same position.
            read = new byte[3];
            Assert.Equal(FT4222_OK, chip.FT4222_SPIMaster_SingleReadWrite(ref read, new byte[] { 4, 5, 6 }, ref size, true));
            Assert.Equal(new byte[] { 4, 5, 6 }, read);
            Assert.Equal(3, size);
        }

        [Fact]
        public void SpiMasterRejectsWhatItCannotSend()
        {
            InitSpiMaster(FT4222_SPIMode.SPI_IO_SINGLE);
            byte[] read = new byte[1];
            // size starts at 9 so that the check below shows the refused call resets it to 0.
            UInt16 size = 9;
            Assert.Equal(FT4222_INVALID_ARGS, chip.FT4222_SPIMaster_SingleReadWrite(ref read, new byte[0], ref size, true));
            Assert.Equal(0, size);
            // 513 bytes is one more than the 512 that GetMaxTransferSize reports.
            Assert.Equal(FT4222_EXCEEDED_MAX_TRANSFER_SIZE, chip.FT4222_SPIMaster_SingleWrite(new byte[513], ref size, true));
        }

        [Fact]
        public void SpiMasterInQuadModeReadsBackTheMultiWrite()
        {
            InitSpiMaster(FT4222_SPIMode.SPI_IO_SINGLE);
            // SetLines is refused outside SPI mode, as ChipSettingsAreKeptUntilReset shows, hence
            // the single-line init first.
            Assert.Equal(FT4222_OK, chip.FT4222_SPIMaster_SetLines(FT4222_SPIMode.SPI_IO_QUAD));
            byte[] read = null;
            byte[] write = { 0x9F, 1, 2, 3 };
            UInt32 sizeOfRead = 0;
            // The counts 1 and 3 add up to the four bytes of write, and 4 is the read length; all
            // four bytes come back in order.
            Assert.Equal(FT4222_OK, chip.FT4222_SPIMaster_MultiReadWrite(ref read, ref write, 1, 3, 4, ref sizeOfRead));
            Assert.Equal(write, read);
            Assert.Equal(4u, sizeOfRead);

            UInt16 size = 0;
            // Once the lines are set to quad, the single-line write is refused.
            Assert.Equal(FT4222_IS_NOT_SPI_SINGLE_MODE, chip.FT4222_SPIMaster_SingleWrite(write, ref size, true));
        }

        [Fact]
        public void SpiSlaveReadsWhatComesBack()
        {
            // Both slave init calls run, InitEx first, and each must return FT4222_OK.
            Assert.Equal(FT4222_OK, chip.FT4222_SPISlave_InitEx(SPI_SlaveProtocol.SPI_SLAVE_NO_PROTOCOL));
            Assert.Equal(FT4222_OK, chip.FT4222_SPISlave_Init());
            Assert.Equal(FT4222_OK, chip.FT4222_SPISlave_SetMode(FT4222_SPICPOL.CLK_IDLE_HIGH, FT4222_SPICPHA.CLK_TRAILING));
            Assert.Equal(FT4222_OK, chip.FT4222_SPISlave_RxQuickResponse(true));

            UInt16 size = 0;
            Assert.Equal(FT4222_OK, chip.FT4222_SPISlave_Write(new byte[] { 7, 8, 9 }, ref size));
            Assert.Equal(3, size);
            UInt16 waiting = 0;
            Assert.Equal(FT4222_OK, chip.FT4222_SPISlave_GetRxStatus(ref waiting));
            // GetRxStatus reports the three bytes written above as waiting.
            Assert.Equal(3, waiting);
            byte[] read = new byte[8];
            // Asking for 8 bytes with only 3 waiting gives size 3. Only the first three entries of
            // read are compared; the other five are not checked.
            Assert.Equal(FT4222_OK, chip.FT4222_SPISlave_Read(ref read, 8, ref size));
            Assert.Equal(3, size);
            Assert.Equal(new byte[] { 7, 8, 9 }, read[..3]);
        }

        [Fact]
        public void SpiResetEmptiesWhatWaits()
        {
            InitSpiMaster(FT4222_SPIMode.SPI_IO_SINGLE);
            UInt16 size = 0;
            byte[] read = null;
            Assert.Equal(FT4222_OK, chip.FT4222_SPIMaster_SingleWrite(new byte[] { 1, 2 }, ref size, false));
            // The reset discards the two bytes still queued in the open transaction, so the read
            // gets zeros.
            Assert.Equal(FT4222_OK, chip.FT4222_SPI_Reset());
            Assert.Equal(FT4222_OK, chip.FT4222_SPIMaster_SingleRead(ref read, 2, ref size, true));
            Assert.Equal(new byte[] { 0, 0 }, read);

            Assert.Equal(FT4222_OK, chip.FT4222_SPI_ResetTransaction(0));
            // Index 0 is accepted and 4 is refused; the values in between are not tried.
            Assert.Equal(FT4222_INVALID_PARAMETER, chip.FT4222_SPI_ResetTransaction(4));
            Assert.Equal(FT4222_OK, chip.FT4222_SPI_SetDrivingStrength(SPI_DrivingStrength.DS_4MA, SPI_DrivingStrength.DS_8MA, SPI_DrivingStrength.DS_16MA));
        }
    }
}
