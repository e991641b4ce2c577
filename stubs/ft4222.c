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
    FT4222_INSUFFICIENT_RESOURCES = 5,
    FT4222_INVALID_PARAMETER = 6,
    FT4222_IS_NOT_SPI_MODE = 1003,
    FT4222_IS_NOT_I2C_MODE = 1004,
    FT4222_IS_NOT_SPI_SINGLE_MODE = 1005,
    FT4222_IS_NOT_SPI_MULTI_MODE = 1006,
    FT4222_WRONG_I2C_ADDR = 1007,
    FT4222_EXCEEDED_MAX_TRANSFER_SIZE = 1010,
    FT4222_GPIO_NOT_SUPPORTED_IN_THIS_MODE = 1013,
    FT4222_GPIO_EXCEEDED_MAX_PORTNUM = 1014,
    FT4222_GPIO_WRITE_NOT_SUPPORTED = 1015,
    FT4222_GPIO_INPUT_NOT_SUPPORTED = 1020,
};

#define DESCRIPTION "FT4222 A"
#define SERIAL_NUMBER "FT4222A"
#define LOCATION 0x11

enum { OPEN_BY_SERIAL_NUMBER = 1, OPEN_BY_DESCRIPTION = 2, OPEN_BY_LOCATION = 4 };

/* The size of the device's transfer buffer: the longest single transfer. */
#define MAX_TRANSFER 512
#define SYS_CLK_60 0
#define CHIP_VERSION 0x42220001u
#define DLL_VERSION 0x01000000u

enum { MODE_NONE, MODE_SPI_MASTER, MODE_SPI_SLAVE, MODE_I2C_MASTER, MODE_I2C_SLAVE, MODE_GPIO };

/* Bytes waiting to be read back, oldest first. */
typedef struct
{
    uint8_t data[8 * MAX_TRANSFER];
    size_t length;
} queue;

typedef struct
{
    int open;
    int mode;
    int clock, wake_up_interrupt, interrupt_trigger, suspend_out;
    uint32_t event_mask;
    void *event_param;
    /* SPI master: the bus is looped back, so what is written waits here to be read. */
    int spi_lines;
    queue spi_echo;
    /* SPI slave: the master on the other side sends back what the slave writes. */
    int spi_slave_protocol, spi_slave_cpol, spi_slave_cpha, spi_slave_quick_response;
    queue spi_slave_rx;
    int driving_strength[3];
    /* I2C master: each 7-bit address holds a mailbox; held while a transfer left out STOP. */
    struct
    {
        uint8_t data[MAX_TRANSFER];
        uint16_t length;
    } mailbox[0x80];
    int i2c_bus_held;
    /* I2C slave: the master on the other side writes back what the slave writes. */
    uint8_t i2c_slave_address, i2c_slave_response_word;
    int i2c_slave_clock_stretch;
    queue i2c_slave_rx;
    /* GPIO: port 0 is wired to port 1, port 2 to port 3. Each port queues its trigger events. */
    int gpio_direction[4], gpio_level[4], gpio_trigger[4];
    queue gpio_events[4];
    int gpio_wave_form_mode;
} device;

static device the_device;

