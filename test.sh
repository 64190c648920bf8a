#!/usr/bin/env bash
# Builds, starts the whole program on a fresh database, runs the tests over HTTP, stops what it started.
cd "$(dirname "$0")"
dotnet build src/AppFrame.csproj -nologo -v q
