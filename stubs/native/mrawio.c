/* Stand-in code written for this project, shared by the stand-ins for vxMRAW.dll and vxGeckoCore.dll:
   the .mraw file, which both the recorder core writes and the player reads. Format (little-endian 32-bit):
     header  : "MRAW", u32 version (1), i32 0, i32 0                               (16 bytes)
     records : i32 Width, Height, Pitch, CT (Gecko.RawImages.COLORTYPE), Channels, u32 bytes (= Pitch*Height),
               then `bytes` bytes of pixel rows, repeated.
   MONOCHROME and BAYER* are 1 byte/pixel, RGB is 3 bytes/pixel in R,G,B order, RGB16 is 3 x u16 (R,G,B).
   The reader scans the records at open (a truncated last record is dropped). */
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include "vxshared.h"

int mraw_open_write(MRAWFILE* m, const char* path)
{
    int32_t hd[4] = { 0, 1, 0, 0 };
    mraw_close(m);
    if (!path || !(m->f = fopen(path, "wb"))) return RC_FILEERROR;
    memcpy(hd, "MRAW", 4);
    m->writing = 1;
    return fwrite(hd, 4, 4, m->f) == 4 ? RC_OK : RC_FILEERROR;
}

int mraw_write(MRAWFILE* m, const RAWFRAME* fr)
{
    if (!m->f || !m->writing) return RC_NOTINIT;
    if (!fr || !fr->pData || fr->Width <= 0 || fr->Height <= 0 || fr->CT < BAYERGB || fr->CT > RGB16 ||
        fr->Pitch < fr->Width * (fr->CT == RGB16 ? 6 : fr->CT == RGB ? 3 : 1)) return RC_INVALIDPARAM;
    int32_t rec[6] = { fr->Width, fr->Height, fr->Pitch, fr->CT, fr->Channels, fr->Pitch * fr->Height };
    if (fwrite(rec, 4, 6, m->f) != 6 || fwrite(fr->pData, 1, rec[5], m->f) != (size_t)rec[5]) return RC_FILEERROR;
    m->count++;
    return RC_OK;
}

int mraw_open_read(MRAWFILE* m, const char* path)
{
    int32_t hd[6]; struct stat st; long pos = 16;
    mraw_close(m);
    if (!path || !(m->f = fopen(path, "rb"))) return RC_FILEERROR;
    if (fstat(fileno(m->f), &st) || fread(hd, 4, 4, m->f) != 4 || memcmp(hd, "MRAW", 4)) { mraw_close(m); return RC_INVALIDFILE; }
    while (fseek(m->f, pos, SEEK_SET) == 0 && fread(hd, 4, 6, m->f) == 6 && hd[0] > 0 && hd[1] > 0 &&
           hd[5] == hd[2] * hd[1] && pos + 24 + (long)hd[5] <= st.st_size) {
        if (m->count == m->cap) { m->cap = m->cap ? m->cap * 2 : 256; m->off = realloc(m->off, m->cap * sizeof(long)); }
        m->off[m->count++] = pos;
        pos += 24 + (long)hd[5];
    }
    return RC_OK;
}

int mraw_read(MRAWFILE* m, RAWFRAME* fr)
{
    int32_t r[6];
    if (!m->f || m->writing) return RC_NOTINIT;
    if (!fr) return RC_INVALIDPARAM;
    if (m->cur < 0 || m->cur >= m->count) return RC_ENDOFFILE;
    if (fseek(m->f, m->off[m->cur], SEEK_SET) || fread(r, 4, 6, m->f) != 6) return RC_FILEERROR;
    uint8_t* b = malloc(r[5]);
    if (!b) return RC_ERR;
    if (fread(b, 1, r[5], m->f) != (size_t)r[5]) { free(b); return RC_FILEERROR; }
    fr->pData = b; fr->Width = r[0]; fr->Height = r[1]; fr->Pitch = r[2]; fr->CT = r[3]; fr->Channels = r[4];
    return RC_OK;
}

int mraw_seek(MRAWFILE* m, int frame)
{
    if (!m->f || m->writing) return RC_NOTINIT;
    if (frame < 0) return RC_INVALIDPARAM;
    if (frame >= m->count) return RC_ENDOFFILE;
    m->cur = frame;
    return RC_OK;
}

void mraw_close(MRAWFILE* m)
{
    if (m->f) fclose(m->f);
    free(m->off);
    memset(m, 0, sizeof *m);
}