static int open_device(void **handle)
{
    if (the_device.open)
        return FT4222_DEVICE_NOT_OPENED;
    memset(&the_device, 0, sizeof the_device);
    the_device.clock = SYS_CLK_60;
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

/* The chip. */

static size_t queue_put(queue *q, const uint8_t *data, size_t length)
{
    if (length > sizeof q->data - q->length)
        length = sizeof q->data - q->length;
    memcpy(q->data + q->length, data, length);
    q->length += length;
    return length;
}

/* Takes up to length bytes and gives how many it took. */
static size_t queue_take(queue *q, uint8_t *data, size_t length)
{
    if (length > q->length)
        length = q->length;
    memcpy(data, q->data, length);
    memmove(q->data, q->data + length, q->length - length);
    q->length -= length;
    return length;
}

#define DEVICE(h)                        \
    if (h == NULL || !h->open)           \
        return FT4222_INVALID_HANDLE;
#define IN_MODE(h, m, status)            \
    DEVICE(h)                            \
    if (h->mode != m)                    \
        return status;
#define TRANSFER(length)                 \
    if ((length) > MAX_TRANSFER)         \
        return FT4222_EXCEEDED_MAX_TRANSFER_SIZE;

int FT4222_UnInitialize(device *h)
{
    DEVICE(h)
    h->mode = MODE_NONE;
    return FT4222_OK;
}

int FT4222_ChipReset(device *h)
{
    DEVICE(h)
    h->mode = MODE_NONE;
    h->clock = SYS_CLK_60;
    return FT4222_OK;
}

int FT4222_SetClock(device *h, int clk)
{
    DEVICE(h)
    if (clk < 0 || clk > 3)
        return FT4222_INVALID_PARAMETER;
    h->clock = clk;
    return FT4222_OK;
}

int FT4222_GetClock(device *h, int *clk)
{
    DEVICE(h)
    *clk = h->clock;
    return FT4222_OK;
}

int FT4222_SetWakeUpInterrupt(device *h, int enable)
{
    DEVICE(h)
    h->wake_up_interrupt = enable;
    return FT4222_OK;
}

int FT4222_SetInterruptTrigger(device *h, int trigger)
{
    DEVICE(h)
    h->interrupt_trigger = trigger;
    return FT4222_OK;
}

int FT4222_SetSuspendOut(device *h, int enable)
{
    DEVICE(h)
    h->suspend_out = enable;
    return FT4222_OK;
}

int FT4222_SetEventNotification(device *h, uint32_t mask, void *param)
{
    DEVICE(h)
    h->event_mask = mask;
    h->event_param = param;
    return FT4222_OK;
}

int FT4222_GetMaxTransferSize(device *h, uint16_t *maxSize)
{
    DEVICE(h)
    *maxSize = MAX_TRANSFER;
    return FT4222_OK;
}

typedef struct
{
    uint32_t chipVersion;
    uint32_t dllVersion;
} version;

int FT4222_GetVersion(device *h, version *v)
{
    DEVICE(h)
    v->chipVersion = CHIP_VERSION;
    v->dllVersion = DLL_VERSION;
    return FT4222_OK;
}

/* SPI master, with MISO wired to MOSI. */

static int valid_lines(int lines)
{
    return lines == 1 || lines == 2 || lines == 4;
}

int FT4222_SPIMaster_Init(device *h, int lines, int clock, int cpol, int cpha, uint8_t ssoMap)
{
    DEVICE(h)
    if (!valid_lines(lines) || clock < 1 || clock > 9 || (cpol != 0 && cpol != 1) || (cpha != 0 && cpha != 1))
        return FT4222_INVALID_PARAMETER;
    h->mode = MODE_SPI_MASTER;
    h->spi_lines = lines;
    h->spi_echo.length = 0;
    return FT4222_OK;
}

int FT4222_SPIMaster_SetLines(device *h, int lines)
{
    IN_MODE(h, MODE_SPI_MASTER, FT4222_IS_NOT_SPI_MODE)
    if (!valid_lines(lines))
        return FT4222_INVALID_PARAMETER;
    h->spi_lines = lines;
    return FT4222_OK;
}

#define SPI_SINGLE(h, length)                              \
    IN_MODE(h, MODE_SPI_MASTER, FT4222_IS_NOT_SPI_MODE)    \
    if (h->spi_lines != 1)                                 \
        return FT4222_IS_NOT_SPI_SINGLE_MODE;              \
    TRANSFER(length)

int FT4222_SPIMaster_SingleWrite(device *h, const uint8_t *buffer, uint16_t size, uint16_t *sizeTransferred, int isEndTransaction)
{
    SPI_SINGLE(h, size)
    if (queue_put(&h->spi_echo, buffer, size) < size)
        return FT4222_INSUFFICIENT_RESOURCES;
    *sizeTransferred = size;
    if (isEndTransaction)
        h->spi_echo.length = 0;
    return FT4222_OK;
}

int FT4222_SPIMaster_SingleRead(device *h, uint8_t *buffer, uint16_t size, uint16_t *sizeOfRead, int isEndTransaction)
{
    SPI_SINGLE(h, size)
    size_t taken = queue_take(&h->spi_echo, buffer, size);
    memset(buffer + taken, 0, size - taken);
    *sizeOfRead = size;
    if (isEndTransaction)
        h->spi_echo.length = 0;
    return FT4222_OK;
}

int FT4222_SPIMaster_SingleReadWrite(device *h, uint8_t *readBuffer, const uint8_t *writeBuffer, uint16_t size, uint16_t *sizeTransferred, int isEndTransaction)
{
    SPI_SINGLE(h, size)
    memmove(readBuffer, writeBuffer, size);
    *sizeTransferred = size;
    if (isEndTransaction)
        h->spi_echo.length = 0;
    return FT4222_OK;
}

int FT4222_SPIMaster_MultiReadWrite(device *h, uint8_t *readBuffer, const uint8_t *writeBuffer, uint8_t singleWriteBytes, uint16_t multiWriteBytes, uint16_t multiReadBytes, uint32_t *sizeOfRead)
{
    IN_MODE(h, MODE_SPI_MASTER, FT4222_IS_NOT_SPI_MODE)
    if (h->spi_lines == 1)
        return FT4222_IS_NOT_SPI_MULTI_MODE;
    size_t written = (size_t)singleWriteBytes + multiWriteBytes;
    TRANSFER(written)
    TRANSFER(multiReadBytes)
    for (size_t i = 0; i < multiReadBytes; i++)
        readBuffer[i] = i < written ? writeBuffer[i] : 0;
    *sizeOfRead = multiReadBytes;
    return FT4222_OK;
}

/* SPI slave: the master on the other side sends back each byte the slave writes. */

int FT4222_SPISlave_InitEx(device *h, int protocol)
{
    DEVICE(h)
    h->mode = MODE_SPI_SLAVE;
    h->spi_slave_protocol = protocol;
    h->spi_slave_rx.length = 0;
    return FT4222_OK;
}

int FT4222_SPISlave_Init(device *h)
{
    return FT4222_SPISlave_InitEx(h, 0);
}

int FT4222_SPISlave_SetMode(device *h, int cpol, int cpha)
{
    IN_MODE(h, MODE_SPI_SLAVE, FT4222_IS_NOT_SPI_MODE)
    h->spi_slave_cpol = cpol;
    h->spi_slave_cpha = cpha;
    return FT4222_OK;
}

int FT4222_SPISlave_RxQuickResponse(device *h, int enable)
{
    IN_MODE(h, MODE_SPI_SLAVE, FT4222_IS_NOT_SPI_MODE)
    h->spi_slave_quick_response = enable;
    return FT4222_OK;
}

int FT4222_SPISlave_Write(device *h, const uint8_t *buffer, uint16_t size, uint16_t *sizeTransferred)
{
    IN_MODE(h, MODE_SPI_SLAVE, FT4222_IS_NOT_SPI_MODE)
    TRANSFER(size)
    if (queue_put(&h->spi_slave_rx, buffer, size) < size)
        return FT4222_INSUFFICIENT_RESOURCES;
    *sizeTransferred = size;
    return FT4222_OK;
}

int FT4222_SPISlave_GetRxStatus(device *h, uint16_t *rxSize)
{
    IN_MODE(h, MODE_SPI_SLAVE, FT4222_IS_NOT_SPI_MODE)
    *rxSize = (uint16_t)h->spi_slave_rx.length;
    return FT4222_OK;
}

int FT4222_SPISlave_Read(device *h, uint8_t *buffer, uint16_t size, uint16_t *sizeOfRead)
{
    IN_MODE(h, MODE_SPI_SLAVE, FT4222_IS_NOT_SPI_MODE)
    TRANSFER(size)
    *sizeOfRead = (uint16_t)queue_take(&h->spi_slave_rx, buffer, size);
    return FT4222_OK;
}

/* SPI housekeeping, in either SPI mode. */

#define IN_SPI_MODE(h)                                                \
    DEVICE(h)                                                         \
    if (h->mode != MODE_SPI_MASTER && h->mode != MODE_SPI_SLAVE)      \
        return FT4222_IS_NOT_SPI_MODE;

int FT4222_SPI_Reset(device *h)
{
    IN_SPI_MODE(h)
    h->spi_echo.length = 0;
    h->spi_slave_rx.length = 0;
    return FT4222_OK;
}

int FT4222_SPI_ResetTransaction(device *h, uint8_t spiIdx)
{
    IN_SPI_MODE(h)
    if (spiIdx > 3)
        return FT4222_INVALID_PARAMETER;
    return FT4222_SPI_Reset(h);
}

int FT4222_SPI_SetDrivingStrength(device *h, int clkStrength, int ioStrength, int ssoStrength)
{
    IN_SPI_MODE(h)
    int strengths[3] = { clkStrength, ioStrength, ssoStrength };
    for (int i = 0; i < 3; i++)
        if (strengths[i] < 0 || strengths[i] > 3)
            return FT4222_INVALID_PARAMETER;
    memcpy(h->driving_strength, strengths, sizeof strengths);
    return FT4222_OK;
}

/* I2C master. */

#define I2C_CONDITION_STOP 0x04
#define I2C_IDLE 0x20
#define I2C_BUS_BUSY 0x40

#define I2C_TRANSFER(h, address, length)                     \
    IN_MODE(h, MODE_I2C_MASTER, FT4222_IS_NOT_I2C_MODE)      \
    if (address > 0x7F)                                      \
        return FT4222_WRONG_I2C_ADDR;                        \
    TRANSFER(length)

int FT4222_I2CMaster_Init(device *h, uint32_t kbps)
{
    DEVICE(h)
    if (kbps < 60 || kbps > 3400)
        return FT4222_INVALID_PARAMETER;
    h->mode = MODE_I2C_MASTER;
    h->i2c_bus_held = 0;
    return FT4222_OK;
}

int FT4222_I2CMaster_WriteEx(device *h, uint16_t address, uint8_t flag, const uint8_t *buffer, uint16_t size, uint16_t *sizeTransferred)
{
    I2C_TRANSFER(h, address, size)
    memcpy(h->mailbox[address].data, buffer, size);
    h->mailbox[address].length = size;
    *sizeTransferred = size;
    h->i2c_bus_held = !(flag & I2C_CONDITION_STOP);
    return FT4222_OK;
}

int FT4222_I2CMaster_ReadEx(device *h, uint16_t address, uint8_t flag, uint8_t *buffer, uint16_t size, uint16_t *sizeTransferred)
{
    I2C_TRANSFER(h, address, size)
    uint16_t stored = h->mailbox[address].length < size ? h->mailbox[address].length : size;
    memcpy(buffer, h->mailbox[address].data, stored);
    memset(buffer + stored, 0, size - stored);
    *sizeTransferred = size;
    h->i2c_bus_held = !(flag & I2C_CONDITION_STOP);
    return FT4222_OK;
}

/* A plain transfer sends START and STOP. */
int FT4222_I2CMaster_Write(device *h, uint16_t address, const uint8_t *buffer, uint16_t size, uint16_t *sizeTransferred)
{
    return FT4222_I2CMaster_WriteEx(h, address, I2C_CONDITION_STOP, buffer, size, sizeTransferred);
}

int FT4222_I2CMaster_Read(device *h, uint16_t address, uint8_t *buffer, uint16_t size, uint16_t *sizeTransferred)
{
    return FT4222_I2CMaster_ReadEx(h, address, I2C_CONDITION_STOP, buffer, size, sizeTransferred);
}

int FT4222_I2CMaster_GetStatus(device *h, uint8_t *controllerStatus)
{
    IN_MODE(h, MODE_I2C_MASTER, FT4222_IS_NOT_I2C_MODE)
    *controllerStatus = h->i2c_bus_held ? I2C_BUS_BUSY : I2C_IDLE;
    return FT4222_OK;
}

int FT4222_I2CMaster_Reset(device *h)
{
    IN_MODE(h, MODE_I2C_MASTER, FT4222_IS_NOT_I2C_MODE)
    h->i2c_bus_held = 0;
    return FT4222_OK;
}

/* I2C slave. */

#define IN_I2C_SLAVE_MODE(h) IN_MODE(h, MODE_I2C_SLAVE, FT4222_IS_NOT_I2C_MODE)

int FT4222_I2CSlave_Init(device *h)
{
    DEVICE(h)
    h->mode = MODE_I2C_SLAVE;
    h->i2c_slave_address = 0x40;
    h->i2c_slave_rx.length = 0;
    return FT4222_OK;
}

int FT4222_I2CSlave_SetAddress(device *h, uint8_t addr)
{
    IN_I2C_SLAVE_MODE(h)
    if (addr > 0x7F)
        return FT4222_WRONG_I2C_ADDR;
    h->i2c_slave_address = addr;
    return FT4222_OK;
}

int FT4222_I2CSlave_GetAddress(device *h, uint8_t *addr)
{
    IN_I2C_SLAVE_MODE(h)
    *addr = h->i2c_slave_address;
    return FT4222_OK;
}

int FT4222_I2CSlave_SetClockStretch(device *h, int enable)
{
    IN_I2C_SLAVE_MODE(h)
    h->i2c_slave_clock_stretch = enable;
    return FT4222_OK;
}

int FT4222_I2CSlave_SetRespWord(device *h, uint8_t responseWord)
{
    IN_I2C_SLAVE_MODE(h)
    h->i2c_slave_response_word = responseWord;
    return FT4222_OK;
}

int FT4222_I2CSlave_Write(device *h, const uint8_t *buffer, uint16_t size, uint16_t *sizeTransferred)
{
    IN_I2C_SLAVE_MODE(h)
    TRANSFER(size)
    if (queue_put(&h->i2c_slave_rx, buffer, size) < size)
        return FT4222_INSUFFICIENT_RESOURCES;
    *sizeTransferred = size;
    return FT4222_OK;
}

int FT4222_I2CSlave_GetRxStatus(device *h, uint16_t *rxSize)
{
    IN_I2C_SLAVE_MODE(h)
    *rxSize = (uint16_t)h->i2c_slave_rx.length;
    return FT4222_OK;
}

int FT4222_I2CSlave_Read(device *h, uint8_t *buffer, uint16_t size, uint16_t *sizeTransferred)
{
    IN_I2C_SLAVE_MODE(h)
    TRANSFER(size)
    *sizeTransferred = (uint16_t)queue_take(&h->i2c_slave_rx, buffer, size);
    return FT4222_OK;
}

int FT4222_I2CSlave_Reset(device *h)
{
    IN_I2C_SLAVE_MODE(h)
    h->i2c_slave_rx.length = 0;
    return FT4222_OK;
}

/* GPIO. */

#define GPIO_OUTPUT 0
#define GPIO_TRIGGER_RISING 0x01
#define GPIO_TRIGGER_FALLING 0x02
#define GPIO_TRIGGER_LEVEL_HIGH 0x04
#define GPIO_TRIGGER_LEVEL_LOW 0x08

#define GPIO_PORT(h, port)                                                  \
    IN_MODE(h, MODE_GPIO, FT4222_GPIO_NOT_SUPPORTED_IN_THIS_MODE)           \
    if (port < 0 || port > 3)                                               \
        return FT4222_GPIO_EXCEEDED_MAX_PORTNUM;

/* An output gives its own level, an input its partner's (low when both are inputs). */
static int gpio_level(device *h, int port)
{
    if (h->gpio_direction[port] == GPIO_OUTPUT)
        return h->gpio_level[port];
    int partner = port ^ 1;
    return h->gpio_direction[partner] == GPIO_OUTPUT ? h->gpio_level[partner] : 0;
}

static void gpio_queue(device *h, int port, uint32_t trigger)
{
    if (h->gpio_trigger[port] & trigger)
        queue_put(&h->gpio_events[port], (const uint8_t *)&trigger, sizeof trigger);
}

int FT4222_GPIO_Init(device *h, const int *gpioDir)
{
    DEVICE(h)
    h->mode = MODE_GPIO;
    for (int port = 0; port < 4; port++)
    {
        h->gpio_direction[port] = gpioDir[port];
        h->gpio_level[port] = 0;
        h->gpio_trigger[port] = 0;
        h->gpio_events[port].length = 0;
    }
    return FT4222_OK;
}

int FT4222_GPIO_Write(device *h, int port, int value)
{
    GPIO_PORT(h, port)
    if (h->gpio_direction[port] != GPIO_OUTPUT)
        return FT4222_GPIO_WRITE_NOT_SUPPORTED;
    int partner = port ^ 1, before = gpio_level(h, partner);
    h->gpio_level[port] = value != 0;
    int after = gpio_level(h, partner);
    if (h->gpio_direction[partner] != GPIO_OUTPUT && after != before)
    {
        gpio_queue(h, partner, after ? GPIO_TRIGGER_RISING : GPIO_TRIGGER_FALLING);
        gpio_queue(h, partner, after ? GPIO_TRIGGER_LEVEL_HIGH : GPIO_TRIGGER_LEVEL_LOW);
    }
    return FT4222_OK;
}

int FT4222_GPIO_Read(device *h, int port, int *value)
{
    GPIO_PORT(h, port)
    *value = gpio_level(h, port);
    return FT4222_OK;
}

int FT4222_GPIO_SetInputTrigger(device *h, int port, int trigger)
{
    GPIO_PORT(h, port)
    if (h->gpio_direction[port] == GPIO_OUTPUT)
        return FT4222_GPIO_INPUT_NOT_SUPPORTED;
    h->gpio_trigger[port] = trigger;
    return FT4222_OK;
}

/* The queue's size in bytes, 4 an event. */
int FT4222_GPIO_GetTriggerStatus(device *h, int port, uint16_t *queueSize)
{
    GPIO_PORT(h, port)
    *queueSize = (uint16_t)h->gpio_events[port].length;
    return FT4222_OK;
}

/* Takes readSize bytes of events, oldest first, and gives the bytes taken. */
int FT4222_GPIO_ReadTriggerQueue(device *h, int port, uint32_t *events, uint16_t readSize, uint16_t *sizeofRead)
{
    GPIO_PORT(h, port)
    size_t whole_events = readSize / sizeof(uint32_t) * sizeof(uint32_t);
    *sizeofRead = (uint16_t)queue_take(&h->gpio_events[port], (uint8_t *)events, whole_events);
    return FT4222_OK;
}

int FT4222_GPIO_SetWaveFormMode(device *h, int enable)
{
    IN_MODE(h, MODE_GPIO, FT4222_GPIO_NOT_SUPPORTED_IN_THIS_MODE)
    h->gpio_wave_form_mode = enable;
    return FT4222_OK;
}
