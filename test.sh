#!/usr/bin/env bash
# Builds the whole suite (through the test project), starts the Firebird server with the three databases, and runs the
# xunit tests under Mono inside xvfb-run. Arguments are handed to the xunit console runner (e.g. -class Tests.PacienteTests).
# Without arguments each test class runs in a process of its own: Mono's WinForms can crash natively when two UI
# threads run at once (EvviZa's splash screen has its own), and such a crash ends only that class, which runs once more.
set -euo pipefail
cd "$(dirname "$0")"
export public="${public:-$PWD/run/public}" MONO_IOMAP=all

if [ "${TEST_SH_INNER:-}" = 1 ]; then
    # a runner that has printed its summary but does not exit (the Firebird client's pool timer can fail while Mono
    # shuts down) is ended after five minutes; its summary counts
    run() { timeout -k 10 300 mono bin/xunit.console.exe bin/tests.dll -noshadow -parallel none "$@" 2>&1 | tee "$log"; }
    log=$(mktemp)
    if [ $# -gt 0 ]; then
        set +e; run "$@"; rc=${PIPESTATUS[0]}; set -e
        totals=$(sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$log" | tail -1)
    else
        rc=0 totals="0 0 0 0"
        for class in $(grep -l "\[Fact\]" -r tests --include=*.cs | xargs sed -n 's/^ *public \(sealed \)\{0,1\}class \([A-Za-z0-9_]*\).*/\2/p' | sort -u); do
            for try in 1 2; do
                set +e; run -class "Tests.$class"; crc=${PIPESTATUS[0]}; set -e
                grep -q "=== TEST EXECUTION SUMMARY ===" "$log" && break
                echo "test.sh: Tests.$class ended without its summary (exit $crc); running it once more"
            done
            t=$(sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$log" | tail -1)
            [ -n "$t" ] || t="1 1 0 0"
            echo "$t" | awk '{ exit ($2 + $3 > 0) }' || rc=1
            totals=$(echo "$totals $t" | awk '{ print $1+$5, $2+$6, $3+$7, $4+$8 }')
        done
    fi
    rm -f "$log"
    # the runner's summary as one closing line: "N passed, N failed"
    echo "$totals" | awk 'NF == 4 { printf "%d passed, %d failed, %d skipped\n", $1-$2-$3-$4, $2+$3, $4 }'
    exit "$rc"
fi

mkdir -p "$public"
bash 003_DataBase/start-db.sh
bash 004_EvviZa/start-printer.sh
flock /tmp/build.lock dotnet build tests/tests.csproj -nologo -v q   # tests.csproj references every part
# the runner is started from bin/, beside the programs: the forms look for EvviZa.exe in Application.StartupPath
cp "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net472/* bin/
TEST_SH_INNER=1 exec xvfb-run -a -s "-screen 0 1600x1200x24" bash "$0" "$@"
