#!/usr/bin/env bash
# Starts AlvaTor with the stand-ins in place of WMI and the device, which plays the device for
# UPDATE_FOLDER and saves what it is written to FLASH_FILE.
# Usage: ./start.sh UPDATE_FOLDER [FLASH_FILE]
set -euo pipefail
folder=$(realpath "$1")
flash=$(realpath -m "${2:-flash.bin}")
cd "$(dirname "$0")"
gcc -shared -fPIC -o stubs/libptyioctl.so stubs/ptyioctl.c -ldl
dotnet build -v q -nologo
export WIN32_SERIALPORT_DIR=$(mktemp -d)
mono stubs/Device/bin/Debug/net48/Device.exe "$folder" "$flash" &
device=$!
trap 'kill $device; rm -rf "$WIN32_SERIALPORT_DIR"' EXIT
while [ "$(ls "$WIN32_SERIALPORT_DIR" | wc -l)" -lt 3 ]; do sleep 0.1; done
LD_PRELOAD="$PWD/stubs/libptyioctl.so" mono src/bin/Debug/net48/AlvaTor.exe
