#!/usr/bin/env bash
# Builds the native stand-ins (gcc, into bin/) and the solution (dotnet build, into bin/).
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p bin
if [ -f stubs/native/build.sh ]; then bash stubs/native/build.sh bin; fi
dotnet build Gecko.sln -nologo -v q
