/*
 * Stand-in for the Windows library kernel32.dll, written for running GCEPS under Mono: the
 * private profile (INI file) functions the program imports, reading and writing the file as
 * Windows does. Mono hands the strings over as UTF-8.
 */
#define _DEFAULT_SOURCE
#include "ini.h"

#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static int blank(const char *s, const char *e)
{
	while (s < e && (*s == ' ' || *s == '\t'))
		s++;
	return s == e;
}

int GetPrivateProfileString(const char *lpAppName, const char *lpKeyName, const char *lpDefault,
		char *lpReturnedString, int nSize, const char *lpFileName)
{
	if (!lpReturnedString || nSize <= 0)
		return 0;
	if (!lpKeyName || !ini_get(lpFileName, lpAppName, lpKeyName, lpReturnedString, nSize))
		snprintf(lpReturnedString, nSize, "%s", lpDefault ? lpDefault : "");
	return (int)strlen(lpReturnedString);
}

unsigned int GetPrivateProfileInt(const char *lpAppName, const char *lpKeyName, int nDefault,
		const char *lpFileName)
{
	char value[64];
	if (!lpKeyName || !ini_get(lpFileName, lpAppName, lpKeyName, value, sizeof value) || !*value)
		return (unsigned int)nDefault;
	return (unsigned int)strtol(value, NULL, 10);
}

/*
 * Rewrites the file with one splice: the key's line replaced in place, the key appended after the
 * last line of its section, or the section appended at the end of the file. A NULL lpString
 * removes the key and a NULL lpKeyName the whole section, as on Windows.
 */
unsigned int WritePrivateProfileString(const char *lpAppName, const char *lpKeyName,
		const char *lpString, const char *lpFileName)
{
	if (!lpAppName || !lpFileName)
		return 0;
	size_t len = 0;
	char *buf = ini_load(lpFileName, &len);
	if (!buf && (errno != ENOENT || !(buf = calloc(1, 1))))
		return 0;
	const char *eol = strstr(buf, "\r\n") ? "\r\n" : "\n";
	size_t cut = len, cut_end = len, insert = 0;
	int inside = 0, section_found = 0, key_found = 0;
	struct ini_line l;
	for (const char *p = buf; *p; ) {
		const char *e = strchr(p, '\n'), *next = e ? e + 1 : p + strlen(p);
		if (!e)
			e = next;
		if (e > p && e[-1] == '\r')
			e--;
		int kind = ini_parse_line(p, e, &l);
		if (kind == INI_SECTION && inside)
			break;
		if (kind == INI_SECTION && strlen(lpAppName) == l.name_len
				&& strncasecmp(l.name, lpAppName, l.name_len) == 0) {
			inside = section_found = 1;
			cut = p - buf;
		} else if (inside && kind == INI_KEY && lpKeyName && strlen(lpKeyName) == l.name_len
				&& strncasecmp(l.name, lpKeyName, l.name_len) == 0) {
			key_found = 1;
			cut = p - buf;
			cut_end = (lpString ? e : next) - buf;
			break;
		}
		if (inside && !blank(p, e))
			insert = next - buf;
		cut_end = next - buf;
		p = next;
	}
	const char *lead = "";
	if (!section_found || (lpKeyName && !key_found)) {
		if (!lpKeyName || !lpString) {
			free(buf);
			return 1;	/* nothing to remove */
		}
		cut = cut_end = section_found ? insert : len;
		if (cut > 0 && buf[cut - 1] != '\n')
			lead = eol;
	}
	size_t text_size = strlen(lpAppName) + (lpKeyName ? strlen(lpKeyName) : 0)
		+ (lpString ? strlen(lpString) : 0) + 16;
	char *text = calloc(1, text_size);
	if (!text) {
		free(buf);
		return 0;
	}
	if (!section_found)
		snprintf(text, text_size, "%s[%s]%s%s=%s%s", lead, lpAppName, eol, lpKeyName, lpString, eol);
	else if (lpKeyName && lpString)
		snprintf(text, text_size, "%s%s=%s%s", lead, lpKeyName, lpString, key_found ? "" : eol);

	char *path = ini_path(lpFileName);
	FILE *f = path ? fopen(path, "wb") : NULL;
	int ok = f && fwrite(buf, 1, cut, f) == cut && fputs(text, f) >= 0
		&& fwrite(buf + cut_end, 1, len - cut_end, f) == len - cut_end;
	if (f && fclose(f) != 0)
		ok = 0;
	free(path);
	free(text);
	free(buf);
	return ok;
}
