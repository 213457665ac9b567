#!/usr/bin/env bash
# Builds the whole solution and runs the xunit tests under Mono (Xvfb for the windows).
# Prints the closing line "N passed, N failed" from the runner's summary.
set -eo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build SignificantOfflineClient.sln -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
xvfb-run -a mono "$runner" tests/bin/Debug/Tests.dll -noshadow -parallel none "$@" | tee /tmp/xunit-summary.txt
status=${PIPESTATUS[0]}
set -e
summary=$(grep -E "Total: [0-9]+" /tmp/xunit-summary.txt | tail -1)
total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
exit $status
