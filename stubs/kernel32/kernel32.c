/*
 * Stand-in for kernel32 and the adapters' NDIS miniports, built into libkernel32.so beside PrivoTo.exe.
 * GetTickCount64 reads this machine's clock since boot. CreateFileW of \\.\{GUID} opens
 * $STANDIN_HOST/ndis/{GUID}; DeviceIoControl answers IOCTL_NDIS_QUERY_GLOBAL_STATS with the bytes of
 * the hex-text file named by the OID in 8 hex digits. Errors are Windows error codes, left in errno,
 * where Mono's Marshal.GetLastWin32Error() reads them.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

#define IOCTL_NDIS_QUERY_GLOBAL_STATS 0x00170002
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_NOT_SUPPORTED 50
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122

uint64_t GetTickCount64(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_BOOTTIME, &ts);
    return (uint64_t)ts.tv_sec * 1000 + ts.tv_nsec / 1000000;
}

/* Returns the adapter's folder as the handle, or INVALID_HANDLE_VALUE (-1). */
void *CreateFileW(const uint16_t *fileName, uint32_t access, uint32_t shareMode, void *security,
                  uint32_t disposition, uint32_t flags, void *templateFile)
{
    char name[256];
    size_t n = 0;
    while (fileName[n] != 0 && n < sizeof(name) - 1)
    {
        name[n] = (char)fileName[n];
        n++;
    }
    name[n] = 0;

    const char *host = getenv("STANDIN_HOST");
    char *dir = malloc(strlen(host ? host : ".") + sizeof(name) + 8);
    struct stat st;
    if (strncmp(name, "\\\\.\\", 4) != 0)
    {
        free(dir);
        errno = ERROR_FILE_NOT_FOUND;
        return (void *)-1;
    }
    sprintf(dir, "%s/ndis/%s", host ? host : ".", name + 4);
    if (stat(dir, &st) != 0 || !S_ISDIR(st.st_mode))
    {
        free(dir);
        errno = ERROR_FILE_NOT_FOUND;
        return (void *)-1;
    }
    return dir;
}

int DeviceIoControl(void *device, uint32_t ioControlCode, void *inBuffer, uint32_t inSize,
                    void *outBuffer, uint32_t outSize, uint32_t *bytesReturned, void *overlapped)
{
    if (device == NULL || device == (void *)-1)
    {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    if (ioControlCode != IOCTL_NDIS_QUERY_GLOBAL_STATS || inSize < 4)
    {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }

    char path[4096];
    uint32_t oid;
    memcpy(&oid, inBuffer, 4);
    snprintf(path, sizeof(path), "%s/%08X", (char *)device, oid);
    FILE *f = fopen(path, "r");
    if (f == NULL)
    {
        errno = ERROR_NOT_SUPPORTED;
        return 0;
    }

    uint32_t count = 0;
    unsigned int byte;
    int fits = 1;
    while (fscanf(f, "%2x", &byte) == 1)
    {
        if (count < outSize)
            ((unsigned char *)outBuffer)[count] = (unsigned char)byte;
        else
            fits = 0;
        count++;
    }
    fclose(f);

    if (!fits)
    {
        *bytesReturned = 0;
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    *bytesReturned = count;
    return 1;
}

int CloseHandle(void *handle)
{
    if (handle == NULL || handle == (void *)-1)
    {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    free(handle);
    return 1;
}
