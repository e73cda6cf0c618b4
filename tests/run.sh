#!/usr/bin/env bash
# Builds everything and runs all the tests with xunit's console runner under Mono.
# The tests open windows: run it with an X display, e.g. `xvfb-run -a bash tests/run.sh`.
set -u
cd "$(dirname "$0")/.."
dotnet build eAudio.slnx -nologo -v quiet || exit 1
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
mono "$runner" tests/eAudio.Tests/bin/Debug/net48/eAudio.Tests.dll -noshadow -noappdomain 2>&1 | tee /tmp/eAudio.Tests.log
summary=$(grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' /tmp/eAudio.Tests.log | tail -1)
read -r total errors failed skipped <<< "$(echo "$summary" | tr -dc '0-9 ' | tr -s ' ')"
if [ -z "$summary" ]; then
  echo "0 passed, 1 failed"
  exit 1
fi
echo "$((total - errors - failed - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
[ "$((failed + errors))" -eq 0 ] && [ "$total" -gt 0 ]
