/* Stand-in helper for the Windows libraries on Linux: Windows' wide strings are UTF-16. */
#ifndef WIDE_H
#define WIDE_H
#include <stdint.h>

/* Copies UTF-8 text into a UTF-16 buffer of max units, NUL-terminated; returns the units written
   before the NUL. Characters outside the Basic Multilingual Plane become surrogate pairs. */
static int utf8_to_utf16(const char *text, uint16_t *out, int max)
{
    const unsigned char *s = (const unsigned char *)text;
    int n = 0;
    if (max <= 0)
        return 0;
    while (s && *s && n < max - 1) {
        uint32_t c = *s++;
        int extra = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (extra)
            c &= 0x3F >> extra;
        while (extra-- > 0 && (*s & 0xC0) == 0x80)
            c = (c << 6) | (*s++ & 0x3F);
        if (c >= 0x10000) {
            if (n + 2 > max - 1)
                break;
            c -= 0x10000;
            out[n++] = (uint16_t)(0xD800 | (c >> 10));
            out[n++] = (uint16_t)(0xDC00 | (c & 0x3FF));
        } else {
            out[n++] = (uint16_t)c;
        }
    }
    out[n] = 0;
    return n;
}
#endif
