#!/usr/bin/env bash
# Starts the site and everything it runs on, all bound to 127.0.0.1: PostgreSQL, the SQL Server
# stand-in (stubs/SqlServer), the SMTP sink, Mono's FastCGI server and nginx (site on port 8080).
# Installs what is missing and builds first. A service that already answers is left as it is; each
# one started here is written to $STARTED ("name pid"), which ./test.sh uses to stop them.
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD
RUN=$ROOT/.run
WEB=$ROOT/WebApplication2
STARTED=${STARTED:-$RUN/started}
export LANG=C.UTF-8 DOTNET_NOLOGO=1 DOTNET_CLI_TELEMETRY_OPTOUT=1
mkdir -p "$RUN/mail/cur" "$RUN/mail/new" "$RUN/mail/tmp" "$RUN/nginx"

missing=""
for p in mono-devel mono-fastcgi-server4 nginx-light postgresql python3-aiosmtpd; do
  dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
fi

dotnet build "$WEB/WebApplication2.csproj" -nologo -v q
dotnet build "$ROOT/stubs/SqlServer/SqlServer.csproj" -nologo -v q

up() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
await() { # port name
  for _ in $(seq 90); do up "$1" && return 0; sleep 1; done
  echo "$2 did not start; see $RUN/$2.log" >&2
  exit 1
}
start() { # name port command...
  local name=$1 port=$2
  shift 2
  up "$port" && return 0
  "$@" >"$RUN/$name.log" 2>&1 &
  echo "$name $!" >>"$STARTED"
  await "$port" "$name"
}

# PostgreSQL: a cluster of the program's own, trusted on loopback only.
PGBIN=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)
if [ ! -f "$RUN/pg/PG_VERSION" ]; then
  mkdir -p "$RUN/pg"
  chown postgres "$RUN/pg"
  runuser -u postgres -- "$PGBIN/initdb" -D "$RUN/pg" -U postgres --auth=trust -E UTF8 >"$RUN/initdb.log"
fi
if ! up 5433; then
  runuser -u postgres -- "$PGBIN/pg_ctl" -D "$RUN/pg" -w -l "$RUN/pg/server.log" \
    -o "-p 5433 -k $RUN/pg -c listen_addresses=127.0.0.1" start >/dev/null
  echo "postgres $(head -n 1 "$RUN/pg/postmaster.pid")" >>"$STARTED"
fi

start sqlserver 1433 dotnet "$ROOT/stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll" 1433 \
  "Host=127.0.0.1;Port=5433;Username=postgres;Database=postgres" "$WEB/App_Data/schema.sql"
start smtp 25 /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:25 -c aiosmtpd.handlers.Mailbox "$RUN/mail"
start fastcgi 9000 fastcgi-mono-server4 "/applications=/:$WEB" /socket=tcp:127.0.0.1:9000

cat >"$RUN/nginx.conf" <<EOF
daemon off;
error_log $RUN/nginx/error.log;
pid $RUN/nginx/nginx.pid;
events {}
http {
  access_log off;
  server {
    listen 127.0.0.1:8080;
    root $WEB;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:9000;
    }
  }
}
EOF
start nginx 8080 nginx -p "$RUN/nginx" -c "$RUN/nginx.conf"

echo "The site: http://127.0.0.1:8080/Admin/login.aspx  (user admin, password admin)"
