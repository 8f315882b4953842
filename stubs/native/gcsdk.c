/*
 * Stand-in for the printer maker's SDK GCSDK.dll (a device driver and renderer), written for
 * running GCEPS under Mono. Its printers are the sections of printers.ini in the working directory
 * whose Driver is one of the SDK's two drivers; a .gcr is an INI file whose [GCR] Printer key names
 * the driver it suits. Printing writes a short text header and the image's bytes once per copy to
 * the .prn file, or for a printer to spool/<printer name>/<jobName>.prn in the working directory.
 */
#define _DEFAULT_SOURCE
#include "ini.h"

#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

enum {
	GCSDK_NO_ERR, GCSDK_USER_CANCELED, GCSDK_PRINT_PARAM_ERR, GCSDK_OUTPUT_SPECIFY_ERR,
	GCSDK_WORK_FOLDER_ERR, GCSDK_GCR_FILE_ERR, GCSDK_ICC_PROFILE_ERR, GCSDK_PRINTER_NOT_FOUND,
	GCSDK_NO_MATCH_GCR_AND_PRINTER, GCSDK_IMAGE_NOT_SUPPORTED,
	GCSDK_PRINTER_IS_NOT_READY_FOR_PRINT, GCSDK_ERR_UNKNOWN
};

typedef int (*GCSDK_PROGRESS)(void *refCon, int progress, int total); /* returns 0 to cancel */

typedef struct {
	const char *prnFilePath;
	const char *jobName;
	unsigned int copies;
	const char *printerName;
	const char *imageFilePath;
	const char *gcrFilePath;
	void *refCon;
	GCSDK_PROGRESS callbackFnc;
} GCEPSPrintParam;

#define PRINTERS_INI "printers.ini"
#define NAME_SIZE 512
#define STEPS 10

static const char *const drivers[] = {
	"MIVOLIX SC-F2000 Series Comm Driver", "MIVOLIX SC-F2100 Series Comm Driver"
};

static int is_empty(const char *s)
{
	return !s || !*s;
}

/* Whether the printers.ini section name is a printer driven by the SDK. */
static int sdk_printer(const char *name)
{
	char driver[NAME_SIZE];
	if (!ini_get(PRINTERS_INI, name, "Driver", driver, sizeof driver))
		return 0;
	return strcmp(driver, drivers[0]) == 0 || strcmp(driver, drivers[1]) == 0;
}

/* The driver a .gcr suits, into printer; 0 if the file or its [GCR] Printer key is missing. */
static int gcr_printer(const char *gcr, char *printer, size_t size)
{
	return gcr && ini_get(gcr, "GCR", "Printer", printer, size) && *printer;
}

short GCSDK_Initialize(void)
{
	return GCSDK_NO_ERR;
}

int GCSDK_GetPrinterCount(void)
{
	char name[NAME_SIZE];
	int count = 0;
	for (int i = 0; ini_section(PRINTERS_INI, i, name, sizeof name); i++)
		count += sdk_printer(name);
	return count;
}

short GCSDK_GetPrinterName(int index, char *buf, int size)
{
	char name[NAME_SIZE];
	if (!buf || size <= 0)
		return GCSDK_PRINT_PARAM_ERR;
	for (int i = 0; index >= 0 && ini_section(PRINTERS_INI, i, name, sizeof name); i++) {
		if (sdk_printer(name) && index-- == 0) {
			if (strlen(name) >= (size_t)size)
				return GCSDK_PRINT_PARAM_ERR;
			strcpy(buf, name);
			return GCSDK_NO_ERR;
		}
	}
	return GCSDK_PRINTER_NOT_FOUND;
}

short GCSDK_IsAvailableGCRDevice(const char *gcrFilePath, const char *driverName, int *available)
{
	char printer[NAME_SIZE];
	if (!available || !driverName)
		return GCSDK_PRINT_PARAM_ERR;
	*available = 0;
	if (!gcr_printer(gcrFilePath, printer, sizeof printer))
		return GCSDK_GCR_FILE_ERR;
	*available = strcmp(printer, driverName) == 0;
	return GCSDK_NO_ERR;
}

/* The printer's Status (4 when the key is missing). */
static int printer_status(const char *name)
{
	char value[64];
	if (ini_get(PRINTERS_INI, name, "Status", value, sizeof value) && *value)
		return (int)strtol(value, NULL, 10);
	return 4;
}

short GCSDK_GetPrinterStatus(const char *printerName, int *status)
{
	if (!printerName || !status)
		return GCSDK_PRINT_PARAM_ERR;
	if (!ini_get(PRINTERS_INI, printerName, NULL, NULL, 0))
		return GCSDK_PRINTER_NOT_FOUND;
	*status = printer_status(printerName);
	return GCSDK_NO_ERR;
}

