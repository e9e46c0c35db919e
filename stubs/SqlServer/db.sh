#!/bin/bash
# SQL Server stand-in (TDS endpoint over PostgreSQL): starts/stops PostgreSQL and the stand-in, creates databases.
# Usage: db.sh start | db.sh create NAME | db.sh stop
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
ROOT=$(cd "$HERE/../.." && pwd)
PGBIN=/usr/lib/postgresql/15/bin
PGDATA=${ZENMEFEN_PGDATA:-/tmp/zenmefen-pg}
PGPORT=5433
TDSPORT=${ZENMEFEN_TDSPORT:-1433}
PGCS="Host=127.0.0.1;Port=$PGPORT;Username=postgres"
DLL=$HERE/bin/Debug/net10.0/SqlServer.dll
LOG=${ZENMEFEN_LOGDIR:-/tmp}

pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }

build() { [ -f "$DLL" ] || dotnet build "$HERE/SqlServer.csproj" -nologo -v q >/dev/null; }

start_pg() {
  if [ ! -f "$PGDATA/PG_VERSION" ]; then
    mkdir -p "$PGDATA"; [ "$(id -u)" = 0 ] && chown postgres "$PGDATA"
    pg "$PGBIN/initdb" -D "$PGDATA" -U postgres -A trust -E UTF8 >/dev/null
  fi
  if ! "$PGBIN/pg_isready" -q -h 127.0.0.1 -p $PGPORT; then
    pg "$PGBIN/pg_ctl" -D "$PGDATA" -l "$PGDATA/log" -w -o "-c listen_addresses=127.0.0.1 -p $PGPORT -c unix_socket_directories=$PGDATA -c fsync=off" start >/dev/null
  fi
}

start_tds() {
  build
  if ! (exec 3<>/dev/tcp/127.0.0.1/$TDSPORT) 2>/dev/null; then
    nohup dotnet "$DLL" --port $TDSPORT --pg "$PGCS" >"$LOG/zenmefen-tds.log" 2>&1 &
    echo $! >"$LOG/zenmefen-tds.pid"
    i=0; until (exec 3<>/dev/tcp/127.0.0.1/$TDSPORT) 2>/dev/null; do i=$((i+1)); [ $i -gt 100 ] && { echo "stand-in did not start, see $LOG/zenmefen-tds.log" >&2; exit 1; }; sleep 0.2; done
  fi
}

create() {
  name=$(echo "$1" | tr 'A-Z' 'a-z')
  start_pg; start_tds
  psql -q -h 127.0.0.1 -p $PGPORT -U postgres -d postgres -c "DROP DATABASE IF EXISTS \"$name\" WITH (FORCE)" -c "CREATE DATABASE \"$name\"" >/dev/null
  files="$HERE/host.sql $HERE/seed.sql $ROOT/005_ZENMEFENWorkFlowsWeb/src/script._sql $HERE/seed-wf.sql"
  set --; for f in $files; do [ -f "$f" ] && set -- "$@" "$f"; done
  dotnet "$DLL" --pg "$PGCS" --script "$name" "$@"
}

case "$1" in
  start) start_pg; start_tds
         if [ -z "$(psql -h 127.0.0.1 -p $PGPORT -U postgres -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname='zenmefen'")" ]; then create zenmefen; fi ;;
  create) [ -n "$2" ] || { echo "usage: db.sh create NAME" >&2; exit 2; }; create "$2" ;;
  stop) [ -f "$LOG/zenmefen-tds.pid" ] && kill "$(cat "$LOG/zenmefen-tds.pid")" 2>/dev/null; rm -f "$LOG/zenmefen-tds.pid"
        [ -f "$PGDATA/PG_VERSION" ] && pg "$PGBIN/pg_ctl" -D "$PGDATA" -m fast stop >/dev/null 2>&1 || true ;;
  *) echo "usage: db.sh start | create NAME | stop" >&2; exit 2 ;;
esac
