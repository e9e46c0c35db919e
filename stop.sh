#!/usr/bin/env bash
# Stops what start.sh started.
cd "$(dirname "$0")"
run=.run
[ -f $run/nginx.pid ] && nginx -c "$(pwd)/$run/nginx.conf" -s stop 2>/dev/null
[ -f $run/fastcgi.pid ] && kill "$(cat $run/fastcgi.pid)" 2>/dev/null && rm -f $run/fastcgi.pid
./stubs/SqlServer/db.sh stop
exit 0
