/*
 * Stand-in for winmm.dll on Linux, built as libwinmm.so: only mmioStringToFOURCCA, the one function
 * Common.AVIConverter imports from it. Packs up to four characters into a FOURCC, padding a shorter
 * string with blanks; MMIO_TOUPPER turns the characters to upper case first.
 */
#include <ctype.h>
#include <stdint.h>

#define MMIO_TOUPPER 0x0010

int32_t mmioStringToFOURCCA(const char *sz, int32_t uFlags)
{
    uint32_t fcc = 0;
    int i, ended = 0;
    for (i = 0; i < 4; i++)
    {
        unsigned char c = ' ';
        if (sz && !ended && sz[i] != '\0')
            c = (unsigned char)((uFlags & MMIO_TOUPPER) ? toupper((unsigned char)sz[i]) : sz[i]);
        else
            ended = 1;
        fcc |= (uint32_t)c << (8 * i);
    }
    return (int32_t)fcc;
}
