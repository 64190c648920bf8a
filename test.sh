#!/usr/bin/env bash
# Builds, starts the whole program on a fresh database, runs the tests over HTTP, stops what it started.
cd "$(dirname "$0")"
mkdir -p data
rm -f data/test.db src/App_Data/app.log
DB=data/test.db ./start.sh > data/test-host.log 2>&1 &
host=$!
for i in $(seq 180); do curl -sf -o /dev/null http://127.0.0.1:8080/Login.aspx && break; sleep 1; done
dotnet test tests -nologo
status=$?
kill $host
wait $host
exit $status
