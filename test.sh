#!/usr/bin/env bash
# Builds the modem-line stand-in, then builds and runs every test under Xvfb with it preloaded.
set -euo pipefail
cd "$(dirname "$0")"
gcc -shared -fPIC -o stubs/libptyioctl.so stubs/ptyioctl.c -ldl
LD_PRELOAD="$PWD/stubs/libptyioctl.so" xvfb-run -a dotnet test
