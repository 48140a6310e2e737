/*
 * Stand-in for avifil32.dll (Video for Windows) on Linux, built as libavifil32.so.
 * Exports the functions Common.AVIConverter declares, with the signatures it declares, and writes
 * a real RIFF AVI: one video stream of uncompressed DIB frames, an idx1 index, and headers that
 * are completed when the last reference to the file is released. The only "codec" is full frames,
 * uncompressed, which is what AVISaveOptions (the codec dialog on Windows) keeps.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define AVIERR(n) ((int32_t)(0x80044000u + (n)))
#define AVIERR_UNSUPPORTED AVIERR(101)
#define AVIERR_BADFORMAT AVIERR(102)
#define AVIERR_MEMORY AVIERR(103)
#define AVIERR_BADPARAM AVIERR(106)
#define AVIERR_BADHANDLE AVIERR(108)
#define AVIERR_FILEWRITE AVIERR(110)
#define AVIERR_FILEOPEN AVIERR(111)
#define AVIERR_NOCOMPRESSOR AVIERR(113)

#define OF_WRITE 0x1
#define OF_READWRITE 0x2
#define OF_CREATE 0x1000
#define AVIF_HASINDEX 0x10
#define AVIIF_KEYFRAME 0x10
#define FCC(a, b, c, d) ((uint32_t)(uint8_t)(a) | ((uint32_t)(uint8_t)(b) << 8) | \
                         ((uint32_t)(uint8_t)(c) << 16) | ((uint32_t)(uint8_t)(d) << 24))

#pragma pack(push, 1)
/* The layouts AVIConverter marshals (Pack = 1; IntPtr is 8 bytes on 64-bit). */
typedef struct
{
    int32_t fccType, fccHandler, dwFlags, dwCaps;
    int16_t wPriority, wLanguage;
    int32_t dwScale, dwRate, dwStart, dwLength, dwInitialFrames, dwSuggestedBufferSize;
    int32_t dwQuality, dwSampleSize;
    uint32_t left, top, right, bottom;
    int32_t dwEditCount, dwFormatChangeCount;
    uint16_t szName[64];
} AVISTREAMINFO;

typedef struct
{
    uint32_t fccType, fccHandler, dwKeyFrameEvery, dwQuality, dwBytesPerSecond, dwFlags;
    void *lpFormat;
    uint32_t cbFormat;
    void *lpParms;
    uint32_t cbParms, dwInterleaveEvery;
} AVICOMPRESSOPTIONS;

typedef struct
{
    int32_t biSize, biWidth, biHeight;
    int16_t biPlanes, biBitCount;
    int32_t biCompression, biSizeImage, biXPelsPerMeter, biYPelsPerMeter, biClrUsed, biClrImportant;
} BITMAPINFOHEADER;

/* The layouts in the file. */
typedef struct
{
    uint32_t dwMicroSecPerFrame, dwMaxBytesPerSec, dwPaddingGranularity, dwFlags, dwTotalFrames;
    uint32_t dwInitialFrames, dwStreams, dwSuggestedBufferSize, dwWidth, dwHeight, dwReserved[4];
} MAINAVIHEADER;

typedef struct
{
    uint32_t fccType, fccHandler, dwFlags;
    uint16_t wPriority, wLanguage;
    uint32_t dwInitialFrames, dwScale, dwRate, dwStart, dwLength, dwSuggestedBufferSize;
    uint32_t dwQuality, dwSampleSize;
    int16_t left, top, right, bottom;
} AVISTREAMHEADER;

typedef struct
{
    uint32_t ckid, dwFlags, dwChunkOffset, dwChunkLength;
} AVIINDEXENTRY;
#pragma pack(pop)

struct avifile;

/* A stream: the file's own video stream, or a "compressed" stream that writes through to it. */
typedef struct avistream
{
    int refs;
    struct avifile *file;      /* the file's stream: the file it holds a reference on */
    struct avistream *source;  /* a compressed stream: the stream it writes through to */
} AVISTREAM;

typedef struct avifile
{
    int refs;
    FILE *fp;
    AVISTREAM *stream;         /* the single video stream, once created */
    AVISTREAMINFO info;
    uint8_t *format;
    uint32_t cbFormat;
    int started;               /* headers written and 'movi' opened by the first frame */
    long moviPos;              /* offset of the 'movi' list's fourcc */
    AVIINDEXENTRY *index;
    uint32_t frames, indexCount, indexCap, maxChunk;
    int failed;
} AVIFILE;

static void put32(FILE *fp, uint32_t v)
{
    fwrite(&v, 4, 1, fp);
}

