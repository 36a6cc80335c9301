/* Stand-in for vxGeckoCore.dll, written for this project from the vxGecko* P/Invokes in
   005_ZENNERIO/src/GeckoRecorder.cs: the recorder core. Outputs per codec (Start uses the file name as
   given, it appends no extension):
     0 "Motion JPEG (AVI)" and -1 VX_CODEC_MJPG : RIFF AVI, one JPEG per '00dc' chunk, idx1 index;
     1 "Uncompressed (AVI)"                     : RIFF AVI, 24-bit bottom-up BGR DIB per '00db' chunk;
     -4 VX_GECKO_MJPG : .mjpg (jpgcodec.c);  -5 VX_GECKO_MRAW : .mraw (mrawio.c), MONOCHROME or RGB frames;
     -6 / -7 images   : one BMP / JPG file per frame, "<name less .bmp/.jpg>_000000.bmp" and on;
     -2 MPG2 / -3 H264: not available (SetCodecIndex returns INVALIDPARAM).
   AddBayerFrame takes GeckoRecorder.VXGK_DEBAYER_MODE (0 HALF, 1 FULL_OPENCV, 2 FULL_RAW, 3 AHD), an RG sensor.
   Video streams and JPG buffers use the buffer quality, JPG images the file quality.
   Handles live in a table, so Destroy accepts NULL and a handle already destroyed. */
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include <unistd.h>
#include <pthread.h>
#include <sys/time.h>
#include "vxshared.h"

enum { GK_OK, GK_ERR, GK_NOTINIT, GK_INVALIDHANDLE, GK_INVALIDIMG, GK_INVALIDPARAM, GK_BADALLOC,
       GK_WRITEACCESSDENIED = 12 };
enum { C_AVIMJPG = 0, C_AVIRAW = 1, C_MJPG = -1, C_GMJPG = -4, C_GMRAW = -5, C_BMP = -6, C_JPG = -7 };
static const char* CODECS[] = { "Motion JPEG (AVI)", "Uncompressed (AVI)" };
#define NCODECS 2
#define JBUF_MAGIC 0x4A425546

typedef struct { int magic, w, h, planes, n; uint8_t* data; } JPGBUF;
typedef struct {
    pthread_mutex_t lk;
    int codec, qBuf, qFile, started, fps, w, h, frames;
    time_t tStart;
    FILE* avi; long moviPos, posTotal, posLength; uint32_t* idx; int idxCap;
    MJPGFILE mj; MRAWFILE mr;
    char base[4096];
    CVBIMAGE* rgb;
} GK;

static GK* tab[1024];   /* every Form1 creates one core per camera slot (16); tests run several in one process */
static pthread_mutex_t tlk = PTHREAD_MUTEX_INITIALIZER;
static GK* find(void* h)
{
    GK* g = NULL;
    pthread_mutex_lock(&tlk);
    for (int i = 0; h && i < 1024; i++) if (tab[i] == h) g = h;
    pthread_mutex_unlock(&tlk);
    return g;
}
#define GET(h) GK* g = find(h); if (!g) return GK_INVALIDHANDLE

