#!/usr/bin/env bash
# Builds the site, the stand-ins and the tests, starts everything on a fresh database, runs the tests over HTTP
# and stops what it started, whatever the result.
set -euo pipefail
cd "$(dirname "$0")"
export DATA
DATA=$(mktemp -d)
trap './stop.sh; rm -rf "$DATA"' EXIT
dotnet build tests -v q -nologo
./start.sh
dotnet test tests --no-build 2>&1 | tee "$DATA/test.log"
sed -nE 's/.*Failed: +([0-9]+), Passed: +([0-9]+).*/\2 passed, \1 failed/p' "$DATA/test.log"
