/*
 * Stand-in for serial hardware: an LD_PRELOAD shim that lets Mono's SerialPort open a
 * pseudo-terminal (socat pty pair) as if it were a serial port. A pty has no modem lines
 * and no parity, so the TIOCM* ioctls and a tcsetattr with parity fail there; this shim
 * answers those failures with success. Build: gcc -shared -fPIC -o ptyshim.so ptyshim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <termios.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int result;

    if (!real_ioctl)
        real_ioctl = dlsym(RTLD_NEXT, "ioctl");
    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    result = real_ioctl(fd, request, arg);
    if (result == -1 && (errno == ENOTTY || errno == EINVAL) &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}

int tcsetattr(int fd, int actions, const struct termios *termios)
{
    static int (*real_tcsetattr)(int, int, const struct termios *);
    int result;

    if (!real_tcsetattr)
        real_tcsetattr = dlsym(RTLD_NEXT, "tcsetattr");
    result = real_tcsetattr(fd, actions, termios);
    if (result == -1 && errno == EINVAL && (termios->c_cflag & PARENB))
    {
        struct termios noParity = *termios;

        noParity.c_cflag &= ~(PARENB | PARODD);
        result = real_tcsetattr(fd, actions, &noParity);
    }
    return result;
}
