#!/usr/bin/env bash
# Builds every part and runs all tests under Mono and Xvfb; ends with the runner's totals.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build TalteRo.sln -nologo -v q
cd tests/bin/Debug/net48
rc=0
rm -f results.xml
# -noreset: Xvfb resets when its last client leaves, and a helper that connects meanwhile finds no display.
xvfb-run -a -s "-screen 0 1280x1024x24 -noreset" mono xunit.console.exe Tests.dll -noshadow -xml results.xml || rc=$?
sed -n 's/.*<assembly [^>]*total="\([0-9]*\)" passed="\([0-9]*\)" failed="\([0-9]*\)" skipped="\([0-9]*\)".*/\2 passed, \3 failed, \4 skipped/p' results.xml
exit $rc
