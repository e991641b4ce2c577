// A caller's program: opens the FT4222H by its description and runs one call of each part.
using System;
using PRISAVEX;
using static PRISAVEX.GARTABEX;

// Opens the first device described as "FT4222 A" and runs one call of each kind: version query,
// SPI master, I2C master and GPIO. Every returned status is printed to the console, and the run
// goes on whatever the status was. The device is then uninitialized and closed.
var chip = new GARTABEX();
Console.WriteLine("OpenByDescription: " + chip.OpenByDescription("FT4222 A"));

FT4222_Version version = new FT4222_Version();
FT4222_STATUS status = chip.FT4222_GetVersion(ref version);
Console.WriteLine($"GetVersion: {status}, chip 0x{version.chipVersion:X8}, library 0x{version.dllVersion:X8}");

status = chip.FT4222_SPIMaster_Init(FT4222_SPIMode.SPI_IO_SINGLE, FT4222_SPIClock.CLK_DIV_16,
                                    FT4222_SPICPOL.CLK_IDLE_LOW, FT4222_SPICPHA.CLK_LEADING, 0x01);
Console.WriteLine("SPIMaster_Init: " + status);
// Sized to the three bytes written, because the tests expect SingleReadWrite to fill a buffer the
// caller allocates, byte for byte.
byte[] spiRead = new byte[3];
// transferred is reused by the SPI call and both I2C calls, and each call overwrites the count.
UInt16 transferred = 0;
status = chip.FT4222_SPIMaster_SingleReadWrite(ref spiRead, new byte[] { 0x9F, 0x01, 0x02 }, ref transferred, true);
Console.WriteLine($"SPIMaster_SingleReadWrite: {status}, read {BitConverter.ToString(spiRead)}");

Console.WriteLine("I2CMaster_Init: " + chip.FT4222_I2CMaster_Init(400));
status = chip.FT4222_I2CMaster_Write(0x50, new byte[] { 0xA1, 0xB2 }, ref transferred);
Console.WriteLine($"I2CMaster_Write to 0x50: {status}, {transferred} bytes");
// Left null, because the tests expect I2CMaster_Read to hand back an array of the two requested
// bytes.
byte[] i2cRead = null;
status = chip.FT4222_I2CMaster_Read(0x50, ref i2cRead, 2, ref transferred);
Console.WriteLine($"I2CMaster_Read from 0x50: {status}, read {BitConverter.ToString(i2cRead)}");

// Four entries, one per port; the tests expect a three-entry array to be refused with
// FT4222_INVALID_ARGS.
GPIO_Dir[] directions = { GPIO_Dir.GPIO_OUTPUT, GPIO_Dir.GPIO_INPUT, GPIO_Dir.GPIO_INPUT, GPIO_Dir.GPIO_INPUT };
Console.WriteLine("GPIO_Init: " + chip.FT4222_GPIO_Init(directions));
Console.WriteLine("GPIO_Write port 0 high: " + chip.FT4222_GPIO_Write(GPIO_Port.GPIO_PORT0, true));
bool level = false;
status = chip.FT4222_GPIO_Read(GPIO_Port.GPIO_PORT1, ref level);
Console.WriteLine($"GPIO_Read port 1: {status}, {(level ? "high" : "low")}");

// UnInitialize runs while the device is still open, before Close.
Console.WriteLine("UnInitialize: " + chip.FT4222_UnInitialize());
Console.WriteLine("Close: " + chip.Close());
