/*
 * Tests the I2C master, I2C slave and GPIO calls on a device that OpenDevice opens for each test.
 * Each test sets a mode with an init call, writes, then reads back through the same device and
 * compares bytes, statuses and counts. The I2C master tests also show that the bus stays busy
 * between a START-only write and a STOP. The GPIO tests show port 1 following the level of port 0
 * and queuing each edge.
 */
using System;
using Xunit;
using static PRISAVEX.GARTABEX;
using static PRISAVEX.GARTABEX.FT4222_STATUS;

namespace PRISAVEX.Tests
{
    public class I2cAndGpioTests : OpenDevice
    {
        /// <summary>
        /// The status bytes that I2CMaster_GetStatus is expected to report when the bus is free and
        /// while a transfer is held open.
        /// </summary>
        private const byte Idle = 0x20, BusBusy = 0x40;

        [Fact]
        public void I2cMasterReadsBackWhatItWroteToAnAddress()
        {
            UInt16 size = 0;
            byte[] read = null;
            // Before I2CMaster_Init the chip is not in I2C mode, so the read is refused.
            Assert.Equal(FT4222_IS_NOT_I2C_MODE, chip.FT4222_I2CMaster_Read(0x50, ref read, 2, ref size));
            Assert.Equal(FT4222_OK, chip.FT4222_I2CMaster_Init(400));
            Assert.Equal(FT4222_OK, chip.FT4222_I2CMaster_Write(0x50, new byte[] { 0xA1, 0xB2 }, ref size));
            Assert.Equal(2, size);
            // The same two bytes written to address 0x50 come back from it.
            Assert.Equal(FT4222_OK, chip.FT4222_I2CMaster_Read(0x50, ref read, 2, ref size));
            Assert.Equal(new byte[] { 0xA1, 0xB2 }, read);
            // 0x80 is refused with FT4222_WRONG_I2C_ADDR, while 0x50 above was accepted.
            Assert.Equal(FT4222_WRONG_I2C_ADDR, chip.FT4222_I2CMaster_Write(0x80, new byte[] { 1 }, ref size));
        }

        [Fact]
        public void I2cMasterHoldsTheBusUntilStopOrReset()
        {
            Assert.Equal(FT4222_OK, chip.FT4222_I2CMaster_Init(100));
            UInt16 size = 0;
            byte status = 0;
            byte[] read = null;
            // A START with no STOP leaves the bus held, which GetStatus reports as BusBusy.
            Assert.Equal(FT4222_OK, chip.FT4222_I2CMaster_WriteEx(0x21, I2C_Conditions.I2C_CONDITION_START, new byte[] { 0x10 }, ref size));
            Assert.Equal(FT4222_OK, chip.FT4222_I2CMaster_GetStatus(ref status));
            Assert.Equal(BusBusy, status);
            // The STOP read returns the byte written to this address and frees the bus.
            Assert.Equal(FT4222_OK, chip.FT4222_I2CMaster_ReadEx(0x21, I2C_Conditions.I2C_CONDITION_STOP, ref read, 1, ref size));
            Assert.Equal(new byte[] { 0x10 }, read);
            Assert.Equal(FT4222_OK, chip.FT4222_I2CMaster_GetStatus(ref status));
            Assert.Equal(Idle, status);

            // A REPEATED_START write holds the bus again, and here I2CMaster_Reset, not a STOP,
            // brings the status back to Idle.
            Assert.Equal(FT4222_OK, chip.FT4222_I2CMaster_WriteEx(0x21, I2C_Conditions.I2C_CONDITION_REPEATED_START, new byte[] { 0x11 }, ref size));
            Assert.Equal(FT4222_OK, chip.FT4222_I2CMaster_Reset());
            Assert.Equal(FT4222_OK, chip.FT4222_I2CMaster_GetStatus(ref status));
            Assert.Equal(Idle, status);
        }

