#!/usr/bin/env bash
# Installs PostgreSQL from Debian's packages where it is missing, starts it, and creates the
# database, user and schema that src/config/BrariVan.config.xml names (ConnectionInformation).
set -euo pipefail
cd "$(dirname "$0")/.."

if ! ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1; then
	apt-get update
	DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi
if [ -z "$(pg_lsclusters -h)" ]; then
	pg_createcluster "$(ls /usr/lib/postgresql | sort -n | tail -1)" main
fi
read -r version cluster port status _ < <(pg_lsclusters -h | head -1)
if [ "$status" != "online" ]; then
	pg_ctlcluster "$version" "$cluster" start
fi

su postgres -c "psql -q -v ON_ERROR_STOP=1 -p $port" <<'SQL'
select 'create role brarivan login password ''brarivan'''
where not exists (select 1 from pg_roles where rolname = 'brarivan')\gexec
select 'create database brarivan owner brarivan'
where not exists (select 1 from pg_database where datname = 'brarivan')\gexec
SQL
PGPASSWORD=brarivan PGOPTIONS="--client-min-messages=warning" psql -q -h localhost -p "$port" -U brarivan -d brarivan -v ON_ERROR_STOP=1 -f src/database/UIMetadataVersion.sql
