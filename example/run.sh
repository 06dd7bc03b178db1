#!/bin/bash
# The README's start command: builds the example, starts MariaDB and the SQL Server stand-in
# with db/ loaded (db/start.sh), runs the example under Mono and stops what it started.
set -e
cd "$(dirname "$0")/.."
export MONO_EVENTLOG_TYPE=local:${SIVPP_RUN:-/tmp/sivpp-run}/eventlog
dotnet build example/Example.csproj -c Release -o example/bin/out -v q -nologo -clp:ErrorsOnly
sed -i "s/127\.0\.0\.1,[0-9]*/127.0.0.1,${SQLSERVER_PORT:-14330}/" example/bin/out/SIVPP.Example.exe.config
bash db/start.sh > /dev/null
trap 'bash db/stop.sh > /dev/null' EXIT
mono example/bin/out/SIVPP.Example.exe
