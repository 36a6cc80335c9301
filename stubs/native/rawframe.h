/* Stand-in header written for this project: mirrors Gecko.RawImages.RAWFRAME / COLORTYPE
   (PublicInterfaces/src/RawImages.cs) for the native stand-ins of vxMRAW.dll and vxGeckoCore.dll. */
#ifndef RAWFRAME_H
#define RAWFRAME_H
#include <stdint.h>
typedef enum { BAYERGB = 0, BAYERBG = 1, BAYERRG = 2, BAYERGR = 3, MONOCHROME = 4, RGB = 5, RGB16 = 6 } COLORTYPE;
typedef struct { void* pData; int32_t Width, Height, Pitch, Channels, CT; } RAWFRAME;
#endif
