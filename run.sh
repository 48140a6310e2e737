#!/usr/bin/env bash
# Starts the program: builds if needed, starts the device's stand-in (stubs/Device) in the
# background on 127.0.0.1, runs the program (under xvfb-run when there is no display) and stops
# the device when the program exits.
set -eu
cd "$(dirname "$0")"
program=Talmerel.UI/bin/Debug/net48/Talmerel.UI.exe
device=stubs/Device/bin/Debug/net48/Device.exe
if [ ! -f "$program" ] || [ ! -f "$device" ] || [ ! -f Talmerel.UI/bin/Debug/net48/plugins/RemoteControlPlugin.plug ]; then
    dotnet build Talmerel.sln
fi
port=$(grep -A1 '<name>DevicePort</name>' Talmerel.UI/bin/Debug/net48/Settings.xml | sed -n 's:.*<value>\(.*\)</value>.*:\1:p')
mono "$device" 127.0.0.1 "${port:-20001}" "$@" &
device_pid=$!
trap 'kill $device_pid 2>/dev/null' EXIT
for _ in $(seq 50); do
    (exec 3<>"/dev/tcp/127.0.0.1/${port:-20001}") 2>/dev/null && break
    sleep 0.2
done
if [ -n "${DISPLAY:-}" ]; then
    mono "$program"
else
    xvfb-run -a mono "$program"
fi
