#!/bin/bash
# Starts MariaDB (fresh, loaded from db/), the SQL Server stand-in on 127.0.0.1:1433, the SMTP stand-in on
# 127.0.0.1:2525 (mail in run/mail), the S3 stand-in on 127.0.0.1:4569 (data in run/s3), the Rapaport price-sheet
# stand-in on 127.0.0.1:8091, the AlveLia shipping stand-in on 127.0.0.1:8092, the partner stock service on :8093,
# Rapnet's on https://127.0.0.1:8094, the carriers' tracking stand-in on :8095, the partner stock APIs' on :8096,
# the push services' (FCM :8097, APNs TLS :8098) and the site on
# http://127.0.0.1:8080/ (nginx and fastcgi-mono-server4); runs until stopped (Ctrl-C or
# scripts/stop.sh). With -d it starts everything in the background and returns.
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
RUN="$ROOT/run"
mkdir -p "$RUN/nginx-temp" "$RUN/logs"
# Folders the pages write to (downloads, certificates, stock sheets).
mkdir -p "$ROOT/site/Download" "$ROOT/site/Certificate/ResizedImage" "$ROOT/site/Stock/Download" "$ROOT/site/App_Data/Downloads" \
  "$ROOT/site/Files/Download"
"$ROOT/scripts/stop.sh" >/dev/null 2>&1 || true
"$ROOT/scripts/db.sh"
dotnet "$ROOT/stubs/SqlServer/bin/SqlServerStub.dll" --mariadb-socket "$RUN/mysql.sock" >"$RUN/logs/sqlserver.log" 2>&1 &
echo $! > "$RUN/sqlserver.pid"
for i in $(seq 1 50); do (echo > /dev/tcp/127.0.0.1/1433) 2>/dev/null && break; sleep 0.2; done
node "$ROOT/stubs/smtp/server.js" >"$RUN/logs/smtp.log" 2>&1 &
echo $! > "$RUN/smtp.pid"
node "$ROOT/stubs/s3/server.js" >"$RUN/logs/s3.log" 2>&1 &
echo $! > "$RUN/s3.pid"
node "$ROOT/stubs/rapaport/server.js" >"$RUN/logs/rapaport.log" 2>&1 &
echo $! > "$RUN/rapaport.pid"
node "$ROOT/stubs/stockserver/server.js" >"$RUN/logs/stockserver.log" 2>&1 &
echo $! > "$RUN/stockserver.pid"
node "$ROOT/stubs/alvelia/server.js" >"$RUN/logs/alvelia.log" 2>&1 &
echo $! > "$RUN/alvelia.pid"
for s in partners rapnet carriers push; do
  node "$ROOT/stubs/$s/server.js" >"$RUN/logs/$s.log" 2>&1 &
  echo $! > "$RUN/$s.pid"
done
for port in "${SMTP_PORT:-2525}" "${S3_PORT:-4569}" "${RAPAPORT_PORT:-8091}" "${ALVELIA_PORT:-8092}" "${STOCKSERVER_PORT:-8093}" \
            "${PARTNERS_PORT:-8096}" "${RAPNET_PORT:-8094}" "${CARRIERS_PORT:-8095}" \
            "${PUSH_PORT:-8097}" "${APNS_PORT:-8098}"; do
  for i in $(seq 1 50); do (echo > /dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done
done
# Mono's SmtpClient checks the certificate of STARTTLS (EnableSsl) and the site sets no
# ServerCertificateValidationCallback: the SMTP stand-in's self-signed one (made in run/smtp/ at its
# first start) goes into Mono's trust store of this user, with the Rapnet stand-in's (run/rapnet/, reached by the
# site's WCF client over HTTPS) and the push stand-in's (run/push/, APNs over TLS). cert-sync makes the store hold
# just the list it is given; the store is kept in run/config/.mono (XDG_CONFIG_HOME, also the site's) so that
# other checkouts' starts do not replace it.
export XDG_CONFIG_HOME="$RUN/config"
cat "$RUN/smtp/cert.pem" "$RUN/rapnet/cert.pem" "$RUN/push/cert.pem" > "$RUN/trust.pem" 2>/dev/null || true
cert-sync --quiet --user "$RUN/trust.pem" >/dev/null 2>&1 || true
sed "s|@RUN@|$RUN|g; s|@SITE@|$ROOT/site|g" "$ROOT/scripts/nginx.conf" > "$RUN/nginx.conf"
export MONO_IOMAP=all
fastcgi-mono-server4 --applications=/:"$ROOT/site" --socket=tcp:127.0.0.1:9000 \
  >"$RUN/logs/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
for i in $(seq 1 100); do (echo > /dev/tcp/127.0.0.1/9000) 2>/dev/null && break; sleep 0.2; done
/usr/sbin/nginx -c "$RUN/nginx.conf" -p "$RUN"
echo "site: http://127.0.0.1:8080/index.aspx"
if [ "$1" != "-d" ]; then
  trap '"$ROOT/scripts/stop.sh"; exit 0' INT TERM
  wait
fi
