#!/bin/bash
# Makes the pty pair of the bus, the program's end linked as /dev/ttyUSB9 (SerialPort lists it),
# and runs the device stand-in on the other end until stopped. Arguments go to the stand-in:
# "hmi" for the HMI layout, "older" for the Wega and Adapt controllers, ID=value to set a register
# of every URC1.
cd "$(dirname "$0")/.."
BUS=${BUS:-/tmp/bus}
socat pty,raw,echo=0,link=/dev/ttyUSB9 pty,raw,echo=0,link="$BUS" &
SOCAT=$!
trap 'kill $SOCAT $STANDIN' EXIT
sleep 0.5
LD_PRELOAD="$PWD/stubs/ptyshim.so" mono stubs/BusStandIn/bin/Debug/net48/BusStandIn.exe "$BUS" DalteVio/data/URC1_0125.csv "$@" &
STANDIN=$!
wait $STANDIN