/* ---- 5x7 font, ASCII 32..126, 5 columns per glyph, bit 0 = top row ---- */
static const uint8_t FONT[95][5] = {
{0,0,0,0,0},{0,0,0x5F,0,0},{0,7,0,7,0},{0x14,0x7F,0x14,0x7F,0x14},{0x24,0x2A,0x7F,0x2A,0x12},{0x23,0x13,8,0x64,0x62},
{0x36,0x49,0x55,0x22,0x50},{0,5,3,0,0},{0,0x1C,0x22,0x41,0},{0,0x41,0x22,0x1C,0},{8,0x2A,0x1C,0x2A,8},{8,8,0x3E,8,8},
{0,0x50,0x30,0,0},{8,8,8,8,8},{0,0x60,0x60,0,0},{0x20,0x10,8,4,2},{0x3E,0x51,0x49,0x45,0x3E},{0,0x42,0x7F,0x40,0},
{0x42,0x61,0x51,0x49,0x46},{0x21,0x41,0x45,0x4B,0x31},{0x18,0x14,0x12,0x7F,0x10},{0x27,0x45,0x45,0x45,0x39},
{0x3C,0x4A,0x49,0x49,0x30},{1,0x71,9,5,3},{0x36,0x49,0x49,0x49,0x36},{6,0x49,0x49,0x29,0x1E},{0,0x36,0x36,0,0},
{0,0x56,0x36,0,0},{0,8,0x14,0x22,0x41},{0x14,0x14,0x14,0x14,0x14},{0x41,0x22,0x14,8,0},{2,1,0x51,9,6},
{0x32,0x49,0x79,0x41,0x3E},{0x7E,0x11,0x11,0x11,0x7E},{0x7F,0x49,0x49,0x49,0x36},{0x3E,0x41,0x41,0x41,0x22},
{0x7F,0x41,0x41,0x22,0x1C},{0x7F,0x49,0x49,0x49,0x41},{0x7F,9,9,1,1},{0x3E,0x41,0x41,0x51,0x32},{0x7F,8,8,8,0x7F},
{0,0x41,0x7F,0x41,0},{0x20,0x40,0x41,0x3F,1},{0x7F,8,0x14,0x22,0x41},{0x7F,0x40,0x40,0x40,0x40},{0x7F,2,4,2,0x7F},
{0x7F,4,8,0x10,0x7F},{0x3E,0x41,0x41,0x41,0x3E},{0x7F,9,9,9,6},{0x3E,0x41,0x51,0x21,0x5E},{0x7F,9,0x19,0x29,0x46},
{0x46,0x49,0x49,0x49,0x31},{1,1,0x7F,1,1},{0x3F,0x40,0x40,0x40,0x3F},{0x1F,0x20,0x40,0x20,0x1F},{0x7F,0x20,0x18,0x20,0x7F},
{0x63,0x14,8,0x14,0x63},{3,4,0x78,4,3},{0x61,0x51,0x49,0x45,0x43},{0,0,0x7F,0x41,0x41},{2,4,8,0x10,0x20},{0x41,0x41,0x7F,0,0},
{4,2,1,2,4},{0x40,0x40,0x40,0x40,0x40},{0,1,2,4,0},{0x20,0x54,0x54,0x54,0x78},{0x7F,0x48,0x44,0x44,0x38},
{0x38,0x44,0x44,0x44,0x20},{0x38,0x44,0x44,0x48,0x7F},{0x38,0x54,0x54,0x54,0x18},{8,0x7E,9,1,2},{8,0x14,0x54,0x54,0x3C},
{0x7F,8,4,4,0x78},{0,0x44,0x7D,0x40,0},{0x20,0x40,0x44,0x3D,0},{0,0x7F,0x10,0x28,0x44},{0,0x41,0x7F,0x40,0},
{0x7C,4,0x18,4,0x78},{0x7C,8,4,4,0x78},{0x38,0x44,0x44,0x44,0x38},{0x7C,0x14,0x14,0x14,8},{8,0x14,0x14,0x18,0x7C},
{0x7C,8,4,4,8},{0x48,0x54,0x54,0x54,0x20},{4,0x3F,0x44,0x40,0x20},{0x3C,0x40,0x40,0x20,0x7C},{0x1C,0x20,0x40,0x20,0x1C},
{0x3C,0x40,0x30,0x40,0x3C},{0x44,0x28,0x10,0x28,0x44},{0xC,0x50,0x50,0x50,0x3C},{0x44,0x64,0x54,0x4C,0x44},
{0,8,0x36,0x41,0},{0,0,0x7F,0,0},{0,0x41,0x36,8,0},{8,8,0x2A,0x1C,8}};

/* white text on a black band, one line at the top or bottom of the image, clipped */
static void draw_text(CVBIMAGE* im, const char* s, int bottom)
{
    int sc = 1 + im->height / 300, n = (int)strlen(s);
    while (sc > 1 && (n * 6 + 2) * sc > im->width) sc--;
    int ch = 9 * sc, y0 = bottom ? im->height - ch : 0, wpx = (n * 6 + 2) * sc;
    if (y0 < 0) y0 = 0;
    for (int y = y0; y < y0 + ch && y < im->height; y++)
        for (int x = 0; x < wpx && x < im->width; x++) {
            int cx = x / sc - 1, row = (y - y0) / sc - 1, on = 0, c = cx >= 0 ? cx / 6 : -1;
            if (c >= 0 && c < n && cx % 6 < 5 && row >= 0 && row < 7) {
                unsigned char k = s[c];
                on = (FONT[k >= 32 && k < 127 ? k - 32 : '?' - 32][cx % 6] >> row) & 1;
            }
            memset(im->data + (size_t)y * im->pitch + (size_t)x * im->planes, on ? 255 : 0, im->planes);
        }
}

