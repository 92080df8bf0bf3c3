/* Preloaded (LD_PRELOAD) when the program talks to the device stand-in over a pseudo-terminal:
   Mono's SerialPort.Open sets the modem lines, which a pty refuses with ENOTTY. Those four
   requests are answered with success; every other call is left alone. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list ap;
	void *arg;
	int result;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (!real_ioctl) real_ioctl = dlsym(RTLD_NEXT, "ioctl");
	result = real_ioctl(fd, request, arg);
	if (result == -1 && errno == ENOTTY &&
		(request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
		if (request == TIOCMGET) *(int *)arg = 0;
		return 0;
	}
	return result;
}
