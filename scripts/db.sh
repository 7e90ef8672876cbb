#!/bin/bash
# Starts MariaDB as the project's own process on a fresh data folder in run/ (socket run/mysql.sock,
# no TCP port, sql_mode MSSQL), creates the databases that the connection strings name and loads db/.
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
RUN="$ROOT/run"
DATA="$RUN/mariadb"
SOCK="$RUN/mysql.sock"
rm -rf "$DATA"; mkdir -p "$DATA" "$RUN/logs"
OPTS="--no-defaults --datadir=$DATA --socket=$SOCK --skip-networking --lower-case-table-names=1 --user=root"
mariadb-install-db $OPTS --auth-root-authentication-method=normal >"$RUN/logs/mariadb-install.log" 2>&1
/usr/sbin/mariadbd $OPTS --sql-mode=MSSQL --pid-file="$RUN/mariadb.pid" --log-error="$RUN/logs/mariadb.log" 2>>"$RUN/logs/mariadb.log" &
for i in $(seq 1 60); do [ -S "$SOCK" ] && mariadb --no-defaults -S "$SOCK" -uroot -e 'select 1' >/dev/null 2>&1 && break; sleep 0.5; done
load() { # database, folder
  mariadb --no-defaults -S "$SOCK" -uroot -e "CREATE DATABASE IF NOT EXISTS $1 CHARACTER SET utf8mb4"
  for f in "$ROOT"/db/$2/*.sql; do
    [ -f "$f" ] || continue
    mariadb --no-defaults -S "$SOCK" -uroot --init-command="SET sql_mode='MSSQL'" "$1" < "$f" || { echo "db: $f failed" >&2; exit 1; }
  done
}
load RALLEREXDB web
load RALLEREXSOFT soft
load FTSALE ftsale
load SALE_DISC sale_disc
