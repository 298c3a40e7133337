#!/usr/bin/env bash
# Builds, lays out and serves the site on this machine: the SQL Server and SMTP stand-ins on
# loopback, Mono's fastcgi server behind nginx.
#   ./site.sh start   build, lay out and start; prints the address to open
#   ./site.sh stop    stop what start started
#   ./site.sh test    start, run the tests, stop
# Settings (environment): WEB_PORT (8080), SQL_PORT (14330), SMTP_PORT (2525), FCGI_PORT (9000).
set -euo pipefail
ROOT=$(cd "$(dirname "$0")" && pwd)
RUN=$ROOT/.site
WWW=$RUN/www
WEB_PORT=${WEB_PORT:-8080}
SQL_PORT=${SQL_PORT:-14330}
SMTP_PORT=${SMTP_PORT:-2525}
FCGI_PORT=${FCGI_PORT:-9000}

build() {
    dotnet build "$ROOT/src/Login.csproj" -c Release -nologo -v q
    dotnet build "$ROOT/stubs/SqlServer/SqlServer.csproj" -c Release -nologo -v q
    dotnet build "$ROOT/stubs/Smtp/Smtp.csproj" -c Release -nologo -v q
}

layout() {
    rm -rf "$WWW"
    mkdir -p "$WWW/bin" "$WWW/_layouts" "$WWW/_CONTROLTEMPLATES/Login" "$RUN/mail" "$RUN/logs" "$RUN/tmp"
    cp "$ROOT"/src/bin/Release/net48/*.dll "$WWW/bin/"
    cp -r "$ROOT/src/Layouts/." "$WWW/_layouts/"
    cp -r "$ROOT/stubs/SharePoint/site/." "$WWW/"
    for ascx in "$ROOT"/src/*/*UserControl.ascx; do
        item=$(basename "$(dirname "$ascx")")
        mkdir -p "$WWW/_CONTROLTEMPLATES/Login/${item//_/ }"
        cp "$ascx" "$WWW/_CONTROLTEMPLATES/Login/${item//_/ }/${item//_/ }UserControl.ascx"
    done
    sed -e "s|127.0.0.1,14330|127.0.0.1,$SQL_PORT|" \
        -e "s|port=\"2525\"|port=\"$SMTP_PORT\"|" \
        "$ROOT/src/web.config" > "$WWW/web.config"
    cat > "$RUN/nginx.conf" <<CONF
worker_processes 1;
error_log $RUN/logs/nginx-error.log;
pid $RUN/nginx.pid;
events { worker_connections 256; }
http {
    access_log $RUN/logs/nginx-access.log;
    client_body_temp_path $RUN/tmp/body;
    fastcgi_temp_path $RUN/tmp/fastcgi;
    proxy_temp_path $RUN/tmp/proxy;
    uwsgi_temp_path $RUN/tmp/uwsgi;
    scgi_temp_path $RUN/tmp/scgi;
    server {
        listen 127.0.0.1:$WEB_PORT;
        root $WWW;
        index default.aspx;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_index default.aspx;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
        }
    }
}
CONF
}

wait_for() { # url
    for _ in $(seq 1 120); do
        if curl -sf -o /dev/null "$1"; then return 0; fi
        sleep 1
    done
    echo "no answer from $1" >&2
    return 1
}

start() {
    stop >/dev/null 2>&1 || true
    build
    layout
    cd "$RUN"
    nohup mono "$ROOT/stubs/SqlServer/bin/Release/net48/SqlServer.exe" "$SQL_PORT" "$ROOT/src/Database/Login.sql" \
        > "$RUN/logs/sqlserver.log" 2>&1 & echo $! > "$RUN/sqlserver.pid"
    nohup mono "$ROOT/stubs/Smtp/bin/Release/net48/Smtp.exe" "$SMTP_PORT" "$RUN/mail" \
        > "$RUN/logs/smtp.log" 2>&1 & echo $! > "$RUN/smtp.pid"
    nohup fastcgi-mono-server4 /applications=/:"$WWW" /socket=tcp:127.0.0.1:$FCGI_PORT /loglevels=Standard \
        > "$RUN/logs/fastcgi.log" 2>&1 & echo $! > "$RUN/fastcgi.pid"
    nginx -c "$RUN/nginx.conf" -p "$RUN"
    wait_for "http://127.0.0.1:$WEB_PORT/_forms/default.aspx"
    echo "Site started: open http://127.0.0.1:$WEB_PORT/ (mail goes to $RUN/mail)"
}

stop() {
    [ -f "$RUN/nginx.pid" ] && nginx -c "$RUN/nginx.conf" -p "$RUN" -s stop 2>/dev/null || true
    for name in fastcgi sqlserver smtp; do
        if [ -f "$RUN/$name.pid" ]; then kill "$(cat "$RUN/$name.pid")" 2>/dev/null || true; rm -f "$RUN/$name.pid"; fi
    done
    echo "Site stopped."
}

case "${1:-}" in
    start) start ;;
    stop) stop ;;
    test)
        start
        trap stop EXIT
        SITE_URL="http://127.0.0.1:$WEB_PORT" MAIL_DIR="$RUN/mail" dotnet test "$ROOT/tests/Login.Tests/Login.Tests.csproj" -nologo
        ;;
    *) echo "usage: $0 start|stop|test" >&2; exit 2 ;;
esac
