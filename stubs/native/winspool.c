/*
 * Stand-in for the Windows library winspool.drv, written for running GCEPS under Mono: opens the
 * printers listed as sections of printers.ini in the working directory and answers GetPrinter
 * level 2 with the printer's name and driver; the other PRINTER_INFO_2 fields stay empty.
 */
#define _DEFAULT_SOURCE
#include "ini.h"

#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define PRINTERS_INI "printers.ini"

/* The x86_64 layout of the program's PRINTER_INFO_2. */
typedef struct {
	char *pServerName, *pPrinterName, *pShareName, *pPortName, *pDriverName, *pComment, *pLocation;
	void *pDevMode;
	char *pSepFile, *pPrintProcessor, *pDatatype, *pParameters;
	void *pSecurityDescriptor;
	uint32_t Attributes, Priority, DefaultPriority, StartTime, UntilTime, Status, cJobs, AveragePPM;
} PRINTER_INFO_2;

int OpenPrinter(const char *pPrinterName, void **phPrinter, void *pDefault)
{
	(void)pDefault;
	if (!pPrinterName || !phPrinter || !ini_get(PRINTERS_INI, pPrinterName, NULL, NULL, 0))
		return 0;
	*phPrinter = strdup(pPrinterName);
	return *phPrinter != NULL;
}

int ClosePrinter(void *hPrinter)
{
	free(hPrinter);
	return 1;
}

int GetPrinter(void *hPrinter, int level, unsigned char *pPrinter, int cbBuf, int *pcbNeeded)
{
	char driver[256] = "";
	const char *name = hPrinter;
	if (!name || level != 2 || !pcbNeeded)
		return 0;
	ini_get(PRINTERS_INI, name, "Driver", driver, sizeof driver);
	size_t name_len = strlen(name) + 1, driver_len = strlen(driver) + 1;
	size_t needed = sizeof(PRINTER_INFO_2) + name_len + driver_len;
	*pcbNeeded = (int)needed;
	if (!pPrinter || cbBuf < 0 || (size_t)cbBuf < needed)
		return 0;
	PRINTER_INFO_2 *info = (PRINTER_INFO_2 *)pPrinter;
	memset(info, 0, sizeof *info);
	info->pPrinterName = memcpy(pPrinter + sizeof *info, name, name_len);
	info->pDriverName = memcpy(pPrinter + sizeof *info + name_len, driver, driver_len);
	return 1;
}
