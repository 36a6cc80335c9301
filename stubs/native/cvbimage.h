/* Stand-in header written for this project: the Cvb image handle layout shared by the managed Cvb
   stand-in (stubs/Cvb) and the native stand-ins for vxPhotex.dll and vxGeckoCore.dll. */
#ifndef CVBIMAGE_H
#define CVBIMAGE_H
#include <stdint.h>
#define CVBIMG_MAGIC 0x43564249            /* "IBVC" */
typedef struct {
    int32_t  magic;     /*  0: CVBIMG_MAGIC while alive, 0 once freed                          */
    int32_t  refCount;  /*  4: starts at 1; ReleaseObj decrements and frees at 0                */
    int32_t  width;     /*  8 */
    int32_t  height;    /* 12 */
    int32_t  planes;    /* 16: 1 (mono) or 3 (colour)                                           */
    int32_t  pitch;     /* 20: bytes per line = (width*planes + 3) & ~3                          */
    uint8_t* data;      /* 24: pitch*height bytes, 8 bit. 3 planes are INTERLEAVED B,G,R:       */
                        /*     plane p of pixel (x,y) is data[y*pitch + x*planes + (planes==3 ? 2-p : 0)] */
                        /*     (plane 0 = R at +2, plane 1 = G at +1, plane 2 = B at +0) -- the same memory */
                        /*     as a GDI+ Format24bppRgb / Format8bppIndexed bitmap row                */
    int32_t  ownsData;  /* 32: 1 = data is freed with the image; 0 = data belongs to a camera ring buffer */
    int32_t  reserved;  /* 36 */
} CVBIMAGE;             /* sizeof == 40 on 64-bit */
#endif
