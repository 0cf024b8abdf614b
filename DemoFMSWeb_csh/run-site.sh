#!/usr/bin/env bash
# Starts the DemoFMSWeb_csh site: the SQL Server stand-in (port 14330, as web.config says),
# mono-fastcgi-server4 serving site/, and nginx in front of it on 127.0.0.1:PORT (default 8080).
# Prints the site's address, then runs until stopped.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
root=$(cd "$here/.." && pwd)
port=${1:-8080}
fcgi_port=$((port + 1))
work=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$work"' EXIT

dotnet build "$here/DemoFMSWeb_csh.csproj" -v q -nologo > "$work/build.log" || { cat "$work/build.log"; exit 1; }
dotnet build "$root/stubs/SqlServer/SqlServer.csproj" -v q -nologo > "$work/build.log" || { cat "$work/build.log"; exit 1; }

dotnet "$root/stubs/SqlServer/bin/Debug/net10.0/SqlServerStandIn.dll" 14330 "$root/database/FMStocks.sql" > "$work/sqlserver.log" 2>&1 &
fastcgi-mono-server4 /applications=/:"$here/site" /socket=tcp:127.0.0.1:$fcgi_port > "$work/fastcgi.log" 2>&1 &

mkdir -p "$work/tmp"
cat > "$work/nginx.conf" <<CONF
daemon off;
worker_processes 1;
pid $work/nginx.pid;
error_log $work/nginx-error.log;
events { worker_connections 64; }
http {
  access_log off;
  include /etc/nginx/mime.types;
  client_body_temp_path $work/tmp/body;
  fastcgi_temp_path $work/tmp/fastcgi;
  proxy_temp_path $work/tmp/proxy;
  uwsgi_temp_path $work/tmp/uwsgi;
  scgi_temp_path $work/tmp/scgi;
  server {
    listen 127.0.0.1:$port;
    root $here/site;
    location = / { rewrite ^ /default.aspx last; }
    location ~* \.(css|js|png|xls)\$ { }
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$fcgi_port;
    }
  }
}
CONF
nginx -c "$work/nginx.conf" &

for i in $(seq 1 60); do
  if curl -sf -o /dev/null "http://127.0.0.1:$port/default.aspx"; then break; fi
  sleep 1
done
echo "DemoFMSWeb_csh: http://127.0.0.1:$port/"
wait
