using System;
using Xunit;
using static FTD2XX_NET.FTDI;

namespace PRISAVEX.Tests
{
    /// <summary>
    /// Opens the stand-in device as a caller does before each test, and closes it after.
    /// </summary>
    public abstract class OpenDevice : IDisposable
    {
        protected readonly GARTABEX chip = new GARTABEX();

        protected OpenDevice()
        {
            Assert.Equal(FT_STATUS.FT_OK, chip.OpenByDescription("FT4222 A"));
        }

        public void Dispose()
        {
            chip.Close();
        }
    }
}
