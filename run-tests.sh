#!/bin/bash
# Builds everything and runs the tests under Mono on a virtual display; installs what it needs.
set -e
cd "$(dirname "$0")"

PACKAGES="mono-devel libgdiplus libmono-system-windows-forms4.0-cil libmono-i18n4.0-all xvfb xauth fonts-dejavu-core socat gcc"
if ! dpkg -s $PACKAGES > /dev/null 2>&1; then
    apt-get update
    apt-get install -y $PACKAGES
fi

gcc -shared -fPIC -o stubs/ptyshim.so stubs/ptyshim.c -ldl
dotnet build DalteVio.sln

RUNNER="$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
set +e
LD_PRELOAD="$PWD/stubs/ptyshim.so" xvfb-run -a mono "$RUNNER" tests/bin/Debug/net48/Tests.dll -parallel none -xml tests/bin/results.xml "$@"
status=$?
set -e
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse("tests/bin/results.xml").getroot().find("assembly")
print(f"{int(a.get('passed'))} passed, {int(a.get('failed')) + int(a.get('errors', 0))} failed")
PY
exit $status
