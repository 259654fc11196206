/* Replacement for the two kernel32 INI calls that DataInfoManager makes, GetPrivateProfileString
   and WritePrivateProfileString, for Mono on Linux: Directory.Build.targets builds it into
   libkernel32.so beside each assembly, where Mono's DllImport finds it. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* Whether the text from s to e, without the blanks around it, is name, in any case. */
static int named(const char *s, const char *e, const char *name)
{
	while (s < e && isspace((unsigned char)*s))
		s++;
	while (e > s && isspace((unsigned char)e[-1]))
		e--;
	return (size_t)(e - s) == strlen(name) && strncasecmp(s, name, e - s) == 0;
}

/* The file's whole text, or NULL when it cannot be read; *path is the file's path with a
   backslash taken as a separator, as on Windows. */
static char *load(const char *filePath, char **path)
{
	char *c, *text = NULL;
	FILE *f;
	long n;

	*path = strdup(filePath);
	for (c = *path; *c; c++)
		if (*c == '\\')
			*c = '/';
	if ((f = fopen(*path, "rb")) != NULL) {
		fseek(f, 0, SEEK_END);
		n = ftell(f);
		rewind(f);
		text = calloc(n + 1, 1);
		n = fread(text, 1, n, f);
		fclose(f);
	}
	return text;
}

/* The start of the key's line in the section, or NULL. *end is the end of that line, else the
   end of the section's last line that is not blank, else NULL when there is no such section. */
static char *find(char *text, const char *section, const char *key, char **end)
{
	char *p, *e, *s, *c;
	int in = 0;

	*end = NULL;
	for (p = text; p && *p; p = *e ? e + 1 : e) {
		e = p + strcspn(p, "\n");
		for (s = p; s < e && isspace((unsigned char)*s); s++)
			;
		if (*s == '[' && (c = memchr(s, ']', e - s)) != NULL)
			in = named(s + 1, c, section);
		else if (in && (c = memchr(s, '=', e - s)) != NULL && named(s, c, key)) {
			*end = e;
			return p;
		}
		if (in && s < e)
			*end = e;
	}
	return NULL;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
			    char *retval, int size, const char *filePath)
{
	char *path, *text = load(filePath, &path), *end, *line = find(text, section, key, &end);
	const char *v = def;
	size_t n = strlen(def);

	if (line) {
		for (v = strchr(line, '=') + 1; v < end && isspace((unsigned char)*v); v++)
			;
		while (end > v && isspace((unsigned char)end[-1]))
			end--;
		n = end - v;
	}
	if (n > (size_t)size - 1)
		n = size - 1;
	memcpy(retval, v, n);
	retval[n] = '\0';
	free(text);
	free(path);
	return (int)n;
}

long WritePrivateProfileString(const char *section, const char *key, const char *val,
			       const char *filePath)
{
	char *path, *text = load(filePath, &path), *end, *line = find(text, section, key, &end);
	FILE *f = fopen(path, "wb");
	long ok = 0;

	if (f) {
		if (line) {
			fwrite(text, 1, line - text, f);
			fprintf(f, "%s=%s%s", key, val, end);
		} else if (end) {
			fwrite(text, 1, end - text, f);
			fprintf(f, "\n%s=%s%s", key, val, end);
		} else {
			if (text && *text)
				fprintf(f, "%s%s", text, text[strlen(text) - 1] == '\n' ? "" : "\n");
			fprintf(f, "[%s]\n%s=%s\n", section, key, val);
		}
		ok = fclose(f) == 0;
	}
	free(text);
	free(path);
	return ok;
}
