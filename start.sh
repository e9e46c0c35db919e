#!/usr/bin/env bash
# Starts the web site on this machine: the database (PostgreSQL and the SQL Server stand-in, creating the
# database ZENMEFEN when there is none), fastcgi-mono-server4 and nginx, all on 127.0.0.1. Prints the URL.
set -euo pipefail
cd "$(dirname "$0")"
root=$(pwd)
web="$root/005_ZENMEFENWorkFlowsWeb/src"
port=${WEB_PORT:-8080}
fcgi=${FASTCGI_PORT:-9123}
run="$root/.run"; mkdir -p "$run"
[ -f "$web/bin/ZENMEFEN.WorkFlows.Web.dll" ] || dotnet build "$web/ZENMEFEN.WorkFlows.Web.csproj" -nologo -v q
./stubs/SqlServer/db.sh start
export MONO_IOMAP=all
if ! [ -f "$run/fastcgi.pid" ] || ! kill -0 "$(cat "$run/fastcgi.pid")" 2>/dev/null; then
  nohup fastcgi-mono-server4 /applications=/:"$web" /socket=tcp:127.0.0.1:$fcgi \
    /logfile="$run/fastcgi.log" /loglevels=Standard >"$run/fastcgi.out" 2>&1 &
  echo $! >"$run/fastcgi.pid"
fi
cat >"$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events {}
http {
  access_log $run/nginx-access.log;
  client_body_temp_path $run/nginx-body;
  fastcgi_temp_path $run/nginx-fastcgi;
  client_max_body_size 10m;
  server {
    listen 127.0.0.1:$port;
    root $web;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$fcgi;
    }
  }
}
CONF
if [ -f "$run/nginx.pid" ] && kill -0 "$(cat "$run/nginx.pid")" 2>/dev/null; then nginx -c "$run/nginx.conf" -s reload
else nginx -c "$run/nginx.conf"; fi
# waits until the login page answers (the first request compiles the pages)
for i in $(seq 1 90); do
  status=$( (exec 3<>"/dev/tcp/127.0.0.1/$port" && printf 'GET /Login.aspx HTTP/1.0\r\nHost: 127.0.0.1\r\n\r\n' >&3 && head -n 1 <&3) 2>/dev/null || true)
  case "$status" in *" 200 "*) break ;; esac
  [ "$i" = 90 ] && { echo "the site does not answer; see $run/fastcgi.log and $run/nginx-error.log" >&2; exit 1; }
  sleep 1
done
echo "http://127.0.0.1:$port/Login.aspx"
