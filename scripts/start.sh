#!/usr/bin/env bash
# Builds the site, starts the database (scripts/db.sh, which takes --fresh), then serves MilaVia
# with fastcgi-mono-server4 behind nginx at http://127.0.0.1:$SITE_PORT/. scripts/stop.sh ends it all.
set -e
. "$(dirname "$0")/settings.sh"
mkdir -p "$data"
dotnet build "$top/MilaVia/MilaVia.csproj" -nologo -v q
"$top/scripts/db.sh" "$@"
if [ ! -f "$data/fastcgi.pid" ]; then
  rm -f "$data/fastcgi.sock"
  MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$top/MilaVia" /socket=unix:"$data/fastcgi.sock" \
    /logfile="$data/fastcgi.log" > "$data/fastcgi.out" 2>&1 &
  echo $! > "$data/fastcgi.pid"
  cat > "$data/nginx.conf" <<CONF
user root;
pid $data/nginx.pid;
error_log $data/nginx.log;
events {}
http {
  access_log off;
  client_body_temp_path $data/nginx-body;
  server {
    listen 127.0.0.1:$SITE_PORT;
    root $top/MilaVia;
    location = /Scripts/MzTreeView.js { default_type application/javascript; alias $top/stubs/MzTreeView.js; }
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass unix:$data/fastcgi.sock;
    }
  }
}
CONF
  nginx -c "$data/nginx.conf"
fi
for i in $(seq 120); do curl -sf -o /dev/null "http://127.0.0.1:$SITE_PORT/Account/Login" && break; sleep 1; done
echo "MilaVia is serving at http://127.0.0.1:$SITE_PORT/ (scripts/stop.sh stops it)"