static void fmt_now(char* b, size_t n)
{
    struct timeval tv; struct tm tm;
    gettimeofday(&tv, NULL); localtime_r(&tv.tv_sec, &tm);
    size_t k = strftime(b, n, "%Y-%m-%d %H:%M:%S", &tm);
    snprintf(b + k, n - k, ".%03d", (int)(tv.tv_usec / 1000));
}

/* ---- files ---- */
static void w32(FILE* f, uint32_t v) { fwrite(&v, 4, 1, f); }
static void w16(FILE* f, uint16_t v) { fwrite(&v, 2, 1, f); }
static void fcc(FILE* f, const char* s) { fwrite(s, 1, 4, f); }
static void patch(FILE* f, long pos, uint32_t v) { fseek(f, pos, SEEK_SET); w32(f, v); }

/* rows of a 24-bit bottom-up DIB (mono expanded), row size (w*3+3)&~3 */
static uint8_t* dib24(const CVBIMAGE* im, int* n)
{
    int rb = (im->width * 3 + 3) & ~3;
    uint8_t* d = calloc((size_t)rb, im->height);
    if (!d) return NULL;
    for (int y = 0; y < im->height; y++) {
        const uint8_t* s = im->data + (size_t)(im->height - 1 - y) * im->pitch;
        uint8_t* o = d + (size_t)y * rb;
        if (im->planes == 3) memcpy(o, s, im->width * 3);
        else for (int x = 0; x < im->width; x++) o[3 * x] = o[3 * x + 1] = o[3 * x + 2] = s[x];
    }
    *n = rb * im->height;
    return d;
}

static void bih(FILE* f, int w, int h, int bpp, const char* comp, int size, int ncol)
{
    w32(f, 40); w32(f, w); w32(f, h); w16(f, 1); w16(f, bpp);
    if (comp) fcc(f, comp); else w32(f, 0);
    w32(f, size); w32(f, 2835); w32(f, 2835); w32(f, ncol); w32(f, 0);
}

static int write_bmp(const char* path, const CVBIMAGE* im)
{
    int rb = (im->width * im->planes + 3) & ~3, pal = im->planes == 1 ? 1024 : 0, size = rb * im->height;
    FILE* f = fopen(path, "wb");
    if (!f) return GK_WRITEACCESSDENIED;
    fwrite("BM", 1, 2, f); w32(f, 54 + pal + size); w32(f, 0); w32(f, 54 + pal);
    bih(f, im->width, im->height, im->planes * 8, NULL, size, pal ? 256 : 0);
    for (int i = 0; pal && i < 256; i++) w32(f, i * 0x010101u);
    uint8_t* row = calloc(rb, 1);
    for (int y = im->height - 1; row && y >= 0; y--) {
        memcpy(row, im->data + (size_t)y * im->pitch, im->width * im->planes);
        fwrite(row, 1, rb, f);
    }
    free(row);
    return fclose(f) || !row ? GK_ERR : GK_OK;
}

static int encode(const CVBIMAGE* im, int q, uint8_t** out, int* n)
{
    return jpg_encode(im->data, im->width, im->pitch, im->height, im->planes == 3 ? JCT_BGR24 : JCT_Y8, q, NULL, 0, out, n)
        ? GK_ERR : GK_OK;
}

static int write_bytes(const char* path, const void* d, int n)
{
    FILE* f = fopen(path, "wb");
    if (!f) return GK_WRITEACCESSDENIED;
    size_t k = fwrite(d, 1, n, f);
    return fclose(f) || k != (size_t)n ? GK_ERR : GK_OK;
}

static int write_jpg(const char* path, const CVBIMAGE* im, int q)
{
    uint8_t* j; int n, r = encode(im, q, &j, &n);
    if (r) return r;
    r = write_bytes(path, j, n);
    free(j);
    return r;
}

static int is_jpg_name(const char* p)
{
    const char* e = p ? strrchr(p, '.') : NULL;
    return e && (!strcasecmp(e, ".jpg") || !strcasecmp(e, ".jpeg"));
}

