#!/usr/bin/env bash
# SQL Server 的替身（stand-in for SQL Server）：在 127.0.0.1:3307 启动一个 MariaDB，用自己的数据目录，
# 建空数据库 dbo 并装入 JALNENIA.Workflow/sql/JALNENIA.sql。可重复运行，每次从空库开始。
set -euo pipefail
root=$(cd "$(dirname "$0")/../.." && pwd)
data=/tmp/jalnenia-mariadb
sock=$data/mariadb.sock
if ! command -v mariadbd >/dev/null; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
if [ -S "$sock" ]; then
  mariadb-admin --no-defaults -S "$sock" -u root shutdown || true
  for _ in $(seq 30); do [ -S "$sock" ] || break; sleep 1; done
fi
rm -rf "$data" && mkdir -p "$data"
mariadb-install-db --no-defaults --user=root --datadir="$data/db" >/dev/null
nohup mariadbd --no-defaults --user=root --datadir="$data/db" --socket="$sock" --pid-file="$data/mariadb.pid" \
  --bind-address=127.0.0.1 --port=3307 --skip-log-bin --character-set-server=utf8mb4 --sql-mode=MSSQL --lower-case-table-names=1 \
  >"$data/mariadb.log" 2>&1 </dev/null &
for _ in $(seq 60); do
  mariadb-admin --no-defaults -S "$sock" -u root ping >/dev/null 2>&1 && break
  sleep 1
done
mariadb --no-defaults -S "$sock" -u root <<'SQL'
create database dbo;
create user jalnenia@'127.0.0.1' identified by 'jalnenia';
grant all on dbo.* to jalnenia@'127.0.0.1';
SQL
mariadb --no-defaults --default-character-set=utf8mb4 -S "$sock" -u root dbo <"$root/JALNENIA.Workflow/sql/JALNENIA.sql"
echo "SQL Server stand-in (MariaDB) ready on 127.0.0.1:3307"
