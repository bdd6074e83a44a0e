/* Stand-in for the Windows kernel32 INI writer: WritePrivateProfileString for Mono on Linux (built into bin/libkernel32.so).
   As Windows does: creates the file, the section (at the end) and the key (at the end of its section), replaces an
   existing key's value, deletes the key when the value is NULL and the section when the key is NULL; section and key
   names match without regard to ASCII case. Mono hands CharSet.Ansi strings over as UTF-8; '\' in the path is '/'. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <stdint.h>

static char *trim(char *s)
{
    char *e;
    while (*s == ' ' || *s == '\t') s++;
    e = s + strlen(s);
    while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r' || e[-1] == '\n')) *--e = 0;
    return s;
}

/* 1 when the line is "[section]" (case-insensitive); sets *any when it is any section header. */
static int is_section(const char *line, const char *section, int *any)
{
    char buf[4096], *t;
    size_t n;
    strncpy(buf, line, sizeof buf - 1);
    buf[sizeof buf - 1] = 0;
    t = trim(buf);
    n = strlen(t);
    *any = n >= 2 && t[0] == '[' && t[n - 1] == ']';
    if (!*any) return 0;
    t[n - 1] = 0;
    return strcasecmp(trim(t + 1), section) == 0;
}

static int is_key(const char *line, const char *key)
{
    char buf[4096], *eq;
    strncpy(buf, line, sizeof buf - 1);
    buf[sizeof buf - 1] = 0;
    eq = strchr(buf, '=');
    if (!eq) return 0;
    *eq = 0;
    return strcasecmp(trim(buf), key) == 0;
}

int64_t WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    char path[4096], *data, **lines = NULL, *p;
    size_t i, n = 0, len = 0, cap = 0, blanks = 0;
    int in = 0, found = 0, any = 0, done = 0;
    FILE *f;

    if (!section || !file) return 0;
    strncpy(path, file, sizeof path - 1);
    path[sizeof path - 1] = 0;
    for (p = path; *p; p++) if (*p == '\\') *p = '/';

    data = malloc(4097);
    f = fopen(path, "rb");
    if (f) {
        while ((i = fread(data + len, 1, 4096, f)) > 0) { len += i; data = realloc(data, len + 4097); }
        fclose(f);
    }
    data[len] = 0;
    for (p = data; *p;) { /* split into lines without their line ends */
        char *e = strchr(p, '\n');
        if (n == cap) { cap = cap ? cap * 2 : 64; lines = realloc(lines, cap * sizeof *lines); }
        lines[n++] = p;
        if (!e) break;
        *e = 0;
        if (e > p && e[-1] == '\r') e[-1] = 0;
        p = e + 1;
    }

    f = fopen(path, "wb");
    if (!f) { free(lines); free(data); return 0; }
    for (i = 0; i <= n; i++) {
        int sec = i < n && is_section(lines[i], section, &any);
        if (i == n || any) { /* the end of a section: a missing key goes after its last line, before blank lines */
            if (in && !done && key && value) fprintf(f, "%s=%s\r\n", key, value), done = 1;
            if (!(in && !key)) for (; blanks; blanks--) fputs("\r\n", f);
            blanks = 0;
            if (i == n) break;
            in = sec;
            found |= sec;
            if (sec && !key) continue; /* the section is deleted */
        } else if (in) {
            if (!key) continue;
            if (!lines[i][strspn(lines[i], " \t")]) { blanks++; continue; }
            for (; blanks; blanks--) fputs("\r\n", f);
            if (!done && is_key(lines[i], key)) {
                if (value) fprintf(f, "%s=%s\r\n", key, value);
                done = 1;
                continue;
            }
        }
        fprintf(f, "%s\r\n", lines[i]);
    }
    if (!found && key && value) fprintf(f, "[%s]\r\n%s=%s\r\n", section, key, value);
    fclose(f);
    free(lines);
    free(data);
    return 1;
}

int64_t WritePrivateProfileStringA(const char *section, const char *key, const char *value, const char *file)
{
    return WritePrivateProfileString(section, key, value, file);
}