static int avi_begin(GK* g, const char* path)
{
    int mj = g->codec != C_AVIRAW, fps = g->fps > 0 ? g->fps : 25, size = ((g->w * 3 + 3) & ~3) * g->h;
    FILE* f = g->avi = fopen(path, "wb");
    if (!f) return GK_WRITEACCESSDENIED;
    fcc(f, "RIFF"); w32(f, 0); fcc(f, "AVI ");
    fcc(f, "LIST"); w32(f, 192); fcc(f, "hdrl");
    fcc(f, "avih"); w32(f, 56); w32(f, 1000000 / fps); w32(f, 0); w32(f, 0); w32(f, 0x10);
    g->posTotal = ftell(f); w32(f, 0); w32(f, 0); w32(f, 1); w32(f, size); w32(f, g->w); w32(f, g->h);
    for (int i = 0; i < 4; i++) w32(f, 0);
    fcc(f, "LIST"); w32(f, 116); fcc(f, "strl");
    fcc(f, "strh"); w32(f, 56); fcc(f, "vids"); fcc(f, mj ? "MJPG" : "DIB "); w32(f, 0); w32(f, 0); w32(f, 0);
    w32(f, 1); w32(f, fps); w32(f, 0); g->posLength = ftell(f); w32(f, 0); w32(f, size); w32(f, 0xFFFFFFFF); w32(f, 0);
    w16(f, 0); w16(f, 0); w16(f, g->w); w16(f, g->h);
    fcc(f, "strf"); w32(f, 40); bih(f, g->w, g->h, 24, mj ? "MJPG" : NULL, size, 0);
    g->moviPos = ftell(f); fcc(f, "LIST"); w32(f, 0); fcc(f, "movi");
    return ferror(f) ? GK_WRITEACCESSDENIED : GK_OK;
}

static int avi_chunk(GK* g, const void* d, int n)
{
    if (g->frames * 4 + 4 > g->idxCap) {
        g->idxCap = g->idxCap ? g->idxCap * 2 : 4096;
        if (!(g->idx = realloc(g->idx, g->idxCap * sizeof(uint32_t)))) return GK_BADALLOC;
    }
    long pos = ftell(g->avi);
    uint32_t* e = g->idx + g->frames * 4;
    memcpy(e, g->codec == C_AVIRAW ? "00db" : "00dc", 4); e[1] = 0x10; e[2] = pos - g->moviPos - 8; e[3] = n;
    fwrite(e, 4, 1, g->avi); w32(g->avi, n);
    if (fwrite(d, 1, n, g->avi) != (size_t)n) return GK_ERR;
    if (n & 1) fputc(0, g->avi);
    return GK_OK;
}

static void avi_end(GK* g)
{
    FILE* f = g->avi;
    long idxPos = ftell(f);
    fcc(f, "idx1"); w32(f, g->frames * 16);
    if (g->frames) fwrite(g->idx, 16, g->frames, f);
    long end = ftell(f);
    patch(f, 4, end - 8); patch(f, g->moviPos + 4, idxPos - g->moviPos - 8);
    patch(f, g->posTotal, g->frames); patch(f, g->posLength, g->frames);
    fclose(f); g->avi = NULL;
}

static void stop(GK* g)
{
    if (g->avi) avi_end(g);
    mjpg_close(&g->mj); mraw_close(&g->mr);
    g->started = 0;
}

static int add_image(GK* g, const CVBIMAGE* im)
{
    uint8_t* d; int n, r;
    char path[4200];
    if (!g->started) return GK_NOTINIT;
    if (!CVB_OK(im) || (im->planes != 1 && im->planes != 3)) return GK_INVALIDIMG;
    if (im->width != g->w || im->height != g->h) return GK_INVALIDIMG;
    switch (g->codec) {
    case C_AVIRAW:
        if (!(d = dib24(im, &n))) return GK_BADALLOC;
        r = avi_chunk(g, d, n); free(d); break;
    case C_GMRAW: {
        RAWFRAME fr = { im->data, im->width, im->height, im->pitch, 1, MONOCHROME };
        d = NULL;
        if (im->planes == 3) {   /* B,G,R -> R,G,B */
            if (!(d = malloc((size_t)im->width * 3 * im->height))) return GK_BADALLOC;
            for (int y = 0; y < im->height; y++)
                for (int x = 0; x < im->width; x++) {
                    const uint8_t* s = im->data + (size_t)y * im->pitch + x * 3;
                    uint8_t* o = d + ((size_t)y * im->width + x) * 3;
                    o[0] = s[2]; o[1] = s[1]; o[2] = s[0];
                }
            fr.pData = d; fr.Pitch = im->width * 3; fr.Channels = 3; fr.CT = RGB;
        }
        r = mraw_write(&g->mr, &fr) ? GK_ERR : GK_OK; free(d); break; }
    case C_BMP:
        snprintf(path, sizeof path, "%s_%06d.bmp", g->base, g->frames);
        r = write_bmp(path, im); break;
    case C_JPG:
        snprintf(path, sizeof path, "%s_%06d.jpg", g->base, g->frames);
        r = write_jpg(path, im, g->qFile); break;
    default:   /* MJPG streams */
        if ((r = encode(im, g->qBuf, &d, &n))) return r;
        r = g->codec == C_GMJPG ? (mjpg_write(&g->mj, d, n) ? GK_ERR : GK_OK) : avi_chunk(g, d, n);
        free(d);
    }
    if (!r) g->frames++;
    return r;
}

