#!/bin/bash
# Builds everything and runs the xunit tests under Mono (run it under xvfb-run -a).
set -e
cd "$(dirname "$0")/.."
dotnet build DC.sln -nologo -v q -clp:ErrorsOnly
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
set +e
MONO_IOMAP=all mono "$runner" bin/DC.Tests.dll -parallel none -noshadow -appdomains denied "$@" | tee /tmp/dc-tests.log
rc=${PIPESTATUS[0]}
line=$(grep -E "Total: [0-9]+" /tmp/dc-tests.log | tail -1)
total=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
echo "$((total - failed)) passed, $((failed + errors)) failed"
exit $rc
