#!/bin/bash
# Drops and recreates each database of db/ in the private MariaDB, then loads its 00_base.sql
# and its other *.sql files in name order.
set -e
cd "$(dirname "$0")"
export LC_ALL=C
RUN=${SIVPP_RUN:-/tmp/sivpp-run}
sql() { mariadb --no-defaults --socket="$RUN/mariadb.sock" -uroot --default-character-set=utf8mb4 "$@"; }
for db in SIVPP SIVPPHistorico Financeiro CEP Historico; do
  sql -e "DROP DATABASE IF EXISTS $db; CREATE DATABASE $db CHARACTER SET utf8mb4 COLLATE utf8mb4_unicode_ci"
  for f in $db/*.sql; do
    sql "$db" < "$f" || { echo "load.sh: error in db/$f"; exit 1; }
  done
done
echo "db/ loaded"
