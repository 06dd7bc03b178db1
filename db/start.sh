#!/bin/bash
# Starts a private MariaDB (datadir, socket and pid under $SIVPP_RUN), loads db/ into it afresh
# (db/load.sh) and starts the SQL Server stand-in (stubs/SqlServer) in front of it.
# Needs mariadb-server (mariadb-install-db, mariadbd) and the .NET SDK; installs nothing.
set -e
cd "$(dirname "$0")/.."
export SIVPP_RUN=${SIVPP_RUN:-/tmp/sivpp-run} MARIADB_PORT=${MARIADB_PORT:-3307} SQLSERVER_PORT=${SQLSERVER_PORT:-14330}
RUN=$SIVPP_RUN
mkdir -p "$RUN/tmp"
vivo() { [ -f "$1" ] && kill -0 "$(cat "$1")" 2>/dev/null; }
porta() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

if ! vivo "$RUN/mariadb.pid"; then
  if [ ! -d "$RUN/mariadb/mysql" ]; then
    mariadb-install-db --no-defaults --user=root --datadir="$RUN/mariadb" --lower-case-table-names=1 \
      --auth-root-authentication-method=normal --skip-test-db > "$RUN/install-db.log" 2>&1
  fi
  mariadbd --no-defaults --user=root --datadir="$RUN/mariadb" --socket="$RUN/mariadb.sock" \
    --pid-file="$RUN/mariadb.pid" --tmpdir="$RUN/tmp" --port="$MARIADB_PORT" --bind-address=127.0.0.1 --lower-case-table-names=1 \
    --character-set-server=utf8mb4 --collation-server=utf8mb4_unicode_ci --sql-mode=STRICT_TRANS_TABLES,ERROR_FOR_DIVISION_BY_ZERO,NO_ENGINE_SUBSTITUTION,NO_BACKSLASH_ESCAPES --log-error="$RUN/mariadb.log" >> "$RUN/mariadb.log" 2>&1 &
  for i in $(seq 60); do
    mariadb-admin --no-defaults --socket="$RUN/mariadb.sock" -uroot ping >/dev/null 2>&1 && break
    sleep 1
  done
  mariadb-admin --no-defaults --socket="$RUN/mariadb.sock" -uroot ping >/dev/null || { cat "$RUN/mariadb.log"; exit 1; }
fi
echo "MariaDB: 127.0.0.1:$MARIADB_PORT (socket $RUN/mariadb.sock)"

bash db/load.sh

# The stand-in is always started from the current sources.
if vivo "$RUN/sqlserver.pid"; then kill "$(cat "$RUN/sqlserver.pid")"; sleep 1; fi
dotnet build stubs/SqlServer -c Release -o "$RUN/sqlserver" -v q -nologo > "$RUN/sqlserver-build.log" 2>&1 \
  || { cat "$RUN/sqlserver-build.log"; exit 1; }
SIVPP_MARIADB="Server=127.0.0.1;Port=$MARIADB_PORT;User ID=root" \
  nohup dotnet "$RUN/sqlserver/SqlServer.dll" > "$RUN/sqlserver.log" 2>&1 &
echo $! > "$RUN/sqlserver.pid"
for i in $(seq 60); do porta "$SQLSERVER_PORT" && break; sleep 0.5; done
porta "$SQLSERVER_PORT" || { cat "$RUN/sqlserver.log"; exit 1; }
echo "SQL Server stand-in: 127.0.0.1:$SQLSERVER_PORT"
