#!/usr/bin/env bash
# Stand-in for Oracle: MariaDB from Debian on localhost:3306, run in its Oracle SQL mode by the runtime
# stand-in. Installs and starts it when needed, creates the database and user gam and loads the Oracle
# dictionary views. Running it again does no harm.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mariadbd >/dev/null && [ ! -x /usr/sbin/mariadbd ]; then
	apt-get update -qq
	DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
if ! mariadb-admin ping --silent &>/dev/null; then
	mkdir -p /run/mysqld
	chown mysql:mysql /run/mysqld
	(setsid mysqld_safe --bind-address=localhost --port=3306 >/dev/null 2>&1 &)
	for i in $(seq 60); do mariadb-admin ping --silent &>/dev/null && break; sleep 1; done
fi
mariadb -e "CREATE DATABASE IF NOT EXISTS gam; CREATE USER IF NOT EXISTS gam@localhost IDENTIFIED BY 'gam406'; GRANT ALL ON gam.* TO gam@localhost;"
mariadb gam < oracle-dictionary.sql
