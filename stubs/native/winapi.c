/* A stand-in for the kernel32 (CreateFile/WriteFile/CloseHandle) and user32 (SetCursorPos/mouse_event) calls the till makes, used because those Windows DLLs do not exist under Mono/Linux; the printer port becomes a file of that name in the working folder. */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <unistd.h>

/* Printer.cs: int CreateFile(string, uint, int, int, int, int, int) with the default CharSet
 * (Ansi), so the name arrives as a UTF-8 char*. Every call appends to the file named by the
 * port (e.g. "lpt1"), creating it if needed; the handle is the fd, -1 on failure. */
int32_t CreateFile(const char *lpFileName, uint32_t dwDesiredAccess, int32_t dwShareMode,
                   int32_t lpSecurityAttributes, int32_t dwCreationDisposition,
                   int32_t dwFlagsAndAttributes, int32_t hTemplateFile)
{
    (void)dwDesiredAccess; (void)dwShareMode; (void)lpSecurityAttributes;
    (void)dwCreationDisposition; (void)dwFlagsAndAttributes; (void)hTemplateFile;
    if (lpFileName == NULL || lpFileName[0] == '\0')
        return -1;
    return open(lpFileName, O_WRONLY | O_CREAT | O_APPEND, 0644);
}

/* bool WriteFile(int hFile, byte[] lpBuffer, int n, ref int written, ref OVERLAPPED ov):
 * writes all n bytes, sets *written, returns nonzero (TRUE) on success. */
int32_t WriteFile(int32_t hFile, const void *lpBuffer, int32_t nNumberOfBytesToWrite,
                  int32_t *lpNumberOfBytesWritten, void *lpOverlapped)
{
    const char *p = lpBuffer;
    int32_t done = 0;
    (void)lpOverlapped;
    if (lpNumberOfBytesWritten != NULL)
        *lpNumberOfBytesWritten = 0;
    if (hFile < 0 || nNumberOfBytesToWrite < 0 || (lpBuffer == NULL && nNumberOfBytesToWrite > 0))
        return 0;
    while (done < nNumberOfBytesToWrite) {
        ssize_t r = write(hFile, p + done, (size_t)(nNumberOfBytesToWrite - done));
        if (r < 0) {
            if (errno == EINTR)
                continue;
            break;
        }
        done += (int32_t)r;
    }
    if (lpNumberOfBytesWritten != NULL)
        *lpNumberOfBytesWritten = done;
    return done == nNumberOfBytesToWrite;
}

/* bool CloseHandle(int hObject) */
int32_t CloseHandle(int32_t hObject)
{
    if (hObject < 0)
        return 0;
    return close(hObject) == 0;
}

/* bool SetCursorPos(int x, int y): there is no mouse to move; report success. */
int32_t SetCursorPos(int32_t x, int32_t y)
{
    (void)x; (void)y;
    return 1;
}

/* void mouse_event(flags, dx, dy, cButtons, dwExtraInfo): does nothing. dwExtraInfo is taken
 * pointer-sized so both the int and the UIntPtr declarations match. */
void mouse_event(uint32_t dwFlags, int32_t dx, int32_t dy, int32_t cButtons, uintptr_t dwExtraInfo)
{
    (void)dwFlags; (void)dx; (void)dy; (void)cButtons; (void)dwExtraInfo;
}
