/* Stand-in for the native uploader upload3yd.dll and the print service behind it: not the real uploader.
 * GetTempStlFilePath turns the drawing's file name in the buffer into <temp folder>/<name without extension>.stl.
 * StartUpload plays the print service: it copies the STL into the folder PRINT_SERVICE_DIR (default
 * <temp folder>/print-service, made when missing), appends "<file name> <unit> <origin>" to uploads.txt there and
 * prints what it uploaded. The temp folder is TMPDIR, else the system's default. Strings arrive as UTF-16. */
#include <iconv.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

/* Converts len bytes of text between encodings; the result ends with a two-byte zero and fits in cap bytes. */
static void convert(const char *to, const char *from, const char *in, size_t len, char *out, size_t cap)
{
    iconv_t cd = iconv_open(to, from);
    char *src = (char *)in;
    size_t left = cap - 2;
    iconv(cd, &src, &len, &out, &left);
    iconv_close(cd);
    out[0] = out[1] = 0;
}

static void from_utf16(const uint16_t *text, char *out, size_t cap)
{
    size_t n = 0;
    while (text[n])
        n++;
    convert("UTF-8", "UTF-16LE", (const char *)text, n * 2, out, cap);
}

static const char *temp_folder(void)
{
    const char *tmp = getenv("TMPDIR");
    return tmp && *tmp ? tmp : P_tmpdir;
}

void GetTempStlFilePath(uint16_t *buffer, int capacity)
{
    char name[1024], path[4096];
    from_utf16(buffer, name, sizeof name);
    char *dot = strrchr(name, '.');
    if (dot)
        *dot = 0;
    snprintf(path, sizeof path, "%s/%s.stl", temp_folder(), name);
    convert("UTF-16LE", "UTF-8", path, strlen(path), (char *)buffer, (size_t)capacity * 2);
}

void StartUpload(const uint16_t *file_path, const uint16_t *unit, const uint16_t *origin)
{
    char path[4096], units[64], from[256], folder[4096], target[8192], block[65536];
    from_utf16(file_path, path, sizeof path);
    from_utf16(unit, units, sizeof units);
    from_utf16(origin, from, sizeof from);
    const char *service = getenv("PRINT_SERVICE_DIR");
    if (service && *service)
        snprintf(folder, sizeof folder, "%s", service);
    else
        snprintf(folder, sizeof folder, "%s/print-service", temp_folder());
    mkdir(folder, 0777);
    const char *name = strrchr(path, '/') ? strrchr(path, '/') + 1 : path;
    snprintf(target, sizeof target, "%s/%s", folder, name);
    FILE *in = fopen(path, "rb"), *out = fopen(target, "wb");
    if (!in || !out) {
        fprintf(stderr, "upload of %s to %s failed\n", path, folder);
        if (in)
            fclose(in);
        if (out)
            fclose(out);
        return;
    }
    size_t n;
    while ((n = fread(block, 1, sizeof block, in)) > 0)
        fwrite(block, 1, n, out);
    fclose(in);
    fclose(out);
    snprintf(target, sizeof target, "%s/uploads.txt", folder);
    FILE *log = fopen(target, "a");
    fprintf(log, "%s %s %s\n", name, units, from);
    fclose(log);
    printf("Uploaded %s (unit %s, origin %s) to %s\n", name, units, from, folder);
    fflush(stdout);
}
