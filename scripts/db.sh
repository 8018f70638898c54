#!/usr/bin/env bash
# Starts the MariaDB stand-in for SQL Server (127.0.0.1 only, MSSQL mode, database dbo) in .data/mariadb;
# with --fresh, or on first start, loads it anew from MilaVia/App_Data/MilaVia.sql.
set -e
. "$(dirname "$0")/settings.sh"
db="$data/mariadb"
if [ "$1" = --fresh ] || [ ! -d "$db/dbo" ]; then
  [ ! -f "$data/mariadb.pid" ] || { echo "the database is running: scripts/stop.sh first"; exit 1; }
  rm -rf "$db"; mkdir -p "$db"
  mariadb-install-db --no-defaults --datadir="$db" --user=root --auth-root-authentication-method=normal >/dev/null
  load=1
fi
if [ ! -f "$data/mariadb.pid" ]; then
  mariadbd --no-defaults --datadir="$db" --socket="$db/mysql.sock" --port="$DB_PORT" --bind-address=127.0.0.1 \
    --sql-mode=MSSQL --character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci --user=root \
    --log-error="$data/mariadb.log" --pid-file="$data/mariadb.pid" > "$data/mariadb.out" 2>&1 &
  for i in $(seq 60); do mariadb-admin --socket="$db/mysql.sock" -uroot ping >/dev/null 2>&1 && break; sleep 0.5; done
fi
if [ -n "$load" ]; then
  mariadb --socket="$db/mysql.sock" -uroot <<SQL
CREATE DATABASE dbo CHARACTER SET utf8mb4;
CREATE USER milavia@'127.0.0.1' IDENTIFIED BY 'milavia';
GRANT ALL ON dbo.* TO milavia@'127.0.0.1';
SQL
  mariadb --socket="$db/mysql.sock" -uroot --default-character-set=utf8mb4 dbo < "$top/MilaVia/App_Data/MilaVia.sql"
fi