        [Fact]
        public void I2cSlaveReadsWhatComesBack()
        {
            Assert.Equal(FT4222_OK, chip.FT4222_I2CSlave_Init());
            byte address = 0;
            // The address set here is read back unchanged.
            Assert.Equal(FT4222_OK, chip.FT4222_I2CSlave_SetAddress(0x3C));
            Assert.Equal(FT4222_OK, chip.FT4222_I2CSlave_GetAddress(ref address));
            Assert.Equal(0x3C, address);
            Assert.Equal(FT4222_OK, chip.FT4222_I2CSlave_SetClockStretch(true));
            Assert.Equal(FT4222_OK, chip.FT4222_I2CSlave_SetRespWord(0xFF));

            UInt16 size = 0;
            Assert.Equal(FT4222_OK, chip.FT4222_I2CSlave_Write(new byte[] { 5, 6 }, ref size));
            // size is reused: after holding the write count, it receives the number of bytes
            // waiting, which is 2.
            Assert.Equal(FT4222_OK, chip.FT4222_I2CSlave_GetRxStatus(ref size));
            Assert.Equal(2, size);
            byte[] read = null;
            // read is null going in and comes back holding the two bytes written.
            Assert.Equal(FT4222_OK, chip.FT4222_I2CSlave_Read(ref read, 2, ref size));
            Assert.Equal(new byte[] { 5, 6 }, read);
            Assert.Equal(FT4222_OK, chip.FT4222_I2CSlave_Reset());
        }

        [Fact]
        public void GpioInputSeesItsPartnerAndQueuesTriggers()
        {
            GPIO_Dir[] directions = { GPIO_Dir.GPIO_OUTPUT, GPIO_Dir.GPIO_INPUT, GPIO_Dir.GPIO_INPUT, GPIO_Dir.GPIO_INPUT };
            // Port 0 drives and ports 1 to 3 read.
            Assert.Equal(FT4222_OK, chip.FT4222_GPIO_Init(directions));
            // The rising and falling flags are combined so that both kinds of edge on port 1 are
            // queued.
            Assert.Equal(FT4222_OK, chip.FT4222_GPIO_SetInputTrigger(GPIO_Port.GPIO_PORT1, GPIO_Trigger.GPIO_TRIGGER_RISING | GPIO_Trigger.GPIO_TRIGGER_FALLING));
            Assert.Equal(FT4222_OK, chip.FT4222_GPIO_SetWaveFormMode(false));

            bool level = false;
            // Port 1 reads back whatever level port 0 is driven to.
            Assert.Equal(FT4222_OK, chip.FT4222_GPIO_Write(GPIO_Port.GPIO_PORT0, true));
            Assert.Equal(FT4222_OK, chip.FT4222_GPIO_Read(GPIO_Port.GPIO_PORT1, ref level));
            Assert.True(level);
            Assert.Equal(FT4222_OK, chip.FT4222_GPIO_Write(GPIO_Port.GPIO_PORT0, false));
            Assert.Equal(FT4222_OK, chip.FT4222_GPIO_Read(GPIO_Port.GPIO_PORT1, ref level));
            Assert.False(level);

            int count = 0;
            // Driving port 0 high and then low made two edges on port 1.
            Assert.Equal(FT4222_OK, chip.FT4222_GPIO_GetTriggerEventsCount(GPIO_Port.GPIO_PORT1, ref count));
            Assert.Equal(2, count);
            GPIO_Trigger[] events = null;
            // The queue returns the edges in the order they happened, and reading it empties it,
            // so the count drops to 0.
            Assert.Equal(FT4222_OK, chip.FT4222_GPIO_ReadTriggerQueue(GPIO_Port.GPIO_PORT1, ref events));
            Assert.Equal(new[] { GPIO_Trigger.GPIO_TRIGGER_RISING, GPIO_Trigger.GPIO_TRIGGER_FALLING }, events);
            Assert.Equal(FT4222_OK, chip.FT4222_GPIO_GetTriggerEventsCount(GPIO_Port.GPIO_PORT1, ref count));
            Assert.Equal(0, count);
        }

        [Fact]
        public void GpioRejectsWritesToInputsAndAWrongDirectionCount()
        {
            // Three directions are refused; four, one per port, are required.
            Assert.Equal(FT4222_INVALID_ARGS, chip.FT4222_GPIO_Init(new GPIO_Dir[3]));
            GPIO_Dir[] directions = { GPIO_Dir.GPIO_OUTPUT, GPIO_Dir.GPIO_INPUT, GPIO_Dir.GPIO_INPUT, GPIO_Dir.GPIO_INPUT };
            Assert.Equal(FT4222_OK, chip.FT4222_GPIO_Init(directions));
            // Port 1 was set as an input, so writing to it is refused.
            Assert.Equal(FT4222_GPIO_WRITE_NOT_SUPPORTED, chip.FT4222_GPIO_Write(GPIO_Port.GPIO_PORT1, true));
        }
    }
}
