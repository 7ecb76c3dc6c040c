#!/usr/bin/env bash
# Builds the whole suite (through the test project), starts the Firebird server with the three databases, and runs the xunit tests under Mono.
# Arguments are handed to the xunit console runner (e.g. -class Tests.DMConfigTests).
set -euo pipefail
cd "$(dirname "$0")"
export public="${public:-$PWD/run/public}" MONO_IOMAP=all
mkdir -p "$public"
bash 003_DataBase/start-db.sh
flock /tmp/build.lock dotnet build tests/tests.csproj -nologo -v q   # tests.csproj references every part
# the runner is started from bin/, beside the programs: the forms look for EvviZa.exe in Application.StartupPath
cp "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net472/* bin/
runner=bin/xunit.console.exe
log=$(mktemp)
set +e
xvfb-run -a -s "-screen 0 1600x1200x24" mono "$runner" bin/tests.dll -noshadow -parallel none "$@" 2>&1 | tee "$log"
rc=${PIPESTATUS[0]}
set -e
# the runner's summary as one closing line: "N passed, N failed"
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$log" | tail -1 |
  awk '{ printf "%d passed, %d failed, %d skipped\n", $1-$2-$3-$4, $2+$3, $4 }'
rm -f "$log"
exit "$rc"
