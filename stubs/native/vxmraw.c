/* Stand-in for vxMRAW.dll, written for this project from the P/Invokes in 008_ZENNERIO/src/MRAW.cs:
   .mraw raw-frame files (format: see mrawio.c), read with a current frame that only the Seek calls
   move; ReadFrame hands back a malloc'd copy that DestroyFrame frees. */
#include <stdlib.h>
#include "vxshared.h"

#define MRAW_MAGIC 0x4D524157
typedef struct { int magic; MRAWFILE mf; } MH;
#define CHECK(h) if (!(h) || ((MH*)(h))->magic != MRAW_MAGIC) return RC_INVALIDHANDLE
#define MF(h) (&((MH*)(h))->mf)

EXPORT int vxMRAWInit(void** ph)
{
    if (!ph) return RC_INVALIDPARAM;
    MH* m = calloc(1, sizeof(MH));
    if (!m) return RC_ERRINIT;
    m->magic = MRAW_MAGIC; *ph = m;
    return RC_OK;
}
EXPORT void vxMRAWDestroy(void* h)
{
    if (!h || ((MH*)h)->magic != MRAW_MAGIC) return;
    mraw_close(MF(h)); ((MH*)h)->magic = 0; free(h);
}
EXPORT void vxMRAWDestroyFrame(RAWFRAME* f) { if (f) { free(f->pData); f->pData = NULL; } }
EXPORT int vxMRAWOpenFileForWriting(void* h, const char* path) { CHECK(h); return mraw_open_write(MF(h), path); }
EXPORT int vxMRAWWriteNextFrame(void* h, const RAWFRAME* f) { CHECK(h); return mraw_write(MF(h), f); }
EXPORT int vxMRAWOpenFileForReading(void* h, const char* path, int* nFrames)
{
    CHECK(h);
    int r = mraw_open_read(MF(h), path);
    if (!r && nFrames) *nFrames = MF(h)->count;
    return r;
}
EXPORT int vxMRAWCloseFile(void* h) { CHECK(h); mraw_close(MF(h)); return RC_OK; }
EXPORT int vxMRAWReadFrame(void* h, RAWFRAME* f) { CHECK(h); return mraw_read(MF(h), f); }
EXPORT int vxMRAWSeekAbsoluteFrame(void* h, int f) { CHECK(h); return mraw_seek(MF(h), f); }
EXPORT int vxMRAWSeekRelativeFrame(void* h, int k) { CHECK(h); return mraw_seek(MF(h), MF(h)->cur + k); }
EXPORT int vxMRAWSeekNextFrame(void* h) { CHECK(h); return mraw_seek(MF(h), MF(h)->cur + 1); }
