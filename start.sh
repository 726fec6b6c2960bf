#!/bin/bash
# Builds the program and starts it against the device stand-in, on the display in DISPLAY or
# else under Xvfb. Arguments go to the stand-in: "hmi" for the HMI layout.
set -e
cd "$(dirname "$0")"
bash build.sh > /dev/null

bash stubs/bus.sh "$@" &
trap 'kill %1' EXIT
sleep 2
cd DalteVio/bin/Debug/net48
export LANG=sv_SE.UTF-8 MONO_IOMAP=all LD_PRELOAD="$OLDPWD/stubs/ptyshim.so"
if [ -n "$DISPLAY" ]; then
    mono DalteVio.exe
else
    xvfb-run -a -s "-screen 0 1280x800x24" mono DalteVio.exe
fi
