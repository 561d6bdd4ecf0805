/*
 * ptyserial.so - STAND-IN, test support only: makes a pseudo-terminal look like a serial
 * driver to Mono's System.IO.Ports.SerialPort. It is not part of the program.
 *
 * Mono's SerialPort.Open sets DTR/RTS with TIOCMGET/TIOCMSET (TIOCMBIS/TIOCMBIC for single
 * lines) and reads the lines back with TIOCMGET; a pty (/dev/pts/N, the end socat links to
 * /dev/ttyUSB0) answers those with ENOTTY, so Open throws "Inappropriate ioctl for device".
 * Preloaded, this library wraps ioctl(): on a pty slave the modem-control requests are answered
 * as a serial driver would (TIOCMGET: DSR, CTS and CD always set, plus the DTR/RTS the caller
 * last set; TIOCMSET/TIOCMBIS/TIOCMBIC succeed and remember DTR/RTS), and the break requests
 * (TIOCSBRK, TIOCCBRK, TCSBRK, TCSBRKP) succeed when the pty refuses them. Every other request,
 * and every request on any other file, goes to the real ioctl unchanged.
 *
 * Build: gcc -shared -fPIC -O2 -o ptyserial.so ptyserial.c -ldl
 * Use:   LD_PRELOAD=/path/to/stubs/device/ptyserial.so mono Program.exe
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>
#include <termios.h>

typedef int (*ioctl_fn)(int, unsigned long, ...);

#define MAXFD 4096
static unsigned char lines[MAXFD];     /* DTR/RTS last set per fd (bit 0 DTR, bit 1 RTS) */

static int is_pty_slave(int fd)
{
    struct stat st;
    if (fstat(fd, &st) != 0 || !S_ISCHR(st.st_mode)) return 0;
    /* Unix98 pty slaves (/dev/pts/N) use majors 136..143 */
    return major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143;
}

static int get_bits(int fd)
{
    int b = TIOCM_DSR | TIOCM_CTS | TIOCM_CAR;
    if (fd >= 0 && fd < MAXFD) {
        if (lines[fd] & 1) b |= TIOCM_DTR;
        if (lines[fd] & 2) b |= TIOCM_RTS;
    }
    return b;
}

static void set_bits(int fd, int bits)
{
    if (fd >= 0 && fd < MAXFD)
        lines[fd] = ((bits & TIOCM_DTR) ? 1 : 0) | ((bits & TIOCM_RTS) ? 2 : 0);
}

int ioctl(int fd, unsigned long request, ...)
{
    static ioctl_fn real_ioctl;
    va_list ap;
    void *arg;
    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl) real_ioctl = (ioctl_fn)dlsym(RTLD_NEXT, "ioctl");

    switch (request) {
    case TIOCMGET: case TIOCMSET: case TIOCMBIS: case TIOCMBIC:
        if (!is_pty_slave(fd)) break;
        if (arg == 0) { errno = EFAULT; return -1; }
        if (request == TIOCMGET) *(int *)arg = get_bits(fd);
        else if (request == TIOCMSET) set_bits(fd, *(int *)arg);
        else if (request == TIOCMBIS) set_bits(fd, get_bits(fd) | *(int *)arg);
        else set_bits(fd, get_bits(fd) & ~*(int *)arg);
        return 0;
    case TIOCSBRK: case TIOCCBRK: case TCSBRK: case TCSBRKP: {
        int r = real_ioctl(fd, request, arg);
        if (r != 0 && (errno == ENOTTY || errno == EINVAL) && is_pty_slave(fd)) return 0;
        return r;
    }
    }
    return real_ioctl(fd, request, arg);
}
