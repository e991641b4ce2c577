/*
 * Stand-in for the FT4222H chip and its two driver libraries, FTD2XX.DLL (D2XX: open and close)
 * and LibFT4222-64.dll (the FT4222 calls). One source, built once and placed in the output folder
 * under both names. The two names may load as two copies of this library, so all the state of
 * an open device lives in the struct that the handle points to.
 *
 * The device: one FT4222H interface, description "FT4222 A", serial number "FT4222A",
 * location 0x11. Statuses are the values of GARTABEX.FT4222_STATUS.
 */
#include <stdint.h>
#include <string.h>

enum
{
    FT4222_OK = 0,
    FT4222_INVALID_HANDLE = 1,
    FT4222_DEVICE_NOT_FOUND = 2,
    FT4222_DEVICE_NOT_OPENED = 3,
};

#define DESCRIPTION "FT4222 A"
#define SERIAL_NUMBER "FT4222A"
#define LOCATION 0x11

enum { OPEN_BY_SERIAL_NUMBER = 1, OPEN_BY_DESCRIPTION = 2, OPEN_BY_LOCATION = 4 };

typedef struct
{
    int open;
} device;

static device the_device;

static int open_device(void **handle)
{
    if (the_device.open)
        return FT4222_DEVICE_NOT_OPENED;
    memset(&the_device, 0, sizeof the_device);
    the_device.open = 1;
    *handle = &the_device;
    return FT4222_OK;
}

int FT_OpenEx(const char *devstring, unsigned dwFlags, void **ftHandle)
{
    if ((dwFlags == OPEN_BY_SERIAL_NUMBER && devstring && strcmp(devstring, SERIAL_NUMBER) == 0) ||
        (dwFlags == OPEN_BY_DESCRIPTION && devstring && strcmp(devstring, DESCRIPTION) == 0))
        return open_device(ftHandle);
    return FT4222_DEVICE_NOT_FOUND;
}

int FT_OpenExLoc(unsigned devloc, unsigned dwFlags, void **ftHandle)
{
    if (dwFlags == OPEN_BY_LOCATION && devloc == LOCATION)
        return open_device(ftHandle);
    return FT4222_DEVICE_NOT_FOUND;
}

int FT_Close(device *ftHandle)
{
    if (ftHandle == NULL || !ftHandle->open)
        return FT4222_INVALID_HANDLE;
    ftHandle->open = 0;
    return FT4222_OK;
}
