/*
 * Stand-in helper, written for running GCEPS under Mono: the INI reading shared by the native
 * stand-ins for kernel32, winspool.drv, shell32 and GCSDK.dll. Sections and keys match without
 * regard to case, as on Windows; every file path goes through ini_path first.
 */
#ifndef GCEPS_STUB_INI_H
#define GCEPS_STUB_INI_H

#include <stddef.h>

#pragma GCC visibility push(hidden)

enum { INI_OTHER, INI_SECTION, INI_KEY };

/* One parsed line: a section's name, or a key's name and value, all trimmed. */
struct ini_line {
	const char *name, *value;
	size_t name_len, value_len;
};

/* A malloc'd copy of path with every '\' turned into '/'. */
char *ini_path(const char *path);

/* A whole file, NUL-terminated and malloc'd, its size in *len; NULL if unreadable. */
char *ini_load(const char *path, size_t *len);

/* Parses the line [s, e) (no line ending); returns INI_SECTION, INI_KEY or INI_OTHER. */
int ini_parse_line(const char *s, const char *e, struct ini_line *l);

/*
 * Copies the value of key in section into out (truncated to size - 1 chars) and returns 1, or
 * returns 0 if the file, section or key is missing. With key NULL it only tells whether the
 * section exists.
 */
int ini_get(const char *path, const char *section, const char *key, char *out, size_t size);

/* Copies the name of the index-th section (in file order) into out; 0 if there is none. */
int ini_section(const char *path, int index, char *out, size_t size);

#pragma GCC visibility pop

#endif
