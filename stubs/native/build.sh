#!/bin/bash
# Builds the native stand-ins (written for this project) for vxJPG.dll, vxMRAW.dll, vxPhotex.dll and
# vxGeckoCore.dll into <outdir> as lib<name>.so. Needs gcc and libjpeg62-turbo-dev.
set -e
src="$(cd "$(dirname "$0")" && pwd)"
out="${1:-bin}"
mkdir -p "$out"
cc() { local lib="$1"; shift; gcc -O2 -shared -fPIC -fvisibility=hidden -Wall -o "$out/lib$lib.so" "$@"; }
cc vxJPG "$src/vxjpg.c" "$src/jpgcodec.c" -ljpeg
cc vxMRAW "$src/vxmraw.c" "$src/mrawio.c"
cc vxPhotex "$src/vxphotex.c" "$src/demosaic.c"
cc vxGeckoCore "$src/vxgeckocore.c" "$src/jpgcodec.c" "$src/mrawio.c" "$src/demosaic.c" -ljpeg -lpthread
