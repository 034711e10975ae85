#!/usr/bin/env bash
# Runs a command against a private MariaDB: a fresh data dir in a temp folder, mariadbd on
# 127.0.0.1:${DB_PORT:-3307} with lower_case_table_names=1, db/schema.sql loaded, and
# CLIBASE_SERVER set for the command. The server is stopped and its data removed afterwards.
# Usage: bash db/with-db.sh <command> [args...]
set -eu
here=$(cd "$(dirname "$0")" && pwd)
port=${DB_PORT:-3307}
me=$(id -un)
dir=$(mktemp -d /tmp/elronor-db.XXXXXX)
sock=$dir/mysqld.sock

stop() {
  if [ -f "$dir/mysqld.pid" ]; then
    mariadb-admin --no-defaults --socket="$sock" -uroot shutdown >/dev/null 2>&1 || kill "$(cat "$dir/mysqld.pid")" 2>/dev/null || true
  fi
  rm -rf "$dir"
}
trap stop EXIT

mariadb-install-db --no-defaults --datadir="$dir/data" --user="$me" \
  --auth-root-authentication-method=normal --lower-case-table-names=1 >"$dir/install.log" 2>&1 \
  || { cat "$dir/install.log"; exit 1; }

mariadbd --no-defaults --datadir="$dir/data" --socket="$sock" --pid-file="$dir/mysqld.pid" \
  --bind-address=127.0.0.1 --port="$port" --lower-case-table-names=1 --user="$me" \
  --log-error="$dir/error.log" 2>>"$dir/error.log" &

for _ in $(seq 1 60); do
  mariadb-admin --no-defaults --socket="$sock" -uroot ping >/dev/null 2>&1 && break
  sleep 0.5
done
mariadb-admin --no-defaults --socket="$sock" -uroot ping >/dev/null || { cat "$dir/error.log"; exit 1; }

mariadb --no-defaults --socket="$sock" -uroot <<SQL
CREATE USER 'elronor'@'127.0.0.1' IDENTIFIED BY 'elronor-test';
GRANT ALL PRIVILEGES ON *.* TO 'elronor'@'127.0.0.1';
SQL
mariadb --no-defaults --socket="$sock" -uroot < "$here/schema.sql"

export CLIBASE_SERVER="Server=127.0.0.1;Port=$port;Uid=elronor;Pwd=elronor-test;SslMode=None"
"$@"
