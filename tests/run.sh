#!/bin/bash
# The README's test command: builds the library and the tests, starts MariaDB and the
# SQL Server stand-in (db/start.sh), runs the NUnit tests under Mono, stops what it started.
set -e
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
export MONO_EVENTLOG_TYPE=local:${SIVPP_RUN:-/tmp/sivpp-run}/eventlog
dotnet build tests/SIVPP.Library.Tests.csproj -c Release -o tests/bin/out -v q -nologo -clp:ErrorsOnly
sed -i "s/127\.0\.0\.1,[0-9]*/127.0.0.1,${SQLSERVER_PORT:-14330}/" tests/bin/out/SIVPP.Library.Tests.dll.config
bash db/start.sh
trap 'bash db/stop.sh' EXIT
LOG=$(mktemp)
RUNNER=$(ls ~/.nuget/packages/nunit.consolerunner/3.16.3/tools/nunit3-console.exe)
set +e
xvfb-run -a mono "$RUNNER" tests/bin/out/SIVPP.Library.Tests.dll --noresult --labels=Off "$@" | tee "$LOG"
rc=${PIPESTATUS[0]}
passed=$(grep -oP '^\s*Test Count: \d+, Passed: \K\d+' "$LOG" | tail -1)
failed=$(grep -oP '^\s*Test Count: \d+, Passed: \d+, Failed: \K\d+' "$LOG" | tail -1)
echo "${passed:-0} passed, ${failed:-0} failed"
exit $rc
