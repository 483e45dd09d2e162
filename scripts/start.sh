#!/usr/bin/env bash
# Starts the service here: PostgreSQL (scripts/db.sh), the Firebase stand-in, fastcgi-mono-server4
# with the site and nginx on 127.0.0.1:$WEB_PORT. `scripts/start.sh stop` stops them.
set -euo pipefail
REPO=$(cd "$(dirname "$0")/.." && pwd)
RUN="$REPO/.run"; SITE="$REPO/TorvoNor"
WEB_PORT=${WEB_PORT:-58080}; FCGI_PORT=${FCGI_PORT:-59000}; FCM_PORT=${FCM_PORT:-58090}
mkdir -p "$RUN/nginx"

stop() {
  for p in nginx fastcgi fcm; do
    [ -f "$RUN/$p.pid" ] && kill "$(cat "$RUN/$p.pid")" 2>/dev/null || true
    rm -f "$RUN/$p.pid"
  done
}
if [ "${1:-}" = stop ]; then stop; "$REPO/scripts/db.sh" stop; exit 0; fi
stop

"$REPO/scripts/db.sh" start
[ -f "$SITE/bin/TorvoNor.dll" ] || dotnet build "$SITE/TorvoNor.csproj" -nologo -v q

# Settings of this machine: a fresh signing key and the stand-ins' addresses.
SA=$("$REPO/stubs/fcm/service-account.sh" "$FCM_PORT")
cat > "$SITE/local.config" <<CFG
<appSettings>
  <add key="TokenSigningKey" value="$(head -c 48 /dev/urandom | base64 -w0)" />
  <add key="FirebaseServiceAccount" value="$SA" />
  <add key="FcmEndpoint" value="http://127.0.0.1:$FCM_PORT/v1/projects/local-project/messages:send" />
  <add key="GmailPickupDirectory" value="$RUN/gmail-pickup" />
</appSettings>
CFG

nohup python3 "$REPO/stubs/fcm/fcm_stub.py" "$FCM_PORT" --account "$SA" --out "$RUN/fcm-messages.log" > "$RUN/fcm.log" 2>&1 &
echo $! > "$RUN/fcm.pid"
export MONO_IOMAP=all
nohup fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:"$FCGI_PORT" > "$RUN/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"

cat > "$RUN/nginx/nginx.conf" <<CFG
pid $RUN/nginx.pid;
error_log $RUN/nginx/error.log;
events {}
http {
  access_log $RUN/nginx/access.log;
  client_body_temp_path $RUN/nginx/body; fastcgi_temp_path $RUN/nginx/fastcgi;
  proxy_temp_path $RUN/nginx/proxy; uwsgi_temp_path $RUN/nginx/uwsgi; scgi_temp_path $RUN/nginx/scgi;
  server {
    listen 127.0.0.1:$WEB_PORT;
    root $SITE;
    location / {
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CFG
nginx -c "$RUN/nginx/nginx.conf" -p "$RUN/nginx"

for i in $(seq 1 60); do
  curl -sf "http://127.0.0.1:$WEB_PORT/api/status" > /dev/null && break; sleep 1
done
echo "SOLRODOR Mobile API: http://127.0.0.1:$WEB_PORT/ (pushes: $RUN/fcm-messages.log)"
