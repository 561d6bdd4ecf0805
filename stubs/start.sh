#!/usr/bin/env bash
# Starts the program as it runs here (see README): builds it, starts the device stand-in on
# /dev/ttyUSB0 (its standard input is the FIFO /tmp/mellelor-device.in, its log
# /tmp/mellelor-device.log), then the program under Mono with the pty preload, under xvfb-run when
# there is no display. Run as root: the stand-in links its port in /dev.
set -euo pipefail
cd "$(dirname "$0")/.."
gcc -shared -fPIC -O2 -o stubs/device/ptyserial.so stubs/device/ptyserial.c -ldl
dotnet build -v q -nologo src/MelleLor.csproj

fifo=/tmp/mellelor-device.in
[ -p "$fifo" ] || { rm -f "$fifo"; mkfifo "$fifo"; }
exec 3<>"$fifo"
python3 stubs/device/device.py --port /dev/ttyUSB0 --log /tmp/mellelor-device.log <&3 &
device=$!
trap 'kill $device 2>/dev/null || true' EXIT
sleep 1

export LD_PRELOAD="$PWD/stubs/device/ptyserial.so" MONO_IOMAP=all
if [ -n "${DISPLAY:-}" ]; then
    mono src/bin/Debug/net48/MelleLor.exe
else
    xvfb-run -a -s "-screen 0 1280x900x24" mono src/bin/Debug/net48/MelleLor.exe
fi
