#!/usr/bin/env bash
# Stand-in do servidor de banco do ERP: inicia um MariaDB local (pasta própria, 127.0.0.1 e um
# socket) e recria os bancos solus, rms e pws a partir de stubs/db/*.sql.
# DRABERIX_DB_PORT escolhe a porta (padrão 3306); a pasta é /tmp/draberix-db-<porta>.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
port=${DRABERIX_DB_PORT:-3306}
dir=/tmp/draberix-db-$port
sock=$dir/mysqld.sock

if ! command -v mariadbd >/dev/null 2>&1; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi

client() { mariadb --protocol=socket --socket="$sock" -uroot "$@"; }

if ! client -e 'SELECT 1' >/dev/null 2>&1; then
  if [ ! -d "$dir/data/mysql" ]; then
    mkdir -p "$dir/data"
    mariadb-install-db --no-defaults --datadir="$dir/data" --user="$(id -un)" --auth-root-authentication-method=normal >/dev/null
  fi
  nohup mariadbd --no-defaults --datadir="$dir/data" --socket="$sock" --port="$port" \
    --bind-address=127.0.0.1 --user="$(id -un)" --pid-file="$dir/mariadbd.pid" \
    --lower-case-table-names=1 --sql-mode=IGNORE_SPACE,NO_ENGINE_SUBSTITUTION \
    --character-set-server=utf8mb4 --skip-log-bin >"$dir/mariadbd.log" 2>&1 &
  for _ in $(seq 1 60); do
    client -e 'SELECT 1' >/dev/null 2>&1 && break
    sleep 0.5
  done
fi

for banco in solus rms pws; do
  client -e "DROP DATABASE IF EXISTS $banco; CREATE DATABASE $banco CHARACTER SET utf8mb4;"
  client "$banco" < "$here/$banco.sql"
done
# As tabelas do RMS também no solus: o espelho que a exportação para o RMS grava ("Gravar espelho").
client solus < "$here/rms.sql"
client -e "CREATE USER IF NOT EXISTS 'draberix'@'127.0.0.1' IDENTIFIED BY 'draberix';
           CREATE USER IF NOT EXISTS 'draberix'@'localhost' IDENTIFIED BY 'draberix';
           GRANT ALL ON *.* TO 'draberix'@'127.0.0.1'; GRANT ALL ON *.* TO 'draberix'@'localhost';"
echo "MariaDB em 127.0.0.1:$port (socket $sock): bancos solus, rms e pws prontos"
