#!/bin/bash
# Stops the SQL Server stand-in and the private MariaDB that db/start.sh started (by their pid files).
RUN=${SIVPP_RUN:-/tmp/sivpp-run}
for p in sqlserver mariadb; do
  if [ -f "$RUN/$p.pid" ]; then
    pid=$(cat "$RUN/$p.pid")
    kill "$pid" 2>/dev/null && while kill -0 "$pid" 2>/dev/null; do sleep 0.2; done
    rm -f "$RUN/$p.pid"
  fi
done
