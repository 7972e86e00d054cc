/*
 * Stand-in for kernel32.dll, for OS.TempDirectory and OS.WindowDirectory on Mono: not Windows.
 * It holds the two calls a 64-bit process reaches. NORNERIO.Utility.dll.config maps kernel32.dll
 * here. Both return the length copied, or the length needed with its terminator when the buffer
 * is too small, as Windows does.
 */
#include <errno.h>
#include <stdlib.h>
#include <string.h>

static unsigned int copy_path(const char *path, const char *end, char *buffer, unsigned int size)
{
    size_t length = strlen(path) + strlen(end);
    if (length + 1 > size)
        return (unsigned int)(length + 1);
    strcpy(buffer, path);
    strcat(buffer, end);
    return (unsigned int)length;
}

/* The machine's temp folder (TMPDIR, else /tmp), ending in a separator. */
unsigned int GetTempPath(unsigned int size, char *buffer)
{
    const char *path = getenv("TMPDIR");
    if (path == NULL || *path == '\0')
        path = "/tmp";
    return copy_path(path, path[strlen(path) - 1] == '/' ? "" : "/", buffer, size);
}

/* The folder WINDIR names; fails with 0 when WINDIR is unset. */
unsigned int GetWindowsDirectory(char *buffer, unsigned int size)
{
    const char *path = getenv("WINDIR");
    if (path == NULL)
    {
        errno = ENOENT;
        return 0;
    }
    return copy_path(path, "", buffer, size);
}