/* ---- exports ---- */
EXPORT int vxGeckoCreate(void** ph)
{
    if (!ph) return GK_INVALIDPARAM;
    GK* g = calloc(1, sizeof(GK));
    if (!g) return GK_BADALLOC;
    pthread_mutex_init(&g->lk, NULL);
    g->codec = C_GMJPG; g->qBuf = g->qFile = 80; g->tStart = time(NULL);
    pthread_mutex_lock(&tlk);
    int i = 0;
    while (i < 1024 && tab[i]) i++;
    if (i < 1024) tab[i] = g;
    pthread_mutex_unlock(&tlk);
    if (i == 1024) { free(g); return GK_BADALLOC; }
    *ph = g;
    return GK_OK;
}

EXPORT void vxGeckoDestroy(void* h)
{
    GK* g = NULL;
    pthread_mutex_lock(&tlk);
    for (int i = 0; h && i < 1024; i++) if (tab[i] == h) { g = h; tab[i] = NULL; }
    pthread_mutex_unlock(&tlk);
    if (!g) return;
    pthread_mutex_lock(&g->lk); stop(g); pthread_mutex_unlock(&g->lk);
    pthread_mutex_destroy(&g->lk);
    if (g->rgb) { free(g->rgb->data); free(g->rgb); }
    free(g->idx); free(g);
}

EXPORT int vxGeckoInit(void* h, void* hDC) { GET(h); (void)hDC; return GK_OK; }
EXPORT int vxGeckoStop(void* h) { GET(h); pthread_mutex_lock(&g->lk); stop(g); pthread_mutex_unlock(&g->lk); return GK_OK; }
EXPORT int vxGeckoHasStarted(void* h, int* b) { GET(h); if (!b) return GK_INVALIDPARAM; *b = g->started; return GK_OK; }
EXPORT int vxGeckoGetNumCompressors(void* h, int* n) { GET(h); if (!n) return GK_INVALIDPARAM; *n = NCODECS; return GK_OK; }
EXPORT int vxGeckoGetCompressorName(void* h, int i, char* name)
{
    GET(h);
    if (!name || i < 0 || i >= NCODECS) return GK_INVALIDPARAM;
    strcpy(name, CODECS[i]);
    return GK_OK;
}
EXPORT int vxGeckoShowCompressorOptions(void* h, void* hWnd, int i) { GET(h); (void)hWnd; (void)i; return GK_OK; }
EXPORT int vxGeckoSetCodecIndex(void* h, int codec, int container)
{
    GET(h);
    if (codec >= NCODECS || (codec < 0 && codec != C_MJPG && codec > C_GMJPG) || codec < C_JPG) return GK_INVALIDPARAM;
    pthread_mutex_lock(&g->lk);
    g->codec = codec; (void)container;
    pthread_mutex_unlock(&g->lk);
    return GK_OK;
}
EXPORT int vxGeckoSetJPGBufQual(void* h, int qb, int qf)
{
    GET(h);
    if (qb < 1 || qb > 100 || qf < 1 || qf > 100) return GK_INVALIDPARAM;
    g->qBuf = qb; g->qFile = qf;
    return GK_OK;
}
EXPORT int vxGeckoSetMJPGThreads(void* h, int n) { GET(h); (void)g; if (n < 1) return GK_INVALIDPARAM; return GK_OK; }

