#!/usr/bin/env bash
# Runs the private PostgreSQL 15 cluster that stands in for SQL Server (see stubs/SqlServerOnPostgres). As root.
#   scripts/db.sh start   create the cluster and the database talbelio when missing, and start it
#   scripts/db.sh stop    stop it
#   scripts/db.sh reset   start, then drop and recreate the database talbelio
# PGPORT (default 55432) picks the port.
set -euo pipefail
REPO="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
export PGPORT="${PGPORT:-55432}"
BIN=/usr/lib/postgresql/15/bin
DB=talbelio
RUN="$REPO/.run"
mkdir -p "$RUN"
as_pg() { (cd / && runuser -u postgres -- "$@"); }
# The postgres user must reach its folders; where it cannot reach the repo, they go to /tmp.
as_pg test -x "$RUN" || RUN="/tmp/talbelio-pg-$PGPORT"
DATA="$RUN/pgdata"
SOCK="$RUN/pgsock"

sql() { PGOPTIONS="-c client_min_messages=warning" "$BIN/psql" -h 127.0.0.1 -U postgres -X -q -A -t -v ON_ERROR_STOP=1 "$@"; }

create_db() {
    sql -d postgres -c "CREATE DATABASE $DB" -c "ALTER DATABASE $DB SET search_path = dbo, public"
    sql -d "$DB" -c "CREATE SCHEMA dbo"
    sql -d "$DB" < "$REPO/stubs/SqlServerOnPostgres/compat.sql"
    if [ -f "$REPO/TalbeLio.Repository/Database/schema.sql" ]; then
        sql -d "$DB" < "$REPO/TalbeLio.Repository/Database/schema.sql"
    fi
}

start() {
    install -d -o postgres -g postgres -m 700 "$DATA" "$SOCK"
    if [ ! -s "$DATA/PG_VERSION" ]; then
        as_pg "$BIN/initdb" -D "$DATA" -U postgres --auth=trust -E UTF8 --no-locale > /dev/null
    fi
    if ! as_pg "$BIN/pg_ctl" -D "$DATA" status > /dev/null 2>&1; then
        as_pg "$BIN/pg_ctl" -D "$DATA" -l "$DATA/server.log" -w -s \
            -o "-c listen_addresses=127.0.0.1 -p $PGPORT -k $SOCK" start
    fi
    if [ -z "$(sql -d postgres -c "SELECT 1 FROM pg_database WHERE datname = '$DB'")" ]; then
        create_db
    fi
    echo "PostgreSQL 15 on 127.0.0.1:$PGPORT, database $DB, user postgres (trust), data $DATA"
    echo "SQL Server form: Data Source=127.0.0.1,$PGPORT;Initial Catalog=$DB;User ID=postgres;Password=postgres"
}

case "${1:-}" in
    start) start ;;
    stop)
        if [ -s "$DATA/PG_VERSION" ] && as_pg "$BIN/pg_ctl" -D "$DATA" status > /dev/null 2>&1; then
            as_pg "$BIN/pg_ctl" -D "$DATA" -s -m fast -w stop
        fi ;;
    reset)
        start > /dev/null
        sql -d postgres -c "DROP DATABASE IF EXISTS $DB WITH (FORCE)"
        create_db
        start ;;
    *) echo "usage: $0 start|stop|reset" >&2; exit 2 ;;
esac
