/* Stand-in code written for this project: internal helpers shared by the native stand-ins for
   vxJPG.dll, vxMRAW.dll, vxPhotex.dll and vxGeckoCore.dll (each .c is compiled into every lib using it). */
#ifndef VXSHARED_H
#define VXSHARED_H
#include <stdio.h>
#include <stdint.h>
#include "cvbimage.h"
#include "rawframe.h"
#define EXPORT __attribute__((visibility("default")))
/* return codes of vxJPG / vxMRAW (JPG.RETCODE, MRAW.RETCODE) */
enum { RC_OK, RC_ERR, RC_ERRINIT, RC_NOTINIT, RC_INVALIDPARAM, RC_INVALIDHANDLE, RC_INVALIDIMG, RC_INCOMPATIBLEIMG,
       RC_INVALIDFILE, RC_INVALIDFRM, RC_FILEERROR, RC_ENDOFFILE };

/* jpgcodec.c: JPEG through libjpeg, and the .mjpg file format */
enum { JCT_Y8 = 0, JCT_RGB24 = 1, JCT_BGR24 = 2 };
int jpg_encode(const uint8_t* src, int w, int pitch, int h, int ct, int qual, const char* app1, int napp1,
               uint8_t** out, int* nout);
int jpg_info(const uint8_t* jpg, int n, int* w, int* h, int* comps, int* napp1);
int jpg_decode(const uint8_t* jpg, int n, uint8_t* dst, int w, int pitch, int h, int ct, char* app1, int* napp1);
typedef struct { FILE* f; int writing, count, cap, cur; long* off; int* len; } MJPGFILE;
int mjpg_open_write(MJPGFILE* m, const char* path, int capRate, int playRate);
int mjpg_open_read(MJPGFILE* m, const char* path);
int mjpg_write(MJPGFILE* m, const void* jpg, int n);
int mjpg_read(MJPGFILE* m, uint8_t** out, int* n);
int mjpg_seek(MJPGFILE* m, int frame);
void mjpg_close(MJPGFILE* m);

/* mrawio.c: the .mraw file format */
typedef struct { FILE* f; int writing, count, cap, cur; long* off; } MRAWFILE;
int mraw_open_write(MRAWFILE* m, const char* path);
int mraw_open_read(MRAWFILE* m, const char* path);
int mraw_write(MRAWFILE* m, const RAWFRAME* fr);
int mraw_read(MRAWFILE* m, RAWFRAME* fr);
int mraw_seek(MRAWFILE* m, int frame);
void mraw_close(MRAWFILE* m);

/* demosaic.c: Cvb images, Bayer to RGB */
#define CVB_OK(i) ((i) && ((const CVBIMAGE*)(i))->magic == CVBIMG_MAGIC)
CVBIMAGE* cvb_create(int w, int h, int planes);
int demosaic(const CVBIMAGE* src, CVBIMAGE* dst, int mode);
#endif
