/*
 * Stand-in helper, written for running GCEPS under Mono: INI reading for the native stand-ins of
 * the Windows and printer libraries (see ini.h).
 */
#define _DEFAULT_SOURCE
#include "ini.h"

#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

char *ini_path(const char *path)
{
	char *copy = strdup(path ? path : "");
	for (char *p = copy; p && *p; p++)
		if (*p == '\\')
			*p = '/';
	return copy;
}

char *ini_load(const char *path, size_t *len)
{
	char *name = ini_path(path), *buf = NULL;
	FILE *f = name ? fopen(name, "rb") : NULL;
	long size;
	free(name);
	if (!f)
		return NULL;
	if (fseek(f, 0, SEEK_END) == 0 && (size = ftell(f)) >= 0 && fseek(f, 0, SEEK_SET) == 0
			&& (buf = malloc(size + 1)) && fread(buf, 1, size, f) == (size_t)size) {
		buf[size] = '\0';
		*len = size;
	} else {
		free(buf);
		buf = NULL;
	}
	fclose(f);
	return buf;
}

static void trim(const char **s, const char **e)
{
	while (*s < *e && (**s == ' ' || **s == '\t'))
		(*s)++;
	while (*e > *s && ((*e)[-1] == ' ' || (*e)[-1] == '\t'))
		(*e)--;
}

int ini_parse_line(const char *s, const char *e, struct ini_line *l)
{
	trim(&s, &e);
	if (s == e || *s == ';')
		return INI_OTHER;
	if (*s == '[') {
		const char *close = memchr(s, ']', e - s);
		const char *ns = s + 1, *ne = close ? close : e;
		trim(&ns, &ne);
		l->name = ns;
		l->name_len = ne - ns;
		return INI_SECTION;
	}
	const char *eq = memchr(s, '=', e - s);
	if (!eq)
		return INI_OTHER;
	const char *ks = s, *ke = eq, *vs = eq + 1, *ve = e;
	trim(&ks, &ke);
	trim(&vs, &ve);
	l->name = ks;
	l->name_len = ke - ks;
	l->value = vs;
	l->value_len = ve - vs;
	return INI_KEY;
}

static int same(const struct ini_line *l, const char *name)
{
	return strlen(name) == l->name_len && strncasecmp(l->name, name, l->name_len) == 0;
}

static void copy_out(char *out, size_t size, const char *s, size_t n)
{
	if (!out || size == 0)
		return;
	if (n > size - 1)
		n = size - 1;
	memcpy(out, s, n);
	out[n] = '\0';
}

/*
 * Walks the file's lines. With index >= 0 it stops at the index-th section (its name into out);
 * otherwise at the key in section, or at the section itself when key is NULL.
 */
static int find(const char *path, int index, const char *section, const char *key,
		char *out, size_t size)
{
	size_t len;
	char *buf = ini_load(path, &len);
	int found = 0, inside = 0;
	struct ini_line l;
	for (const char *p = buf; p && *p && !found; ) {
		const char *e = strchr(p, '\n'), *next = e ? e + 1 : p + strlen(p);
		if (!e)
			e = next;
		if (e > p && e[-1] == '\r')
			e--;
		switch (ini_parse_line(p, e, &l)) {
		case INI_SECTION:
			if (index >= 0 && index-- == 0) {
				copy_out(out, size, l.name, l.name_len);
				found = 1;
			} else if (index < 0) {
				inside = same(&l, section);
				found = inside && !key;
			}
			break;
		case INI_KEY:
			if (index < 0 && inside && key && same(&l, key)) {
				copy_out(out, size, l.value, l.value_len);
				found = 1;
			}
			break;
		}
		p = next;
	}
	free(buf);
	return found;
}

int ini_get(const char *path, const char *section, const char *key, char *out, size_t size)
{
	return section ? find(path, -1, section, key, out, size) : 0;
}

int ini_section(const char *path, int index, char *out, size_t size)
{
	return index >= 0 ? find(path, index, NULL, NULL, out, size) : 0;
}
