#!/usr/bin/env bash
# Starts GridEye.exe against the sensor stand-in: builds the modem-line shim (ptyioctl.c), starts
# gridEyeSensor.py on a pseudo-terminal and GridEye.exe under Mono from its output folder.
# Arguments go to the sensor stand-in: --side for a side-view person.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
work=$(mktemp -d)
port="$work/ttyGridEye"

cc -shared -fPIC -o "$work/ptyioctl.so" "$root/stubs/ptyioctl.c" -ldl
dotnet build -v q "$root/002_GridEyePeopleCount/src/GridEye.csproj" > "$work/build.log" || { cat "$work/build.log"; exit 1; }

python3 "$root/stubs/gridEyeSensor.py" "$port" "$@" &
sensor=$!
trap 'kill $sensor 2>/dev/null; rm -rf "$work"' EXIT

echo "Sensor stand-in on $port: type it into the port box and press Connect."
cd "$root/002_GridEyePeopleCount/src/bin/Debug/net48"
LD_PRELOAD="$work/ptyioctl.so" mono GridEye.exe
