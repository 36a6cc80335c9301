/* Stand-in for vxPhotex.dll, written for this project from the P/Invokes in 005_ZENNERIO/src/Photex.cs
   (Cvb images, cvbimage.h): Bayer to RGB (modes: demosaic.c),
   logo overlay and histogram statistics. Return codes: VXGK_RETCODE (OK 0, ERR 1, INVALIDIMG 4, INVALIDPARAM 5). */
#include <string.h>
#include "vxshared.h"

EXPORT int vxPtxCvbConvert_Bayer_To_RGB(CVBIMAGE* img, CVBIMAGE** rgb, int mode)
{
    if (!CVB_OK(img)) return 4;
    if (!rgb) return 5;
    if (!*rgb && !(*rgb = cvb_create(img->width, img->height, 3))) return 1;
    return demosaic(img, *rgb, mode);
}

EXPORT int vxPtxCvbOverlayImage(CVBIMAGE* bg, int px, int py, const CVBIMAGE* ov)
{
    if (!CVB_OK(bg) || !CVB_OK(ov)) return 4;
    for (int y = 0; y < ov->height; y++) {
        int by = py + y;
        if (by < 0 || by >= bg->height) continue;
        for (int x = 0; x < ov->width; x++) {
            int bx = px + x;
            if (bx < 0 || bx >= bg->width) continue;
            const uint8_t* s = ov->data + (size_t)y * ov->pitch + x * ov->planes;
            uint8_t* d = bg->data + (size_t)by * bg->pitch + bx * bg->planes;
            if (bg->planes == ov->planes) memcpy(d, s, bg->planes);
            else if (bg->planes == 1) d[0] = (s[2] * 77 + s[1] * 150 + s[0] * 29) >> 8;
            else d[0] = d[1] = d[2] = s[0];
        }
    }
    return 0;
}

/* samples every subsamp-th row and column: count, black (< 16), white (>= 250), mean grey 0..255 */
EXPORT int vxPtxCvbHistogramStats(const CVBIMAGE* img, int subsamp, int* count, int* black, int* white, int* avg)
{
    long long sum = 0; int n = 0, nb = 0, nw = 0;
    if (!CVB_OK(img)) return 4;
    if (!count || !black || !white || !avg) return 5;
    if (subsamp < 1) subsamp = 1;
    for (int y = 0; y < img->height; y += subsamp)
        for (int x = 0; x < img->width; x += subsamp) {
            const uint8_t* p = img->data + (size_t)y * img->pitch + x * img->planes;
            int v = img->planes == 3 ? (p[2] * 77 + p[1] * 150 + p[0] * 29) >> 8 : p[0];
            sum += v; n++; nb += v < 16; nw += v >= 250;
        }
    if (!n) return 4;
    *count = n; *black = nb; *white = nw; *avg = (int)(sum / n);
    return 0;
}
