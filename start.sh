#!/bin/sh
# Starts SnipSnip under mono with the stand-ins of stubs/, under Xvfb when there is no display.
# Build first with ./test.sh (or: make -C stubs/win32 && dotnet build src).
here=$(cd "$(dirname "$0")" && pwd)
export MONO_XSYNC=1 MONO_CONFIG="$here/stubs/mono.config" LD_LIBRARY_PATH="$here/stubs/win32" PATH="$here/stubs/bin:$PATH"
exe="$here/src/bin/Debug/net48/SnipSnip.exe"
if [ -z "$DISPLAY" ]; then
    exec xvfb-run -a -s "-screen 0 1280x1024x24" mono "$exe" "$@"
fi
exec mono "$exe" "$@"
