/* Stand-in code written for this project, shared by the stand-ins for vxJPG.dll and vxGeckoCore.dll:
   JPEG encode/decode through libjpeg, and the .mjpg file, which both the recorder core writes and the
   player reads. The .mjpg format (all integers little-endian 32-bit):
     header  : "MJPG", u32 version (1), i32 capture rate, i32 playback rate      (16 bytes)
     records : u32 length, then `length` bytes of one complete JPEG image, repeated.
   The reader scans the records at open to build an offset index; a truncated last record is dropped,
   so a recording cut short still plays. APP1 in a JPEG carries a NUL-terminated text. */
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <setjmp.h>
#include <sys/stat.h>
#include <jpeglib.h>
#include "vxshared.h"

typedef struct { struct jpeg_error_mgr pub; jmp_buf jb; } ERRMGR;
static void err_exit(j_common_ptr c) { longjmp(((ERRMGR*)c->err)->jb, 1); }
static void err_silent(j_common_ptr c, int lvl) { (void)c; (void)lvl; }

int jpg_encode(const uint8_t* src, int w, int pitch, int h, int ct, int qual, const char* app1, int napp1,
               uint8_t** out, int* nout)
{
    struct jpeg_compress_struct c; ERRMGR e; unsigned char* buf = NULL; unsigned long n = 0;
    if (!src || w <= 0 || h <= 0 || !out || !nout || pitch < w * (ct == JCT_Y8 ? 1 : 3)) return RC_INVALIDPARAM;
    c.err = jpeg_std_error(&e.pub); e.pub.error_exit = err_exit; e.pub.emit_message = err_silent;
    if (setjmp(e.jb)) { jpeg_destroy_compress(&c); free(buf); return RC_ERR; }
    jpeg_create_compress(&c);
    jpeg_mem_dest(&c, &buf, &n);
    c.image_width = w; c.image_height = h;
    c.input_components = ct == JCT_Y8 ? 1 : 3;
    c.in_color_space = ct == JCT_Y8 ? JCS_GRAYSCALE : ct == JCT_RGB24 ? JCS_RGB : JCS_EXT_BGR;
    jpeg_set_defaults(&c);
    jpeg_set_quality(&c, qual < 1 ? 1 : qual > 100 ? 100 : qual, TRUE);
    jpeg_start_compress(&c, TRUE);
    if (app1 && napp1 > 0) jpeg_write_marker(&c, JPEG_APP0 + 1, (const JOCTET*)app1, napp1 > 65533 ? 65533 : napp1);
    while (c.next_scanline < c.image_height) {
        JSAMPROW row = (JSAMPROW)(src + (size_t)c.next_scanline * pitch);
        jpeg_write_scanlines(&c, &row, 1);
    }
    jpeg_finish_compress(&c);
    jpeg_destroy_compress(&c);
    *out = buf; *nout = (int)n;
    return RC_OK;
}

/* copies the first APP1 text into app1 (capacity *napp1, NULL for none); *napp1 = text bytes incl. NUL */
static void get_app1(struct jpeg_decompress_struct* d, char* app1, int* napp1)
{
    jpeg_saved_marker_ptr m;
    if (!napp1) return;
    for (m = d->marker_list; m && m->marker != JPEG_APP0 + 1; m = m->next) {}
    int len = m ? (int)strnlen((const char*)m->data, m->data_length) : 0;
    if (app1 && *napp1 > 0) {
        int k = len < *napp1 - 1 ? len : *napp1 - 1;
        if (k > 0) memcpy(app1, m->data, k);
        app1[k] = 0;
    }
    *napp1 = m ? len + 1 : 0;
}

static int open_dec(struct jpeg_decompress_struct* d, ERRMGR* e, const uint8_t* jpg, int n)
{
    d->err = jpeg_std_error(&e->pub); e->pub.error_exit = err_exit; e->pub.emit_message = err_silent;
    jpeg_create_decompress(d);
    jpeg_mem_src(d, (const unsigned char*)jpg, n);
    jpeg_save_markers(d, JPEG_APP0 + 1, 0xFFFF);
    return jpeg_read_header(d, TRUE);
}

int jpg_info(const uint8_t* jpg, int n, int* w, int* h, int* comps, int* napp1)
{
    struct jpeg_decompress_struct d; ERRMGR e;
    if (!jpg || n <= 0) return RC_INVALIDPARAM;
    if (setjmp(e.jb)) { jpeg_destroy_decompress(&d); return RC_INVALIDIMG; }
    open_dec(&d, &e, jpg, n);
    *w = d.image_width; *h = d.image_height; *comps = d.num_components;
    get_app1(&d, NULL, napp1);
    jpeg_destroy_decompress(&d);
    return RC_OK;
}

