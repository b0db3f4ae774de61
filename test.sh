#!/bin/sh
# Builds everything (the Win32 stand-in, the ribbon stand-in, the program and its tests) and runs
# all the tests under mono, on Xvfb, with the stand-ins of stubs/.
set -e
here=$(cd "$(dirname "$0")" && pwd)
cd "$here"
make -s -C stubs/win32
dotnet build tests/SnipSnip.Tests.csproj -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
export MONO_XSYNC=1 MONO_CONFIG="$here/stubs/mono.config" LD_LIBRARY_PATH="$here/stubs/win32" PATH="$here/stubs/bin:$PATH"
export XDG_OPEN_LOG="${XDG_OPEN_LOG:-/tmp/snipsnip-xdg-open.log}" SNIPSNIP_ROOT="$here"
set +e
# The runner's own exit status (non-zero when a test fails or the runner fails) is kept past tee.
{ xvfb-run -a -s "-screen 0 1280x1024x24" mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
    tests/bin/Debug/net48/SnipSnip.Tests.dll -parallel none -noappdomain "$@"; echo $? > /tmp/snipsnip-tests.status; } |
    tee /tmp/snipsnip-tests.log
status=$(cat /tmp/snipsnip-tests.status)
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' /tmp/snipsnip-tests.log |
    { read total errors failed skipped && echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed, $skipped skipped"; }
exit $status
