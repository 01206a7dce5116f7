#!/usr/bin/env bash
# Stops what start.sh started (DATA as for start.sh).
cd "$(dirname "$0")"
DATA=${DATA:-$PWD/.data}
for name in nginx fastcgi stubs; do
    [ -f "$DATA/$name.pid" ] && kill "$(cat "$DATA/$name.pid")" 2>/dev/null
    rm -f "$DATA/$name.pid"
done
exit 0
