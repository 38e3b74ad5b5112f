#!/bin/bash
# Stand-in for the GTT display: a loopback serial line. socat makes a pty that sends back every byte it
# gets; its path is exported as GTT_PORT, with the modem-line shim (modemlines.c) as LD_PRELOAD, while
# the command given runs. Usage: bash stubs/display/loopback.sh COMMAND [ARGS...]
set -e
here=$(cd "$(dirname "$0")" && pwd)
dir=$(mktemp -d)
gcc -shared -fPIC -o "$dir/modemlines.so" "$here/modemlines.c" -ldl
socat PTY,link="$dir/gtt-port",raw,echo=0 PIPE &
trap 'kill $!; rm -rf "$dir"' EXIT
while [ ! -e "$dir/gtt-port" ]; do sleep 0.1; done
export GTT_PORT="$dir/gtt-port" LD_PRELOAD="$dir/modemlines.so"
"$@"