int jpg_decode(const uint8_t* jpg, int n, uint8_t* dst, int w, int pitch, int h, int ct, char* app1, int* napp1)
{
    struct jpeg_decompress_struct d; ERRMGR e;
    if (!jpg || n <= 0 || !dst || ct < JCT_Y8 || ct > JCT_BGR24) return RC_INVALIDPARAM;
    if (setjmp(e.jb)) { jpeg_destroy_decompress(&d); return RC_INVALIDIMG; }
    open_dec(&d, &e, jpg, n);
    if ((int)d.image_width != w || (int)d.image_height != h) { jpeg_destroy_decompress(&d); return RC_INCOMPATIBLEIMG; }
    if (pitch < w * (ct == JCT_Y8 ? 1 : 3)) { jpeg_destroy_decompress(&d); return RC_INVALIDPARAM; }
    get_app1(&d, app1, napp1);
    d.out_color_space = ct == JCT_Y8 ? JCS_GRAYSCALE : ct == JCT_RGB24 ? JCS_RGB : JCS_EXT_BGR;
    jpeg_start_decompress(&d);
    while (d.output_scanline < d.output_height) {
        JSAMPROW row = dst + (size_t)d.output_scanline * pitch;
        jpeg_read_scanlines(&d, &row, 1);
    }
    jpeg_finish_decompress(&d);
    jpeg_destroy_decompress(&d);
    return RC_OK;
}

int mjpg_open_write(MJPGFILE* m, const char* path, int capRate, int playRate)
{
    int32_t hd[4] = { 0, 1, capRate, playRate };
    mjpg_close(m);
    if (!path || !(m->f = fopen(path, "wb"))) return RC_FILEERROR;
    memcpy(hd, "MJPG", 4);
    m->writing = 1;
    return fwrite(hd, 4, 4, m->f) == 4 ? RC_OK : RC_FILEERROR;
}

int mjpg_write(MJPGFILE* m, const void* jpg, int n)
{
    uint32_t len = (uint32_t)n;
    if (!m->f || !m->writing) return RC_NOTINIT;
    if (!jpg || n <= 0) return RC_INVALIDPARAM;
    if (fwrite(&len, 4, 1, m->f) != 1 || fwrite(jpg, 1, n, m->f) != (size_t)n) return RC_FILEERROR;
    m->count++;
    return RC_OK;
}

int mjpg_open_read(MJPGFILE* m, const char* path)
{
    int32_t hd[4]; uint32_t len; struct stat st; long pos = 16;
    mjpg_close(m);
    if (!path || !(m->f = fopen(path, "rb"))) return RC_FILEERROR;
    if (fstat(fileno(m->f), &st) || fread(hd, 4, 4, m->f) != 4 || memcmp(hd, "MJPG", 4)) { mjpg_close(m); return RC_INVALIDFILE; }
    while (fseek(m->f, pos, SEEK_SET) == 0 && fread(&len, 4, 1, m->f) == 1 && len > 0 && pos + 4 + (long)len <= st.st_size) {
        if (m->count == m->cap) {
            m->cap = m->cap ? m->cap * 2 : 256;
            m->off = realloc(m->off, m->cap * sizeof(long)); m->len = realloc(m->len, m->cap * sizeof(int));
        }
        m->off[m->count] = pos + 4; m->len[m->count++] = (int)len;
        pos += 4 + (long)len;
    }
    return RC_OK;
}

int mjpg_read(MJPGFILE* m, uint8_t** out, int* n)
{
    if (!m->f || m->writing) return RC_NOTINIT;
    if (m->cur < 0 || m->cur >= m->count) return RC_ENDOFFILE;
    uint8_t* b = malloc(m->len[m->cur]);
    if (!b) return RC_ERR;
    if (fseek(m->f, m->off[m->cur], SEEK_SET) || fread(b, 1, m->len[m->cur], m->f) != (size_t)m->len[m->cur]) { free(b); return RC_FILEERROR; }
    *out = b; *n = m->len[m->cur];
    return RC_OK;
}

int mjpg_seek(MJPGFILE* m, int frame)
{
    if (!m->f || m->writing) return RC_NOTINIT;
    if (frame < 0) return RC_INVALIDPARAM;
    if (frame >= m->count) return RC_ENDOFFILE;
    m->cur = frame;
    return RC_OK;
}

void mjpg_close(MJPGFILE* m)
{
    if (m->f) fclose(m->f);
    free(m->off); free(m->len);
    memset(m, 0, sizeof *m);
}
