#!/usr/bin/env bash
# Builds and starts the program: the SQL Server stand-in, fastcgi-mono-server4 serving src/ and
# nginx on 127.0.0.1:8080. Ctrl+C stops all three. DB names the database file (default data/app.db,
# made from src/App_Data/schema.sql when missing).
set -e
cd "$(dirname "$0")"
DB=${DB:-data/app.db}
mkdir -p data/nginx
dotnet build src/AppFrame.csproj -nologo -v q
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q -o data/sqlserver
trap 'kill $pids 2>/dev/null; wait' EXIT
trap 'exit 0' INT TERM
dotnet data/sqlserver/SqlServer.dll 14330 "$DB" src/App_Data/schema.sql & pids=$!
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 & pids="$pids $!"
nginx -p "$PWD/" -c host/nginx.conf & pids="$pids $!"
echo "Sign in at http://127.0.0.1:8080/Login.aspx"
wait