/* Writes the RIFF header and 'hdrl' from what is known now; called again at the end to complete. */
static void write_headers(AVIFILE *f, uint32_t riffSize, uint32_t moviSize)
{
    AVISTREAMINFO *si = &f->info;
    BITMAPINFOHEADER *bi = (BITMAPINFOHEADER *)f->format;
    uint32_t strlSize = 4 + 8 + sizeof(AVISTREAMHEADER) + 8 + ((f->cbFormat + 1) & ~1u);
    uint32_t hdrlSize = 4 + 8 + sizeof(MAINAVIHEADER) + 8 + strlSize;
    uint32_t scale = si->dwScale > 0 ? si->dwScale : 1, rate = si->dwRate > 0 ? si->dwRate : 1;
    MAINAVIHEADER mh;
    AVISTREAMHEADER sh;
    memset(&mh, 0, sizeof mh);
    memset(&sh, 0, sizeof sh);
    mh.dwMicroSecPerFrame = (uint32_t)(1000000.0 * scale / rate);
    mh.dwMaxBytesPerSec = (uint32_t)((double)f->maxChunk * rate / scale);
    mh.dwFlags = AVIF_HASINDEX;
    mh.dwTotalFrames = f->frames;
    mh.dwStreams = 1;
    mh.dwSuggestedBufferSize = (uint32_t)si->dwSuggestedBufferSize > f->maxChunk ? (uint32_t)si->dwSuggestedBufferSize : f->maxChunk;
    mh.dwWidth = bi ? (uint32_t)bi->biWidth : si->right - si->left;
    mh.dwHeight = bi ? (uint32_t)abs(bi->biHeight) : si->bottom - si->top;
    sh.fccType = si->fccType;
    sh.fccHandler = si->fccHandler;
    sh.dwFlags = si->dwFlags;
    sh.wPriority = si->wPriority;
    sh.wLanguage = si->wLanguage;
    sh.dwInitialFrames = si->dwInitialFrames;
    sh.dwScale = scale;
    sh.dwRate = rate;
    sh.dwStart = si->dwStart;
    sh.dwLength = f->frames;
    sh.dwSuggestedBufferSize = mh.dwSuggestedBufferSize;
    sh.dwQuality = si->dwQuality;
    sh.dwSampleSize = si->dwSampleSize;
    sh.left = (int16_t)si->left;
    sh.top = (int16_t)si->top;
    sh.right = (int16_t)si->right;
    sh.bottom = (int16_t)si->bottom;

    fseek(f->fp, 0, SEEK_SET);
    put32(f->fp, FCC('R', 'I', 'F', 'F')); put32(f->fp, riffSize); put32(f->fp, FCC('A', 'V', 'I', ' '));
    put32(f->fp, FCC('L', 'I', 'S', 'T')); put32(f->fp, hdrlSize); put32(f->fp, FCC('h', 'd', 'r', 'l'));
    put32(f->fp, FCC('a', 'v', 'i', 'h')); put32(f->fp, sizeof mh); fwrite(&mh, sizeof mh, 1, f->fp);
    put32(f->fp, FCC('L', 'I', 'S', 'T')); put32(f->fp, strlSize); put32(f->fp, FCC('s', 't', 'r', 'l'));
    put32(f->fp, FCC('s', 't', 'r', 'h')); put32(f->fp, sizeof sh); fwrite(&sh, sizeof sh, 1, f->fp);
    put32(f->fp, FCC('s', 't', 'r', 'f')); put32(f->fp, f->cbFormat);
    if (f->cbFormat > 0) fwrite(f->format, f->cbFormat, 1, f->fp);
    if (f->cbFormat & 1) fputc(0, f->fp);
    put32(f->fp, FCC('L', 'I', 'S', 'T')); put32(f->fp, moviSize); put32(f->fp, FCC('m', 'o', 'v', 'i'));
    f->moviPos = ftell(f->fp) - 4;
}

/* Writes the index after the frames and rewrites the headers with the final counts and sizes. */
static int finish_file(AVIFILE *f)
{
    long end, moviEnd;
    int ok;
    if (!f->started)
    {
        write_headers(f, 0, 4);
        f->started = 1;
    }
    fseek(f->fp, 0, SEEK_END);
    moviEnd = ftell(f->fp);
    put32(f->fp, FCC('i', 'd', 'x', '1'));
    put32(f->fp, f->indexCount * sizeof(AVIINDEXENTRY));
    if (f->indexCount > 0) fwrite(f->index, sizeof(AVIINDEXENTRY), f->indexCount, f->fp);
    end = ftell(f->fp);
    write_headers(f, (uint32_t)(end - 8), (uint32_t)(moviEnd - f->moviPos));
    ok = !ferror(f->fp) && !f->failed;
    return fclose(f->fp) == 0 && ok ? 0 : AVIERR_FILEWRITE;
}

