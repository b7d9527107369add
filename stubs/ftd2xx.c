/* Stand-in for the FTDI D2XX driver (FTD2XX.dll), which is outside code that can't be had here.
   It has just the FT_W32_ calls that TortoiseMain makes, and works them on a serial line: CreateFile
   opens the file named by the description it is given (a pseudo-terminal that the start command links
   to the unit stand-in). Mono loads it for FTD2XX.dll as libFTD2XX.so. */
#include <fcntl.h>
#include <poll.h>
#include <stdint.h>
#include <string.h>
#include <termios.h>
#include <unistd.h>

typedef struct { uint32_t DCBlength, BaudRate, fBits; uint16_t wReserved, XonLim, XoffLim;
                 uint8_t ByteSize, Parity, StopBits; char XonChar, XoffChar, ErrorChar, EofChar, EvtChar;
                 uint16_t wReserved1; } FTDCB;
typedef struct { uint32_t ReadIntervalTimeout, ReadTotalTimeoutMultiplier, ReadTotalTimeoutConstant,
                 WriteTotalTimeoutMultiplier, WriteTotalTimeoutConstant; } FTTIMEOUTS;

static FTTIMEOUTS timeouts[256];
static uint32_t bauds[256];

static int valid(uint32_t h) { return h < 256; }

static speed_t speed(uint32_t baud)
{
    switch (baud) {
    case 9600: return B9600;
    case 19200: return B19200;
    case 57600: return B57600;
    case 115200: return B115200;
    default: return B38400;
    }
}

uint32_t FT_W32_CreateFile(const uint16_t *name, uint32_t access, uint32_t share, uint32_t security,
                           uint32_t create, uint32_t attrib, uint32_t handle)
{
    char path[256];
    int i, fd;
    struct termios t;
    for (i = 0; i < 255 && name[i]; i++)
        path[i] = (char)name[i];
    path[i] = 0;
    fd = open(path, O_RDWR | O_NOCTTY);
    if (fd < 0 || !valid(fd)) {
        if (fd >= 0) close(fd);
        return 0xFFFFFFFF;
    }
    if (tcgetattr(fd, &t) == 0) {
        cfmakeraw(&t);
        tcsetattr(fd, TCSANOW, &t);
    }
    memset(&timeouts[fd], 0, sizeof timeouts[fd]);
    bauds[fd] = 9600;
    return (uint32_t)fd;
}

int FT_W32_CloseHandle(uint32_t h) { return valid(h) && close((int)h) == 0; }

int FT_W32_GetCommState(uint32_t h, FTDCB *dcb)
{
    if (!valid(h)) return 0;
    memset(dcb, 0, sizeof *dcb);
    dcb->DCBlength = sizeof *dcb;
    dcb->BaudRate = bauds[h];
    dcb->ByteSize = 8;
    return 1;
}

int FT_W32_SetCommState(uint32_t h, FTDCB *dcb)
{
    struct termios t;
    if (!valid(h) || tcgetattr((int)h, &t) != 0) return 0;
    cfsetspeed(&t, speed(dcb->BaudRate));
    bauds[h] = dcb->BaudRate;
    return tcsetattr((int)h, TCSANOW, &t) == 0;
}

int FT_W32_GetCommTimeouts(uint32_t h, FTTIMEOUTS *to)
{
    if (!valid(h)) return 0;
    *to = timeouts[h];
    return 1;
}

int FT_W32_SetCommTimeouts(uint32_t h, FTTIMEOUTS *to)
{
    if (!valid(h)) return 0;
    timeouts[h] = *to;
    return 1;
}

/* Reads what has come, up to count, waiting at most ReadTotalTimeoutConstant ms: TRUE with 0 bytes on time-out */
int FT_W32_ReadFile(uint32_t h, uint8_t *buffer, uint32_t count, uint32_t *got, uint32_t overlapped)
{
    struct pollfd p;
    ssize_t n;
    *got = 0;
    if (!valid(h)) return 0;
    p.fd = (int)h;
    p.events = POLLIN;
    n = poll(&p, 1, (int)timeouts[h].ReadTotalTimeoutConstant);
    if (n < 0) return 0;
    if (n == 0) return 1;
    n = read((int)h, buffer, count);
    if (n < 0) return 0;
    *got = (uint32_t)n;
    return 1;
}

int FT_W32_WriteFile(uint32_t h, const uint8_t *buffer, uint32_t count, uint32_t *written, uint32_t overlapped)
{
    ssize_t n = valid(h) ? write((int)h, buffer, count) : -1;
    *written = n < 0 ? 0 : (uint32_t)n;
    return n == (ssize_t)count;
}

int FT_W32_PurgeComm(uint32_t h, uint32_t flags) { return valid(h) && tcflush((int)h, TCIOFLUSH) == 0; }

int FT_W32_GetCommModemStatus(uint32_t h, uint32_t *status)
{
    *status = 0;                /* a pseudo-terminal has no modem lines */
    return valid(h);
}