/* Whether the image starts with a PNG, JPEG, BMP or TIFF signature. */
static int supported_image(const char *s, size_t n)
{
	return (n >= 8 && memcmp(s, "\x89PNG\r\n\x1a\n", 8) == 0)
		|| (n >= 3 && memcmp(s, "\xff\xd8\xff", 3) == 0)
		|| (n >= 2 && memcmp(s, "BM", 2) == 0)
		|| (n >= 4 && (memcmp(s, "II*\0", 4) == 0 || memcmp(s, "MM\0*", 4) == 0));
}

/*
 * Writes the header, then the image once per copy spread over STEPS steps, calling back after each;
 * removes the file unless it all went through.
 */
static short write_prn(const GCEPSPrintParam *p, const char *image, size_t size, const char *path)
{
	FILE *out = fopen(path, "wb");
	if (!out)
		return GCSDK_OUTPUT_SPECIFY_ERR;
	const char *name = p->imageFilePath;
	for (const char *c = name; *c; c++)
		if (*c == '/' || *c == '\\')
			name = c + 1;
	short result = GCSDK_NO_ERR;
	if (fprintf(out, "GCSDK PRN\nJob: %s\nPrinter: %s\nCopies: %u\nImage: %s\n\n", p->jobName,
			p->printerName, p->copies, name) < 0)
		result = GCSDK_OUTPUT_SPECIFY_ERR;
	unsigned long long done = 0, total = (unsigned long long)size * p->copies;
	for (int step = 0; step <= STEPS && result == GCSDK_NO_ERR; step++) {
		for (unsigned long long target = total * step / STEPS; done < target; ) {
			size_t offset = done % size, n = size - offset;
			if (n > target - done)
				n = target - done;
			if (fwrite(image + offset, 1, n, out) != n) {
				result = GCSDK_OUTPUT_SPECIFY_ERR;
				break;
			}
			done += n;
		}
		if (step > 0)
			usleep(100 * 1000);
		if (result == GCSDK_NO_ERR && p->callbackFnc && !p->callbackFnc(p->refCon, step, STEPS))
			result = GCSDK_USER_CANCELED;
	}
	if (fclose(out) != 0 && result == GCSDK_NO_ERR)
		result = GCSDK_OUTPUT_SPECIFY_ERR;
	if (result != GCSDK_NO_ERR)
		remove(path);
	return result;
}

short GCSDK_DoPrint(const GCEPSPrintParam *p)
{
	char gcr[NAME_SIZE], driver[NAME_SIZE];
	if (!p || is_empty(p->jobName) || is_empty(p->printerName) || is_empty(p->imageFilePath)
			|| is_empty(p->gcrFilePath) || p->copies < 1)
		return GCSDK_PRINT_PARAM_ERR;
	if (!gcr_printer(p->gcrFilePath, gcr, sizeof gcr))
		return GCSDK_GCR_FILE_ERR;
	int to_printer = is_empty(p->prnFilePath);
	if (to_printer) {
		if (!ini_get(PRINTERS_INI, p->printerName, NULL, NULL, 0))
			return GCSDK_PRINTER_NOT_FOUND;
		if (!ini_get(PRINTERS_INI, p->printerName, "Driver", driver, sizeof driver)
				|| strcmp(driver, gcr) != 0)
			return GCSDK_NO_MATCH_GCR_AND_PRINTER;
		int status = printer_status(p->printerName);
		if (status != 4 && status < 16)
			return GCSDK_PRINTER_IS_NOT_READY_FOR_PRINT;
	} else if (strcmp(p->printerName, gcr) != 0) {
		return GCSDK_NO_MATCH_GCR_AND_PRINTER;
	}

	size_t size = 0;
	char *image = ini_load(p->imageFilePath, &size), *path = NULL;
	short result = GCSDK_IMAGE_NOT_SUPPORTED;
	if (image && supported_image(image, size)) {
		if (to_printer) {
			size_t n = strlen(p->printerName) + strlen(p->jobName) + 16;
			if ((path = malloc(n))) {
				mkdir("spool", 0777);
				snprintf(path, n, "spool/%s", p->printerName);
				mkdir(path, 0777);
				snprintf(path, n, "spool/%s/%s.prn", p->printerName, p->jobName);
			}
		} else {
			path = ini_path(p->prnFilePath);
		}
		result = path ? write_prn(p, image, size, path) : GCSDK_OUTPUT_SPECIFY_ERR;
	}
	free(image);
	free(path);
	return result;
}
