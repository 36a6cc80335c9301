#!/usr/bin/env bash
# Builds everything, then runs the xunit tests under Mono in a virtual X display.
set -euo pipefail
cd "$(dirname "$0")"
bash build.sh
export MONO_IOMAP=all
xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" bin/Gecko.Tests.dll -noshadow -parallel none "$@"
