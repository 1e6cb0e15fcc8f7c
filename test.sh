#!/usr/bin/env bash
# Builds every part and runs all tests under Mono and Xvfb; ends with the runner's totals.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build TalteRo.sln -nologo -v q
cd tests/bin/Debug/net48
rc=0
xvfb-run -a mono xunit.console.exe Tests.dll -noshadow -xml results.xml || rc=$?
sed -n 's/.*<assembly [^>]*total="\([0-9]*\)" passed="\([0-9]*\)" failed="\([0-9]*\)" skipped="\([0-9]*\)".*/\2 passed, \3 failed, \4 skipped/p' results.xml
exit $rc
