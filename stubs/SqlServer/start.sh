#!/bin/bash
# Starts PostgreSQL, makes the login that the DBManager tests and example use when it is missing
# (user dbmanager, password dbmanager, with a database of the same name), then starts the SQL
# Server stand-in in the background, built beforehand by `dotnet build Libraries.slnx`.
set -euo pipefail
cd "$(dirname "$0")"
read -r version cluster port status rest < <(pg_lsclusters --no-header | head -1)
[ "$status" = online ] || pg_ctlcluster "$version" "$cluster" start
su postgres -c "psql -q -p $port -v ON_ERROR_STOP=1 -v login=dbmanager -v password=dbmanager" <<'SQL'
SELECT NOT EXISTS (SELECT FROM pg_roles WHERE rolname = :'login') AS missing \gset
\if :missing
CREATE ROLE :"login" LOGIN PASSWORD :'password';
\endif
SELECT NOT EXISTS (SELECT FROM pg_database WHERE datname = :'login') AS missing \gset
\if :missing
CREATE DATABASE :"login" OWNER :"login";
\endif
SQL
if ! (echo > /dev/tcp/127.0.0.1/1433) 2>/dev/null; then
	nohup dotnet bin/Debug/net10.0/SqlServer.dll "$port" > "${TMPDIR:-/tmp}/sqlserver-stand-in.log" 2>&1 &
	for attempt in $(seq 50); do
		(echo > /dev/tcp/127.0.0.1/1433) 2>/dev/null && break
		sleep 0.2
	done
fi
echo "SQL Server stand-in on 127.0.0.1:1433"
