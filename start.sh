#!/usr/bin/env bash
# Builds the site and the stand-ins, starts the stand-ins of stubs/ (SQL Server, SMS gateway, payment service),
# fastcgi-mono-server4 and nginx on 127.0.0.1, and prints the site's URL. stop.sh stops them.
# DATA names the folder of the database, the SMS outbox, the logs and the pids (default .data/).
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD
DATA=$(mkdir -p "${DATA:-$ROOT/.data}" && cd "${DATA:-$ROOT/.data}" && pwd)
SITE=$ROOT/src/CommonXIAdmission
SQL_PORT=14330 SMS_PORT=5051 PAYMENT_PORT=5052 FASTCGI_PORT=9000 HTTP_PORT=8080

dotnet build "$SITE" -v q -nologo >"$DATA/build.log" || { cat "$DATA/build.log"; exit 1; }
dotnet build stubs/Server -v q -nologo -o "$DATA/stubs" >>"$DATA/build.log" || { cat "$DATA/build.log"; exit 1; }

wait_port() { for _ in $(seq 300); do (echo >"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0; sleep 0.2; done; echo "port $1 did not open" >&2; exit 1; }

dotnet "$DATA/stubs/Server.dll" "$DATA/CommonXIAdmission.db" src/Database/CommonXIAdmission.sql "$DATA/sms-outbox.txt" \
    $SQL_PORT $SMS_PORT $PAYMENT_PORT >"$DATA/stubs.log" 2>&1 &
echo $! >"$DATA/stubs.pid"
wait_port $SQL_PORT; wait_port $SMS_PORT; wait_port $PAYMENT_PORT

http_proxy=http://127.0.0.1:$SMS_PORT no_proxy=127.0.0.1,localhost \
    fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FASTCGI_PORT >"$DATA/fastcgi.log" 2>&1 &
echo $! >"$DATA/fastcgi.pid"
wait_port $FASTCGI_PORT

cat >"$DATA/nginx.conf" <<CONF
pid $DATA/nginx.pid;
error_log $DATA/nginx-error.log;
events {}
http {
    access_log off;
    client_max_body_size 20m;
    client_body_buffer_size 20m;
    client_body_temp_path $DATA/nginx-body;
    server {
        listen 127.0.0.1:$HTTP_PORT;
        # The code's own URLs spell these pages in other cases, as IIS allows.
        rewrite (?i)^/xireport\.aspx\$ /XIReport.aspx last;
        rewrite (?i)^/default\.aspx\$ /Default.aspx last;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME $SITE\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
        }
    }
}
CONF
nginx -c "$DATA/nginx.conf"
wait_port $HTTP_PORT
echo "http://127.0.0.1:$HTTP_PORT/Default.aspx"
