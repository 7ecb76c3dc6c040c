/* Stand-in for the USB X-ray sensor's native driver IO_XRayUSB_RP_MD_VC80.dll (a device): a small shared library
 * (libIO_XRayUSB_RP_MD_VC80.so, built with gcc by 010_IOXRayUSBRPCSharp's project) with only the entry points the
 * Evo sensor control calls through IO_XRayUSB. It offers one sensor. Once armed, XRay_WaitForImage delivers:
 *  - in test-image mode (XRAY_USB_TEST_IMAGE, the Simulator setting): one second after arming, a test image it draws
 *    (24-bit BMP, halved with binning);
 *  - in the other modes: the bytes of the file named by the environment variable XRAY_SENSOR_IMAGE, standing for an exposure:
 *    each file (name and modification time) is delivered once; with no new file, nothing arrives within the timeout.
 * One image per arming: the caller arms again for the next one. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <sys/stat.h>
#include <time.h>

typedef struct {
    int nIntegerMode, nIntegrationTime, nBiningMode, nTriggerMode, nTriggeringLevel;
    int nChainOffsetSelection, nManualChainOffset, nAutoRearm, nGain, nReserved[8];
} XRay_PARAM_DEMONIAC;

static struct {
    int open, armed, mode;
    double armed_at;
    XRay_PARAM_DEMONIAC param;
    unsigned char *image;
    int size;
} dev;

static double now_ms(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1000.0 + t.tv_nsec / 1e6;
}

static const char *device_name = "IO_XRayUSB stand-in #1";
static char last_error[128] = "";

int XRay_InitLib(void) { return 1; }
int XRay_TerminateLib(void) { free(dev.image); memset(&dev, 0, sizeof dev); return 1; }

int XRay_SearchDevices(char *list, int *count, unsigned int flags)
{
    if (*count < 1) return 0;
    memset(list, 0, 260);
    strncpy(list, device_name, 259);
    *count = 1;
    return 1;
}

int XRay_OpenDevice(const char *name, void **handle)
{
    if (strcmp(name, device_name) != 0) { strcpy(last_error, "device not found"); return 0; }
    dev.open = 1;
    *handle = &dev;
    return 1;
}

int XRay_CloseDevice(void *handle) { dev.open = dev.armed = 0; return handle == &dev; }

int XRay_SetParameters(void *handle, XRay_PARAM_DEMONIAC *param, int sensorType)
{
    if (handle != &dev || !dev.open) return 0;
    dev.param = *param;
    return 1;
}

int XRay_ArmDevice(void *handle, int mode)
{
    if (handle != &dev || !dev.open) { strcpy(last_error, "device not open"); return 0; }
    dev.armed = 1;
    dev.mode = mode;
    dev.armed_at = now_ms();
    return 1;
}

int XRay_DisarmDevice(void *handle) { dev.armed = 0; return handle == &dev; }

static void put32(unsigned char *p, int v) { p[0] = v; p[1] = v >> 8; p[2] = v >> 16; p[3] = v >> 24; }

/* A gray gradient with a bright disc in the middle, as a 24-bit BMP file. */
static void draw_test_image(void)
{
    int w = dev.param.nBiningMode ? 320 : 640, h = dev.param.nBiningMode ? 240 : 480, row = (w * 3 + 3) & ~3;
    dev.size = 54 + row * h;
    dev.image = calloc(1, dev.size);
    unsigned char *b = dev.image;
    b[0] = 'B'; b[1] = 'M'; put32(b + 2, dev.size); put32(b + 10, 54); put32(b + 14, 40);
    put32(b + 18, w); put32(b + 22, h); b[26] = 1; b[28] = 24; put32(b + 34, row * h);
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++) {
            int dx = x - w / 2, dy = y - h / 2, v = 40 + 120 * x / w;
            if (dx * dx + dy * dy < (h / 4) * (h / 4)) v = 230;
            memset(b + 54 + y * row + x * 3, v, 3);
        }
}

static char last_exposure[4200];

static int read_exposure_file(void)
{
    const char *path = getenv("XRAY_SENSOR_IMAGE");
    struct stat st;
    char exposure[sizeof last_exposure];
    if (!path || stat(path, &st) != 0) return 0;
    snprintf(exposure, sizeof exposure, "%s|%ld.%09ld", path, (long)st.st_mtim.tv_sec, (long)st.st_mtim.tv_nsec);
    FILE *f = strcmp(exposure, last_exposure) ? fopen(path, "rb") : NULL;
    if (!f) return 0;
    strcpy(last_exposure, exposure);
    fseek(f, 0, SEEK_END);
    dev.size = (int)ftell(f);
    fseek(f, 0, SEEK_SET);
    dev.image = malloc(dev.size > 0 ? dev.size : 1);
    int ok = dev.size > 0 && fread(dev.image, 1, dev.size, f) == (size_t)dev.size;
    fclose(f);
    return ok;
}

int XRay_WaitForImage(void *handle, int timeout)
{
    if (handle != &dev || !dev.armed) { strcpy(last_error, "device not armed"); return 0; }
    free(dev.image);
    dev.image = NULL;
    dev.size = 0;
    double simulated = dev.armed_at + 1000 - now_ms();
    if (dev.mode == 3 && simulated > 0) {
        usleep((useconds_t)((simulated < timeout ? simulated : timeout) * 1000));
        strcpy(last_error, "no exposure");
        return 0;
    }
    if (dev.mode == 3) draw_test_image();
    else if (!read_exposure_file()) { usleep((useconds_t)timeout * 1000); strcpy(last_error, "no exposure"); return 0; }
    dev.armed = 0;
    return 1;
}

int XRay_GetImageFileSize(void *handle, int *size) { *size = dev.size; return dev.image != NULL; }
int XRay_GetContextualDatasSize(void *handle, int *size) { *size = 0; return 1; }

int XRay_GetImageFile(void *handle, unsigned char *file, int fileSize, unsigned char *ctx, int ctxSize)
{
    if (!dev.image || fileSize < dev.size) return 0;
    memcpy(file, dev.image, dev.size);
    return 1;
}

int XRay_GetLastErrorText(char *buffer, int size)
{
    strncpy(buffer, last_error, size - 1);
    buffer[size - 1] = 0;
    return 1;
}
