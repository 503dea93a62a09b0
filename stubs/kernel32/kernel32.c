/* Stand-in for Windows' kernel32, which can't be had here: the two profile calls that IniFile
   declares, with its signatures, over INI files. Built into libkernel32.so, which Mono loads for
   DllImport("kernel32"). Section and key names are compared without case; relative paths resolve
   against the working directory. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* The whole file as text; an empty text where there is no file. */
static char *readAll(const char *path)
{
    FILE *f = fopen(path, "rb");
    char *text;
    long n = 0;
    if (f)
    {
        fseek(f, 0, SEEK_END);
        n = ftell(f);
        rewind(f);
    }
    text = calloc(n + 1, 1);
    if (f)
    {
        fread(text, 1, n, f);
        fclose(f);
    }
    return text;
}

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s))
        s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1]))
        *--e = '\0';
    return s;
}

/* Copies the line into buf. A "[name]" line gives 1 and the name; a "key=value" line gives 2,
   the key and the value; any other line gives 0. */
static int parse(const char *line, size_t len, char *buf, char **name, char **value)
{
    char *p;
    memcpy(buf, line, len);
    buf[len] = '\0';
    *name = trim(buf);
    if (**name == '[' && (p = strchr(*name, ']')) != NULL)
    {
        *p = '\0';
        *name = trim(*name + 1);
        return 1;
    }
    if ((p = strchr(*name, '=')) == NULL)
        return 0;
    *p = '\0';
    *value = trim(p + 1);
    *name = trim(*name);
    return 2;
}

/* The line that starts at line ends after its '\n', or at the end of the text. */
static char *lineEnd(char *line)
{
    char *end = strchr(line, '\n');
    return end ? end + 1 : line + strlen(line);
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *retVal,
                            int size, const char *filePath)
{
    char *text = readAll(filePath), *buf = malloc(strlen(text) + 1), *line, *end, *name, *value;
    const char *found = def;
    int inSection = 0, kind, n;
    for (line = text; *line && found == def; line = end)
    {
        end = lineEnd(line);
        kind = parse(line, end - line, buf, &name, &value);
        if (kind == 1)
            inSection = strcasecmp(name, section) == 0;
        else if (kind == 2 && inSection && strcasecmp(name, key) == 0)
            found = value;
    }
    n = strlen(found);
    if (n > size - 1)
        n = size - 1;
    memcpy(retVal, found, n);
    retVal[n] = '\0';
    free(buf);
    free(text);
    return n;
}

/* Replaces the key's value, adds the key, or the section with the key, where missing, and
   deletes the key when val is NULL. Every other line stays. With no section it writes nothing
   and gives 0. */
long WritePrivateProfileString(const char *section, const char *key, const char *val,
                               const char *filePath)
{
    char *text = readAll(filePath), *buf = malloc(strlen(text) + 1), *line, *end, *name, *value;
    int inSection = 0, done = val == NULL, kind;
    FILE *f = section ? fopen(filePath, "wb") : NULL;
    for (line = text; f && *line; line = end)
    {
        end = lineEnd(line);
        kind = parse(line, end - line, buf, &name, &value);
        if (kind == 1 && inSection && !done)
        {
            fprintf(f, "%s=%s\n", key, val);
            done = 1;
        }
        if (kind == 1)
            inSection = strcasecmp(name, section) == 0;
        if (kind == 2 && inSection && strcasecmp(name, key) == 0)
        {
            if (val)
                fprintf(f, "%s=%s\n", name, val);
            done = 1;
            continue;
        }
        fwrite(line, 1, end - line, f);
        if (end[-1] != '\n')
            fputc('\n', f);
    }
    if (f && !done && !inSection)
        fprintf(f, "[%s]\n", section);
    if (f && !done)
        fprintf(f, "%s=%s\n", key, val);
    free(buf);
    free(text);
    return f && fclose(f) == 0;
}