EXPORT int vxGeckoStart(void* h, const CVBIMAGE* img, const char* file, int fps)
{
    int r = GK_OK;
    GET(h);
    if (!CVB_OK(img)) return GK_INVALIDIMG;
    if (!file || !*file) return GK_INVALIDPARAM;
    pthread_mutex_lock(&g->lk);
    stop(g);
    g->w = img->width; g->h = img->height; g->fps = fps; g->frames = 0; g->tStart = time(NULL);
    if (g->codec == C_GMJPG) r = mjpg_open_write(&g->mj, file, fps, fps) ? GK_WRITEACCESSDENIED : GK_OK;
    else if (g->codec == C_GMRAW) r = mraw_open_write(&g->mr, file) ? GK_WRITEACCESSDENIED : GK_OK;
    else if (g->codec == C_BMP || g->codec == C_JPG) {
        char* e, * s;
        snprintf(g->base, sizeof g->base, "%s", file);
        e = strrchr(g->base, '.'); s = strrchr(g->base, '/');
        if (e && (!s || e > s) && (!strcasecmp(e, ".bmp") || is_jpg_name(e))) *e = 0;
        s = strrchr(g->base, '/');
        if (s) *s = 0;
        if (access(s ? (s == g->base ? "/" : g->base) : ".", W_OK)) r = GK_WRITEACCESSDENIED;
        if (s) *s = '/';
    } else r = avi_begin(g, file);
    if (r) stop(g); else g->started = 1;
    pthread_mutex_unlock(&g->lk);
    return r;
}

EXPORT int vxGeckoAddFrame(void* h, const CVBIMAGE* img)
{
    GET(h);
    pthread_mutex_lock(&g->lk);
    int r = add_image(g, img);
    pthread_mutex_unlock(&g->lk);
    return r;
}

EXPORT int vxGeckoAddBayerFrame(void* h, const CVBIMAGE* img, int mode)
{
    GET(h);
    if (!CVB_OK(img) || img->planes != 1) return GK_INVALIDIMG;
    pthread_mutex_lock(&g->lk);
    if (g->rgb && (g->rgb->width != img->width || g->rgb->height != img->height)) { free(g->rgb->data); free(g->rgb); g->rgb = NULL; }
    if (!g->rgb) g->rgb = cvb_create(img->width, img->height, 3);
    static const int ALG[4] = { 4, 0, 6, 7 };   /* HALF nearest, FULL_OPENCV bilinear, FULL_RAW 5x5, AHD edge */
    int r = !g->rgb ? GK_BADALLOC : demosaic(img, g->rgb, mode >= 0 && mode < 4 ? ALG[mode] : mode);
    if (!r) r = add_image(g, g->rgb);
    pthread_mutex_unlock(&g->lk);
    return r;
}

/* ---- JPG buffers ---- */
static JPGBUF* jbuf(void* b) { return b && ((JPGBUF*)b)->magic == JBUF_MAGIC ? b : NULL; }

static int decode_to(const JPGBUF* b, CVBIMAGE* im)
{
    if (im->width != b->w || im->height != b->h) return GK_INVALIDIMG;
    return jpg_decode(b->data, b->n, im->data, im->width, im->pitch, im->height, im->planes == 3 ? JCT_BGR24 : JCT_Y8, NULL, NULL)
        ? GK_ERR : GK_OK;
}

static CVBIMAGE* decode_new(const JPGBUF* b)
{
    CVBIMAGE* im = cvb_create(b->w, b->h, b->planes);
    if (im && decode_to(b, im)) { free(im->data); free(im); im = NULL; }
    return im;
}

EXPORT int vxGeckoCreateFrameJPGBuf(void* h, const CVBIMAGE* img, void** pbuf)
{
    GET(h);
    if (!CVB_OK(img)) return GK_INVALIDIMG;
    if (!pbuf) return GK_INVALIDPARAM;
    JPGBUF* b = calloc(1, sizeof(JPGBUF));
    if (!b) return GK_BADALLOC;
    if (encode(img, g->qBuf, &b->data, &b->n)) { free(b); return GK_ERR; }
    b->magic = JBUF_MAGIC; b->w = img->width; b->h = img->height; b->planes = img->planes == 3 ? 3 : 1;
    *pbuf = b;
    return GK_OK;
}