static int release_file(AVIFILE *f)
{
    int hr = 0;
    if (--f->refs > 0) return f->refs;
    hr = finish_file(f);
    free(f->format);
    free(f->index);
    free(f);
    return hr;
}

static int init_count;

void AVIFileInit(void)
{
    init_count++;
}

void AVIFileExit(void)
{
    if (init_count > 0) init_count--;
}

int32_t AVIFileOpen(AVIFILE **ppfile, const char *szFile, int32_t uMode, int32_t pclsidHandler)
{
    AVIFILE *f;
    (void)pclsidHandler;
    if (!ppfile || !szFile) return AVIERR_BADPARAM;
    *ppfile = NULL;
    /* Only new files are written; reading or editing an existing AVI is not stood in for. */
    if (!(uMode & OF_CREATE) || !(uMode & (OF_WRITE | OF_READWRITE))) return AVIERR_UNSUPPORTED;
    f = calloc(1, sizeof *f);
    if (!f) return AVIERR_MEMORY;
    f->fp = fopen(szFile, "w+b");
    if (!f->fp)
    {
        free(f);
        return AVIERR_FILEOPEN;
    }
    f->refs = 1;
    *ppfile = f;
    return 0;
}

int32_t AVIFileRelease(AVIFILE *f)
{
    return f ? release_file(f) : AVIERR_BADHANDLE;
}

int32_t AVIFileCreateStream(AVIFILE *f, AVISTREAM **ppavi, AVISTREAMINFO *psi)
{
    AVISTREAM *s;
    if (!ppavi) return AVIERR_BADPARAM;
    *ppavi = NULL;
    if (!f) return AVIERR_BADHANDLE;
    if (!psi) return AVIERR_BADPARAM;
    /* One video stream per file. */
    if (f->stream || (uint32_t)psi->fccType != FCC('v', 'i', 'd', 's')) return AVIERR_UNSUPPORTED;
    s = calloc(1, sizeof *s);
    if (!s) return AVIERR_MEMORY;
    s->refs = 1;
    s->file = f;
    f->refs++;
    f->info = *psi;
    f->stream = s;
    *ppavi = s;
    return 0;
}

/* The file stream a stream writes to, through any compressed streams. */
static AVIFILE *target(AVISTREAM *s)
{
    while (s && s->source) s = s->source;
    return s ? s->file : NULL;
}

int32_t AVIMakeCompressedStream(AVISTREAM **ppsCompressed, AVISTREAM *ps, AVICOMPRESSOPTIONS *lpOptions, int32_t pclsidHandler)
{
    AVISTREAM *c;
    (void)pclsidHandler;
    if (!ppsCompressed) return AVIERR_BADPARAM;
    *ppsCompressed = NULL;
    if (!ps || !lpOptions) return AVIERR_BADPARAM;
    /* Full frames, uncompressed, is the only compressor there is. */
    if (lpOptions->fccHandler != 0 && lpOptions->fccHandler != FCC('D', 'I', 'B', ' ')) return AVIERR_NOCOMPRESSOR;
    c = calloc(1, sizeof *c);
    if (!c) return AVIERR_MEMORY;
    c->refs = 1;
    c->source = ps;
    ps->refs++;
    *ppsCompressed = c;
    return 0;
}

int32_t AVIStreamRelease(AVISTREAM *s)
{
    AVISTREAM *source;
    AVIFILE *file;
    if (!s) return 0;
    if (--s->refs > 0) return s->refs;
    source = s->source;
    file = s->file;
    if (file && file->stream == s) file->stream = NULL;
    free(s);
    if (source) AVIStreamRelease(source);
    if (file) release_file(file);
    return 0;
}

int32_t AVIStreamSetFormat(AVISTREAM *s, int32_t lPos, BITMAPINFOHEADER *lpFormat, int32_t cbFormat)
{
    AVIFILE *f = target(s);
    (void)lPos;
    if (!f) return AVIERR_BADHANDLE;
    if (!lpFormat || cbFormat < (int32_t)sizeof(BITMAPINFOHEADER)) return AVIERR_BADFORMAT;
    /* The format heads the file, so it is fixed once frames are written. */
    if (f->started) return AVIERR_UNSUPPORTED;
    free(f->format);
    f->format = malloc((size_t)cbFormat);
    if (!f->format) return AVIERR_MEMORY;
    memcpy(f->format, lpFormat, (size_t)cbFormat);
    f->cbFormat = (uint32_t)cbFormat;
    return 0;
}

