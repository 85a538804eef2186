#!/usr/bin/env bash
# Builds the program and its tests, runs the tests under Mono (in Xvfb when there is no display)
# and ends with one line "N passed, N failed".
set -u
cd "$(dirname "$0")"
if ! dotnet build tests/DiveLog.Tests/DiveLog.Tests.csproj -c Release -nologo -v q > build.log 2>&1; then
  grep -E "error" build.log | sort -u | head -50
  echo "0 passed, 1 failed"; exit 1
fi
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
out=tests/DiveLog.Tests/bin/Release/net48
wrap=""; [ -z "${DISPLAY:-}" ] && wrap="xvfb-run -a"
MONO_IOMAP=all $wrap mono "$runner" "$out/DiveLog.Tests.dll" -noshadow -xml test-results.xml
rc=$?
python3 - <<'PY'
import xml.etree.ElementTree as ET
try:
    a = ET.parse("test-results.xml").getroot().find("assembly")
    print("%s passed, %s failed" % (a.get("passed"), int(a.get("failed")) + int(a.get("errors", "0"))))
except Exception as e:
    print("0 passed, 1 failed")
PY
exit $rc
