#!/usr/bin/env bash
# Makes the virtual serial port that stands in for the reader's CP210x USB port, then runs a command in it.
#   bash stubs/virtual-port.sh [--reader CARD|hit ... --] COMMAND...
# As root, in a private mount namespace: /sys/class/tty lists only ttyUSB0, and socat links /dev/ttyUSB0 to
# a pseudo-terminal whose other side is exported as READER_DEVICE_PORT. With --reader, the reader stand-in
# program runs on that side first, with the given cards (and hits) touched on it. All is removed afterwards.
set -euo pipefail
if [ -z "${VIRTUAL_PORT_NS:-}" ]; then
    exec unshare -m --propagation private env VIRTUAL_PORT_NS=1 bash "$0" "$@"
fi
cd "$(dirname "$0")/.."
reader=()
with_reader=
if [ "${1:-}" = --reader ]; then
    with_reader=1
    shift
    while [ $# -gt 0 ] && [ "$1" != -- ]; do reader+=("$1"); shift; done
    shift || true
fi
dir=$(mktemp -d)
pids=()
cleanup() { kill "${pids[@]}" 2>/dev/null || true; wait 2>/dev/null || true; rm -rf "$dir"; }
trap cleanup EXIT
mount -t tmpfs tmpfs /sys/class/tty
mkdir -p /sys/class/tty/ttyUSB0/device/tty
socat pty,raw,echo=0,link=/dev/ttyUSB0 pty,raw,echo=0,link="$dir/reader" &
pids+=($!)
for _ in $(seq 50); do [ -e /dev/ttyUSB0 ] && [ -e "$dir/reader" ] && break; sleep 0.1; done
export READER_DEVICE_PORT="$dir/reader"
if [ -n "$with_reader" ]; then
    dotnet build -v q -nologo stubs/ReaderStandIn >/dev/null
    dotnet stubs/ReaderStandIn/bin/Debug/net10.0/ReaderStandIn.dll "${reader[@]}" > "$dir/reader.log" &
    pids+=($!)
    for _ in $(seq 100); do grep -q ready "$dir/reader.log" && break; sleep 0.1; done
    cat "$dir/reader.log"
fi
"$@"