static int add_index(AVIFILE *f, uint32_t offset, uint32_t length, uint32_t flags)
{
    if (f->indexCount == f->indexCap)
    {
        uint32_t cap = f->indexCap ? f->indexCap * 2 : 64;
        AVIINDEXENTRY *grown = realloc(f->index, cap * sizeof(AVIINDEXENTRY));
        if (!grown) return 0;
        f->index = grown;
        f->indexCap = cap;
    }
    f->index[f->indexCount].ckid = FCC('0', '0', 'd', 'b');
    f->index[f->indexCount].dwFlags = flags;
    f->index[f->indexCount].dwChunkOffset = offset;
    f->index[f->indexCount].dwChunkLength = length;
    f->indexCount++;
    return 1;
}

/* plSampWritten and plBytesWritten are declared as ints by AVIConverter and passed as 0: unused. */
int32_t AVIStreamWrite(AVISTREAM *s, int32_t lStart, int32_t lSamples, void *lpBuffer, int32_t cbBuffer,
                       int32_t dwFlags, int32_t plSampWritten, int32_t plBytesWritten)
{
    AVIFILE *f = target(s);
    (void)dwFlags; (void)plSampWritten; (void)plBytesWritten;
    if (!f) return AVIERR_BADHANDLE;
    if (!f->format) return AVIERR_BADFORMAT;
    if (cbBuffer < 0 || lSamples < 0 || (cbBuffer > 0 && !lpBuffer)) return AVIERR_BADPARAM;
    if (lStart < 0) lStart = (int32_t)f->frames;
    /* Frames go on at the end; a gap before lStart is filled with empty (dropped) frames. */
    if ((uint32_t)lStart < f->frames) return AVIERR_UNSUPPORTED;
    if (!f->started)
    {
        write_headers(f, 0, 0);
        f->started = 1;
    }
    fseek(f->fp, 0, SEEK_END);
    while (f->frames < (uint32_t)lStart)
    {
        if (!add_index(f, (uint32_t)(ftell(f->fp) - f->moviPos), 0, 0)) return AVIERR_MEMORY;
        put32(f->fp, FCC('0', '0', 'd', 'b'));
        put32(f->fp, 0);
        f->frames++;
    }
    /* Uncompressed frames are all key frames. */
    if (!add_index(f, (uint32_t)(ftell(f->fp) - f->moviPos), (uint32_t)cbBuffer, AVIIF_KEYFRAME)) return AVIERR_MEMORY;
    put32(f->fp, FCC('0', '0', 'd', 'b'));
    put32(f->fp, (uint32_t)cbBuffer);
    if (cbBuffer > 0 && fwrite(lpBuffer, (size_t)cbBuffer, 1, f->fp) != 1) f->failed = 1;
    if (cbBuffer & 1) fputc(0, f->fp);
    if ((uint32_t)cbBuffer > f->maxChunk) f->maxChunk = (uint32_t)cbBuffer;
    f->frames += (uint32_t)lSamples;
    return f->failed ? AVIERR_FILEWRITE : 0;
}

/* The codec dialog on Windows: here it chooses full frames, uncompressed, and answers OK. The
 * quality offered is kept and no format or parameter buffers are allocated. */
int32_t AVISaveOptions(void *hwnd, uint32_t uiFlags, int32_t nStreams, AVISTREAM **ppavi, AVICOMPRESSOPTIONS **plpOptions)
{
    int32_t i;
    (void)hwnd; (void)uiFlags; (void)ppavi;
    if (nStreams <= 0 || !plpOptions) return 0;
    for (i = 0; i < nStreams; i++)
        if (!plpOptions[i]) return 0;
    for (i = 0; i < nStreams; i++)
    {
        AVICOMPRESSOPTIONS *o = plpOptions[i];
        o->fccType = FCC('v', 'i', 'd', 's');
        o->fccHandler = FCC('D', 'I', 'B', ' ');
        o->dwKeyFrameEvery = 0;
        o->dwBytesPerSecond = 0;
        o->dwFlags = 0;
        o->dwInterleaveEvery = 0;
    }
    return 1;
}

/* AVISaveOptions allocates no buffers here, so there is nothing to free. */
int64_t AVISaveOptionsFree(int32_t nStreams, AVICOMPRESSOPTIONS **plpOptions)
{
    (void)nStreams; (void)plpOptions;
    return 0;
}
