#!/bin/bash
# Stops what start.sh started (site, SQL Server, SMTP, S3, Rapaport, partner stock service, AlveLia, partner API,
# Rapnet and carrier stand-ins, MariaDB).
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
RUN="$ROOT/run"
[ -f "$RUN/nginx.pid" ] && kill "$(cat "$RUN/nginx.pid")" 2>/dev/null
[ -f "$RUN/fastcgi.pid" ] && kill "$(cat "$RUN/fastcgi.pid")" 2>/dev/null
[ -f "$RUN/sqlserver.pid" ] && kill "$(cat "$RUN/sqlserver.pid")" 2>/dev/null
[ -f "$RUN/smtp.pid" ] && kill "$(cat "$RUN/smtp.pid")" 2>/dev/null
[ -f "$RUN/s3.pid" ] && kill "$(cat "$RUN/s3.pid")" 2>/dev/null
[ -f "$RUN/rapaport.pid" ] && kill "$(cat "$RUN/rapaport.pid")" 2>/dev/null
[ -f "$RUN/stockserver.pid" ] && kill "$(cat "$RUN/stockserver.pid")" 2>/dev/null
[ -f "$RUN/alvelia.pid" ] && kill "$(cat "$RUN/alvelia.pid")" 2>/dev/null
for s in partners rapnet carriers; do [ -f "$RUN/$s.pid" ] && kill "$(cat "$RUN/$s.pid")" 2>/dev/null; done
if [ -f "$RUN/mariadb.pid" ]; then
  pid="$(cat "$RUN/mariadb.pid")"; kill "$pid" 2>/dev/null
  for i in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
fi
rm -f "$RUN/nginx.pid" "$RUN/fastcgi.pid" "$RUN/sqlserver.pid" "$RUN/smtp.pid" "$RUN/s3.pid" "$RUN/rapaport.pid" "$RUN/stockserver.pid" "$RUN/alvelia.pid" \
  "$RUN/partners.pid" "$RUN/rapnet.pid" "$RUN/carriers.pid"
exit 0
