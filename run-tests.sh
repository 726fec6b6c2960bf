#!/bin/bash
# Builds everything and runs the tests under Mono on a virtual display; installs what it needs.
set -e
cd "$(dirname "$0")"
bash build.sh
bash stubs/printer.sh

RUNNER="$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
set +e
LANG=sv_SE.UTF-8 MONO_IOMAP=all LD_PRELOAD="$PWD/stubs/ptyshim.so" xvfb-run -a mono "$RUNNER" tests/bin/Debug/net48/Tests.dll -parallel none -xml tests/bin/results.xml "$@"
status=$?
set -e
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse("tests/bin/results.xml").getroot().find("assembly")
print(f"{int(a.get('passed'))} passed, {int(a.get('failed')) + int(a.get('errors', 0))} failed")
PY
exit $status
