/*
 * Stand-in for Windows' user32.dll, the machine's keyboard input, for running HawgTouch under
 * Mono where there is none. Only keybd_event is here: each call writes one line
 * "keybd_event <vk> <flags>" to stdout, or appends it to the file named by KEYBD_EVENT_LOG.
 * Build: gcc -shared -fPIC -o stubs/libuser32.so stubs/user32.c
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

void keybd_event(unsigned char vk, unsigned char scan, unsigned int flags, uintptr_t extra)
{
    const char *log = getenv("KEYBD_EVENT_LOG");
    FILE *out = log ? fopen(log, "a") : stdout;
    if (!out)
        return;
    fprintf(out, "keybd_event %u %u\n", vk, flags);
    if (out == stdout)
        fflush(out);
    else
        fclose(out);
}
