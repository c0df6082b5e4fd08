#!/usr/bin/env bash
# Builds the Weltara TimeTracker module and serves it in the stand-in CMS site (stubs/Cuyahoga)
# with fastcgi-mono-server4 behind nginx on 127.0.0.1, over PostgreSQL on 127.0.0.1.
#   bash run.sh start   installs what is missing, starts PostgreSQL, creates the database with the
#                       schema and example data if it is missing, builds, lays out site/, serves it
#   bash run.sh stop    stops the site's nginx and fastcgi-mono-server4
#   bash run.sh install installs what is missing from Debian
#   bash run.sh test    starts as above on a new database, runs the tests, then stops
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD
SITE=$ROOT/site
PORT=${PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9000}
MODULE=$SITE/Modules/Weltara-TimeTracker

install_missing() {
    local missing=()
    command -v mono >/dev/null || missing+=(mono-complete)
    command -v fastcgi-mono-server4 >/dev/null || missing+=(mono-fastcgi-server4)
    command -v nginx >/dev/null || missing+=(nginx-light)
    command -v curl >/dev/null || missing+=(curl)
    ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1 || missing+=(postgresql)
    if [ ${#missing[@]} -gt 0 ]; then
        apt-get update -q
        DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${missing[@]}"
    fi
}

sql() { runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 "$@"; }

database() {
    local version
    version=$(ls /usr/lib/postgresql | sort -n | tail -n 1)
    # A copy of a machine that ran the server may keep its pid and lock files: when no server answers, they are stale
    if ! pg_isready -q -h 127.0.0.1; then
        rm -f /var/run/postgresql/.s.PGSQL.*.lock
        pg_ctlcluster "$version" main start
    fi
    [ "$(sql -tAc "SELECT 1 FROM pg_roles WHERE rolname = 'weltara'")" = 1 ] ||
        sql -c "CREATE ROLE weltara LOGIN PASSWORD 'weltara'"
    if [ "${1:-}" != new ] && [ "$(sql -tAc "SELECT 1 FROM pg_database WHERE datname = 'weltara'")" = 1 ]; then
        return
    fi
    sql -c "DROP DATABASE IF EXISTS weltara WITH (FORCE)" -c "CREATE DATABASE weltara OWNER weltara"
    cat src/Install/Database/postgresql/install.sql stubs/Cuyahoga/schema.sql stubs/IssueTracker/schema.sql example-data.sql |
        PGPASSWORD=weltara psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U weltara -d weltara >/dev/null
}

build() {
    rm -rf "$SITE"
    dotnet build src/Weltara.TimeTracker.csproj -nologo -v q -o "$SITE/bin"
    cp stubs/Cuyahoga/site/* "$SITE/"
    mkdir -p "$MODULE/Admin" "$SITE/tmp"
    cp src/Web/*.ascx "$MODULE/"
    cp src/Web/Admin/*.aspx "$MODULE/Admin/"
}

serve() {
    # The worker runs as whoever starts the site, so it can reach site/tmp even inside a private folder
    cat > "$SITE/nginx.conf" <<CONF
user $(id -un) $(id -gn);
worker_processes 1;
pid $SITE/nginx.pid;
error_log $SITE/nginx-error.log;
events { worker_connections 64; }
http {
    access_log off;
    client_body_temp_path $SITE/tmp;
    fastcgi_temp_path $SITE/tmp;
    proxy_temp_path $SITE/tmp;
    server {
        listen 127.0.0.1:$PORT;
        root $SITE;
        location / {
            fastcgi_split_path_info ^(.+\.aspx)(/.*)\$;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO \$fastcgi_path_info;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
        }
    }
}
CONF
    fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FASTCGI_PORT > "$SITE/fastcgi.log" 2>&1 &
    echo $! > "$SITE/fastcgi.pid"
    nginx -c "$SITE/nginx.conf" -p "$SITE"
    for _ in $(seq 120); do
        curl -sf -o /dev/null "http://127.0.0.1:$PORT/SignIn.aspx" && break
        sleep 1
    done
    curl -sf -o /dev/null "http://127.0.0.1:$PORT/SignIn.aspx"
    echo "Sign in:      http://127.0.0.1:$PORT/SignIn.aspx?UserName=admin"
    echo "Time entry:   http://127.0.0.1:$PORT/section.aspx/1 (section 2: no issue tracker)"
    echo "Admin pages:  http://127.0.0.1:$PORT/Modules/Weltara-TimeTracker/Admin/Admin.aspx?NodeId=1&SectionId=1"
}

stop() {
    for name in nginx fastcgi; do
        if [ -f "$SITE/$name.pid" ]; then
            kill "$(cat "$SITE/$name.pid")" 2>/dev/null || true
            rm -f "$SITE/$name.pid"
        fi
    done
}

case "${1:-}" in
    start) stop; install_missing; database; build; serve ;;
    stop) stop ;;
    install) install_missing ;;
    test)
        stop; install_missing; database new; build; serve
        trap stop EXIT
        SITE_URL="http://127.0.0.1:$PORT" dotnet test tests/Weltara.TimeTracker.Tests.csproj -nologo
        ;;
    *) echo "usage: bash run.sh start|stop|test|install" >&2; exit 2 ;;
esac
