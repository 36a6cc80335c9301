/* Stand-in code written for this project, shared by the stand-ins for vxPhotex.dll and vxGeckoCore.dll:
   Cvb image helpers (cvbimage.h) and Bayer to RGB. Mode values:
     0..3 : colour-filter order RG, GR, BG, GB (R at (0,0), (1,0), (1,1), (0,1) of each 2x2 cell), bilinear;
     >= 4 : algorithm (mode & 3) on an RG sensor: 0 nearest (per 2x2 cell), 1 2x2 window,
            2 5x5 gradient-corrected high quality, 3 edge-directed green + gradient-corrected red/blue. */
#include <stdlib.h>
#include "vxshared.h"

CVBIMAGE* cvb_create(int w, int h, int planes)
{
    CVBIMAGE* i = calloc(1, sizeof(CVBIMAGE));
    if (!i) return NULL;
    i->pitch = (w * planes + 3) & ~3;
    if (!(i->data = calloc((size_t)i->pitch, h))) { free(i); return NULL; }
    i->magic = CVBIMG_MAGIC; i->refCount = 1; i->width = w; i->height = h; i->planes = planes; i->ownsData = 1;
    return i;
}

static inline int px(const CVBIMAGE* s, int x, int y)
{
    if (x < 0) x = -x;
    if (x >= s->width) x = 2 * s->width - 2 - x;
    if (y < 0) y = -y;
    if (y >= s->height) y = 2 * s->height - 2 - y;
    if (x < 0) x = 0;
    if (y < 0) y = 0;
    return s->data[(size_t)y * s->pitch + x];
}
static inline uint8_t clip(int v) { return v < 0 ? 0 : v > 255 ? 255 : v; }

int demosaic(const CVBIMAGE* s, CVBIMAGE* d, int mode)
{
    static const int RX[4] = { 0, 1, 1, 0 }, RY[4] = { 0, 0, 1, 1 };
    int alg = mode >= 4 ? (mode & 3) : -1, cfa = mode >= 0 && mode < 4 ? mode : 0;
    if (!CVB_OK(s) || !CVB_OK(d) || s->planes != 1 || d->planes != 3 || s->width != d->width || s->height != d->height)
        return 4;
    if (mode < 0) return 5;
    int rx = RX[cfa], ry = RY[cfa];
    for (int y = 0; y < s->height; y++) {
        uint8_t* o = d->data + (size_t)y * d->pitch;
        for (int x = 0; x < s->width; x++, o += 3) {
#define P(dx, dy) px(s, x + (dx), y + (dy))
            int rrow = (y & 1) == ry, isR = rrow && (x & 1) == rx, isB = !rrow && (x & 1) != rx, r, g, b;
            if (alg == 0 || alg == 1) {          /* one R, two G, one B from a 2x2 window */
                int x0 = alg == 0 ? x & ~1 : x, y0 = alg == 0 ? y & ~1 : y, gs = 0;
                if (x0 >= s->width - 1) x0 = s->width - 2;
                if (y0 >= s->height - 1) y0 = s->height - 2;
                r = b = 0;
                for (int k = 0; k < 4; k++) {
                    int xx = x0 + (k & 1), yy = y0 + (k >> 1), v = px(s, xx, yy), rr = (yy & 1) == ry;
                    if (rr && (xx & 1) == rx) r = v; else if (!rr && (xx & 1) != rx) b = v; else gs += v;
                }
                g = gs / 2;
            } else {
                int C = P(0, 0), cross = P(-1, 0) + P(1, 0) + P(0, -1) + P(0, 1), diag = P(-1, -1) + P(1, -1) + P(-1, 1) + P(1, 1);
                int far = P(-2, 0) + P(2, 0) + P(0, -2) + P(0, 2), o1, o2;
                if (isR || isB) {
                    if (alg < 2) { g = cross / 4; o1 = diag / 4; }
                    else {
                        g = (8 * C + 4 * cross - 2 * far) / 16;
                        if (alg == 3) {
                            int dh = abs(P(-1, 0) - P(1, 0)) + abs(2 * C - P(-2, 0) - P(2, 0));
                            int dv = abs(P(0, -1) - P(0, 1)) + abs(2 * C - P(0, -2) - P(0, 2));
                            int gh = (2 * (P(-1, 0) + P(1, 0)) + 2 * C - P(-2, 0) - P(2, 0)) / 4;
                            int gv = (2 * (P(0, -1) + P(0, 1)) + 2 * C - P(0, -2) - P(0, 2)) / 4;
                            g = dh < dv ? gh : dv < dh ? gv : (gh + gv) / 2;
                        }
                        o1 = (12 * C + 4 * diag - 3 * far) / 16;
                    }
                    g = clip(g); o1 = clip(o1);
                    r = isR ? C : o1; b = isR ? o1 : C;
                } else {
                    int h2 = P(-1, 0) + P(1, 0), v2 = P(0, -1) + P(0, 1);
                    if (alg < 2) { o1 = h2 / 2; o2 = v2 / 2; }
                    else {
                        int hf = P(-2, 0) + P(2, 0), vf = P(0, -2) + P(0, 2);
                        o1 = clip((10 * C + 8 * h2 - 2 * hf - 2 * diag + vf) / 16);
                        o2 = clip((10 * C + 8 * v2 - 2 * vf - 2 * diag + hf) / 16);
                    }
                    g = C; r = rrow ? o1 : o2; b = rrow ? o2 : o1;
                }
            }
            o[0] = b; o[1] = g; o[2] = r;
        }
    }
    return 0;
}