EXPORT int vxGeckoGetFrameJPGBuf(void* h, void* buf, CVBIMAGE** pimg)
{
    GET(h); (void)g;
    JPGBUF* b = jbuf(buf);
    if (!b || !pimg) return GK_INVALIDPARAM;
    if (!*pimg) return (*pimg = decode_new(b)) ? GK_OK : GK_ERR;
    if (!CVB_OK(*pimg)) return GK_INVALIDIMG;
    return decode_to(b, *pimg);
}

EXPORT int vxGeckoAddFrameJPGBuf(void* h, void* buf)
{
    int r;
    GET(h);
    JPGBUF* b = jbuf(buf);
    if (!b) return GK_INVALIDPARAM;
    pthread_mutex_lock(&g->lk);
    if (!g->started) r = GK_NOTINIT;
    else if (b->w != g->w || b->h != g->h) r = GK_INVALIDIMG;
    else if (g->codec == C_GMJPG) { r = mjpg_write(&g->mj, b->data, b->n) ? GK_ERR : GK_OK; if (!r) g->frames++; }
    else if (g->codec == C_AVIMJPG || g->codec == C_MJPG) { r = avi_chunk(g, b->data, b->n); if (!r) g->frames++; }
    else if (g->codec == C_JPG) {
        char path[4200];
        snprintf(path, sizeof path, "%s_%06d.jpg", g->base, g->frames);
        if (!(r = write_bytes(path, b->data, b->n))) g->frames++;
    } else {
        CVBIMAGE* im = decode_new(b);
        r = im ? add_image(g, im) : GK_ERR;
        if (im) { free(im->data); free(im); }
    }
    pthread_mutex_unlock(&g->lk);
    return r;
}

EXPORT int vxGeckoDestroyFrameJPGBuf(void* h, void* buf)
{
    GET(h); (void)g;
    JPGBUF* b = jbuf(buf);
    if (!b) return GK_INVALIDPARAM;
    b->magic = 0; free(b->data); free(b);
    return GK_OK;
}

/* ---- overlay text ---- */
typedef struct { int nChannelIndex, nFrameRate, nShowStartTime, nShowCurntTime, nShowUserString, nShowAtBottom; float fTimestampMilli; } OVERLAYTEXTDESC;

EXPORT int vxGeckoInsertOverlayText(void* h, CVBIMAGE* img, OVERLAYTEXTDESC ot, const char* text)
{
    char s[512] = "", t[64];
    struct tm tm;
    GET(h);
    if (!CVB_OK(img)) return GK_INVALIDIMG;
    if (ot.nShowStartTime) {
        localtime_r(&g->tStart, &tm);
        strftime(t, sizeof t, "START %Y-%m-%d %H:%M:%S  ", &tm); strcat(s, t);
    }
    if (ot.nShowCurntTime) {
        if (ot.fTimestampMilli != 0) snprintf(t, sizeof t, "T %.3fs  ", ot.fTimestampMilli / 1000.0);
        else { fmt_now(t, sizeof t - 2); strcat(t, "  "); }
        strcat(s, t);
    }
    if (ot.nShowUserString && text) strncat(s, text, sizeof s - strlen(s) - 1);
    if (*s) draw_text(img, s, ot.nShowAtBottom);
    return GK_OK;
}

static void event_text(CVBIMAGE* img, const char* text)
{
    char s[512], t[64];
    fmt_now(t, sizeof t);
    snprintf(s, sizeof s, "%s  %s", text ? text : "", t);
    draw_text(img, s, 0);
}

EXPORT int vxGeckoInsertOverlayTextEvent(void* h, CVBIMAGE* img, const char* text)
{
    GET(h); (void)g;
    if (!CVB_OK(img)) return GK_INVALIDIMG;
    event_text(img, text);
    return GK_OK;
}

EXPORT int vxGeckoInsertOverlayTextEventJPG(void* h, void** pbuf, const char* text)
{
    GET(h);
    JPGBUF* b = pbuf ? jbuf(*pbuf) : NULL;
    uint8_t* d; int n;
    if (!b) return GK_INVALIDPARAM;
    CVBIMAGE* im = decode_new(b);
    if (!im) return GK_ERR;
    event_text(im, text);
    int r = encode(im, g->qBuf, &d, &n);
    if (!r) { free(b->data); b->data = d; b->n = n; }
    free(im->data); free(im);
    return r;
}
