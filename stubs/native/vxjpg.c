/* Stand-in for vxJPG.dll, written for this project from the P/Invokes in 007_ZENNERIO/src/JPG.cs:
   JPEG encode/decode (libjpeg) and .mjpg files (format: see jpgcodec.c). One handle holds at most one
   open file, read or written; reading uses a current frame that only the Seek calls move. */
#include <stdlib.h>
#include <string.h>
#include "vxshared.h"

#define JPG_MAGIC 0x4A504748
typedef struct { int magic; MJPGFILE mf; } JH;
#define CHECK(h) if (!(h) || ((JH*)(h))->magic != JPG_MAGIC) return RC_INVALIDHANDLE
#define MF(h) (&((JH*)(h))->mf)

EXPORT int vxJPGInit(void** ph)
{
    if (!ph) return RC_INVALIDPARAM;
    JH* j = calloc(1, sizeof(JH));
    if (!j) return RC_ERRINIT;
    j->magic = JPG_MAGIC; *ph = j;
    return RC_OK;
}
EXPORT void vxJPGDestroy(void* h)
{
    if (!h || ((JH*)h)->magic != JPG_MAGIC) return;
    mjpg_close(MF(h)); ((JH*)h)->magic = 0; free(h);
}
EXPORT void vxJPGDestroyBuffer(void* buf) { free(buf); }

static int conv(void* h, const void* in, int w, int p, int ht, void** out, int* n, int q, const char* a, int na, int ct)
{
    CHECK(h);
    if (!out || !n) return RC_INVALIDPARAM;
    return jpg_encode(in, w, p, ht, ct, q, a, na, (uint8_t**)out, n);
}
EXPORT int vxJPGConvertY8ToJPG(void* h, const void* in, int w, int p, int ht, void** out, int* n, int q, const char* a, int na)
{ return conv(h, in, w, p, ht, out, n, q, a, na, JCT_Y8); }
EXPORT int vxJPGConvertBGRToJPG(void* h, const void* in, int w, int p, int ht, void** out, int* n, int q, const char* a, int na)
{ return conv(h, in, w, p, ht, out, n, q, a, na, JCT_BGR24); }

EXPORT int vxJPGDecompressInfo(void* h, const void* jpg, int n, int* w, int* p, int* ht, int* ct, int* napp1)
{
    int c, r;
    CHECK(h);
    if (!w || !p || !ht || !ct) return RC_INVALIDPARAM;
    if ((r = jpg_info(jpg, n, w, ht, &c, napp1))) return r;
    *ct = c == 1 ? JCT_Y8 : JCT_BGR24;
    *p = (*w * (c == 1 ? 1 : 3) + 3) & ~3;
    return RC_OK;
}
EXPORT int vxJPGDecompressToBuffer(void* h, const void* jpg, int n, void* dib, int w, int p, int ht, int ct, char* app1, int* napp1)
{
    CHECK(h);
    return jpg_decode(jpg, n, dib, w, p, ht, ct, app1, napp1);
}
EXPORT int vxJPGDecompress(void* h, const void* jpg, int n, void** dib, int* w, int* p, int* ht, int* ct, char* app1, int* napp1)
{
    int r = vxJPGDecompressInfo(h, jpg, n, w, p, ht, ct, NULL);
    if (r) return r;
    if (!dib || !(*dib = malloc((size_t)*p * *ht))) return RC_INVALIDPARAM;
    if ((r = jpg_decode(jpg, n, *dib, *w, *p, *ht, *ct, app1, napp1))) { free(*dib); *dib = NULL; }
    return r;
}

EXPORT int vxMJPGOpenFileForWritingEx(void* h, const char* path, int cap, int play) { CHECK(h); return mjpg_open_write(MF(h), path, cap, play); }
EXPORT int vxMJPGOpenFileForWriting(void* h, const char* path) { return vxMJPGOpenFileForWritingEx(h, path, 25, 25); }
EXPORT int vxMJPGWriteNextFrame(void* h, const void* jpg, int n) { CHECK(h); return mjpg_write(MF(h), jpg, n); }
EXPORT int vxMJPGOpenFileForReading(void* h, const char* path, int* nFrames)
{
    CHECK(h);
    int r = mjpg_open_read(MF(h), path);
    if (!r && nFrames) *nFrames = MF(h)->count;
    return r;
}
EXPORT int vxMJPGCloseFile(void* h) { CHECK(h); mjpg_close(MF(h)); return RC_OK; }
EXPORT int vxMJPGReadFrame(void* h, void** jpg, int* n) { CHECK(h); if (!jpg || !n) return RC_INVALIDPARAM; return mjpg_read(MF(h), (uint8_t**)jpg, n); }
EXPORT int vxMJPGSeekAbsoluteFrame(void* h, int f) { CHECK(h); return mjpg_seek(MF(h), f); }
EXPORT int vxMJPGSeekRelativeFrame(void* h, int k) { CHECK(h); return mjpg_seek(MF(h), MF(h)->cur + k); }
EXPORT int vxMJPGSeekNextFrame(void* h) { CHECK(h); return mjpg_seek(MF(h), MF(h)->cur + 1); }
