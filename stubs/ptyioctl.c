/*
 * Stand-in for a serial port's modem lines, loaded with LD_PRELOAD in front of GridEye.exe.
 * Mono's SerialPort.Open sets DTR and RTS through modem-line ioctls that a pseudo-terminal
 * refuses with ENOTTY; where the real call fails so, TIOCMBIS, TIOCMBIC, TIOCMSET and TIOCMGET
 * succeed instead (TIOCMGET reports no line set). Every other ioctl is handed on untouched.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    va_start(args, request);
    void *argument = va_arg(args, void *);
    va_end(args);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");

    int result = real_ioctl(fd, request, argument);
    if (result == -1 && errno == ENOTTY &&
        (request == TIOCMBIS || request == TIOCMBIC || request == TIOCMSET || request == TIOCMGET)) {
        if (request == TIOCMGET)
            *(int *)argument = 0;
        return 0;
    }
    return result;
}
