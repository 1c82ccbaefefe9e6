#!/bin/bash
set -e
cd "$(dirname "$0")"
mkdir -p logs
service mariadb start >> logs/mariadb.log 2>&1
mariadb < Database/pos.sql
dotnet build POS.csproj -v q -nologo
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:$PWD/wwwroot /socket=tcp:127.0.0.1:9000 >> logs/fastcgi.log 2>&1 &
fcgi=$!
nginx -p "$PWD" -c nginx.conf -e logs/nginx.log >> logs/nginx.log 2>&1 &
web=$!
trap 'kill $fcgi $web' EXIT
trap exit INT TERM
wait
