#!/usr/bin/env bash
# Builds the program and its tests, runs the tests under Mono (in Xvfb when there is no display)
# and ends with one line "N passed, N failed".
set -u
cd "$(dirname "$0")"
if ! dotnet build tests/DiveLog.Tests/DiveLog.Tests.csproj -c Release -nologo -v q > build.log 2>&1; then
  grep -E "error" build.log | sort -u | head -50
  echo "0 passed, 1 failed"; exit 1
fi
out=tests/DiveLog.Tests/bin/Release/net48
# The runner sits beside the tests, so the program's start-up folder is the test folder, which
# gets the folders the program's build lays out, with fresh databases.
cp ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/* "$out/"
rm -rf "$out/data" && cp -r src/bin/Release/net48/data src/bin/Release/net48/images src/bin/Release/net48/Images "$out/"
mkdir -p "$out/logs"
export MONO_REGISTRY_PATH=$(mktemp -d) MONO_IOMAP=all
wrap=""; [ -z "${DISPLAY:-}" ] && wrap="xvfb-run -a"
$wrap mono "$out/xunit.console.exe" "$out/DiveLog.Tests.dll" -noshadow -xml test-results.xml
rc=$?
python3 - <<'PY'
import xml.etree.ElementTree as ET
try:
    a = ET.parse("test-results.xml").getroot().find("assembly")
    print("%s passed, %s failed" % (a.get("passed"), int(a.get("failed")) + int(a.get("errors", "0"))))
except Exception:
    print("0 passed, 1 failed")
PY
exit $rc
