#!/bin/bash
# Builds and starts the till from its output folder; with no display it starts Xvfb, a tray and a window manager.
set -e
cd "$(dirname "$0")"
dotnet build RalmeRa.csproj -v:q -nologo
if [ -z "$DISPLAY" ]; then
    export DISPLAY=:99
    Xvfb :99 -screen 0 1280x900x24 > /dev/null 2>&1 &
    sleep 1
    trayer --edge bottom --align right --widthtype pixel --width 120 > /dev/null 2>&1 &
    openbox > /dev/null 2>&1 &
fi
cd bin/Debug/net48
MONO_IOMAP=all exec mono RalmeRa.exe
