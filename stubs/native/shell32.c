/*
 * Stand-in for the Windows library shell32.dll, written for running GCEPS under Mono:
 * SHFileOperation's FO_DELETE. With FOF_ALLOWUNDO the files go to the freedesktop trash (the
 * Linux Recycle Bin), otherwise they are deleted. Mono hands the structure's strings over as
 * UTF-16.
 */
#define _DEFAULT_SOURCE
#include "ini.h"

#include <errno.h>
#include <fcntl.h>
#include <iconv.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define FO_DELETE 3
#define FOF_ALLOWUNDO 0x40

typedef struct {
	void *hwnd;
	unsigned int wFunc;
	const uint16_t *pFrom;
	const uint16_t *pTo;
	unsigned short fFlags;
	int fAnyOperationsAborted;
	void *hNameMappings;
	const uint16_t *lpszProgressTitle;
} SHFILEOPSTRUCTW;

/* A malloc'd UTF-8 copy of the NUL-terminated UTF-16 string s. */
static char *utf8(const uint16_t *s)
{
	size_t n = 0;
	while (s[n])
		n++;
	size_t in_left = n * 2, out_left = n * 3 + 1;
	char *out = malloc(out_left), *in = (char *)s, *o = out;
	iconv_t cd = iconv_open("UTF-8", "UTF-16LE");
	if (cd == (iconv_t)-1 || !out || iconv(cd, &in, &in_left, &o, &out_left) == (size_t)-1) {
		free(out);
		out = NULL;
	} else {
		*o = '\0';
	}
	if (cd != (iconv_t)-1)
		iconv_close(cd);
	return out;
}

/* Characters a URL keeps unescaped. */
static int plain(unsigned char c)
{
	return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9')
		|| (c && strchr("/-_.!~*'()", c));
}

/* mkdir -p, private to the user as the trash must be. */
static int make_dirs(char *path)
{
	for (char *p = path + 1; ; p++) {
		if (*p == '/' || !*p) {
			char c = *p;
			*p = '\0';
			int failed = mkdir(path, 0700) != 0 && errno != EEXIST;
			*p = c;
			if (failed || !c)
				return failed ? -1 : 0;
		}
	}
}

/* Moves src to dst, copying and unlinking when they are on different file systems. */
static int move_file(const char *src, const char *dst)
{
	if (rename(src, dst) == 0)
		return 0;
	struct stat st;
	if (errno != EXDEV || stat(src, &st) != 0 || !S_ISREG(st.st_mode))
		return -1;
	int in = open(src, O_RDONLY), out = open(dst, O_WRONLY | O_CREAT | O_EXCL, st.st_mode & 07777);
	char buf[65536];
	ssize_t n = 0;
	while (in >= 0 && out >= 0 && (n = read(in, buf, sizeof buf)) > 0)
		if (write(out, buf, n) != n)
			n = -1, errno = EIO;
	int ok = in >= 0 && out >= 0 && n == 0;
	if (in >= 0)
		close(in);
	if (out >= 0 && close(out) != 0)
		ok = 0;
	if (!ok && out >= 0)
		unlink(dst);
	return ok ? unlink(src) : -1;
}

/* Moves path into files/ of the trash, with its info/NAME.trashinfo written first. */
static int trash(const char *path)
{
	const char *data = getenv("XDG_DATA_HOME"), *home = getenv("HOME");
	char dir[PATH_MAX], parent[PATH_MAX], abs[PATH_MAX], line[3 * PATH_MAX + 80];
	char files[PATH_MAX + NAME_MAX + 64], info[PATH_MAX + NAME_MAX + 64];
	struct stat st;
	if (lstat(path, &st) != 0)
		return -1;
	if (data && *data)
		snprintf(dir, sizeof dir, "%s/Trash", data);
	else if (home)
		snprintf(dir, sizeof dir, "%s/.local/share/Trash", home);
	else
		return errno = ENOENT, -1;

	/* The absolute path, from the real folder and the entry's own name. */
	const char *slash = strrchr(path, '/'), *base = slash ? slash + 1 : path;
	snprintf(parent, sizeof parent, "%.*s", slash ? (int)(slash - path) : 1, slash ? path : ".");
	if (!*base)
		return errno = EINVAL, -1;
	if (!realpath(*parent ? parent : "/", abs))
		return -1;
	size_t abs_len = strlen(abs);
	if (snprintf(abs + abs_len, sizeof abs - abs_len, "%s%s", abs_len > 1 ? "/" : "", base)
			>= (int)(sizeof abs - abs_len))
		return errno = ENAMETOOLONG, -1;

	snprintf(files, sizeof files, "%s/files", dir);
	snprintf(info, sizeof info, "%s/info", dir);
	if (make_dirs(files) != 0 || make_dirs(info) != 0)
		return -1;

	/* Claims a free NAME by creating info/NAME.trashinfo exclusively. */
	int fd = -1;
	for (int n = 1; fd < 0 && n < 10000; n++) {
		char name[NAME_MAX + 16];
		snprintf(name, sizeof name, n == 1 ? "%s" : "%s.%d", base, n);
		snprintf(files, sizeof files, "%s/files/%s", dir, name);
		snprintf(info, sizeof info, "%s/info/%s.trashinfo", dir, name);
		fd = open(info, O_WRONLY | O_CREAT | O_EXCL, 0600);
		if (fd < 0 && errno != EEXIST)
			return -1;
		if (fd >= 0 && lstat(files, &st) == 0) {
			close(fd);
			unlink(info);
			fd = -1;
		}
	}
	if (fd < 0)
		return -1;

	/* Path is URL-escaped as the trash specification asks. */
	char date[32];
	time_t now = time(NULL);
	struct tm tm;
	strftime(date, sizeof date, "%Y-%m-%dT%H:%M:%S", localtime_r(&now, &tm));
	int len = snprintf(line, sizeof line, "[Trash Info]\nPath=");
	for (const unsigned char *p = (const unsigned char *)abs; *p; p++)
		len += plain(*p) ?
			snprintf(line + len, sizeof line - len, "%c", *p) :
			snprintf(line + len, sizeof line - len, "%%%02X", *p);
	len += snprintf(line + len, sizeof line - len, "\nDeletionDate=%s\n", date);
	int ok = write(fd, line, len) == len;
	if (close(fd) != 0 || !ok || move_file(path, files) != 0) {
		unlink(info);
		return -1;
	}
	return 0;
}

int SHFileOperation(SHFILEOPSTRUCTW *op)
{
	if (!op || op->wFunc != FO_DELETE || !op->pFrom)
		return 1;
	op->fAnyOperationsAborted = 0;
	for (const uint16_t *p = op->pFrom; *p; ) {
		const uint16_t *next = p;
		while (*next)
			next++;
		char *raw = utf8(p), *path = raw ? ini_path(raw) : NULL;
		errno = 0;
		int failed = !path || (op->fFlags & FOF_ALLOWUNDO ? trash(path) : unlink(path)) != 0;
		int err = errno;
		free(raw);
		free(path);
		if (failed)
			return err ? err : 1;
		p = next + 1;
	}
	return 0;
}
