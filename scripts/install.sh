#!/bin/bash
# Installs what the site needs when it is missing (Mono, its FastCGI host, nginx, MariaDB, wkhtmltopdf, Node and npm),
# and the Node packages of the SMTP and S3 stand-ins (stubs/smtp, stubs/s3).
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
need=""
command -v mono >/dev/null 2>&1 || need="$need mono-complete"
command -v fastcgi-mono-server4 >/dev/null 2>&1 || need="$need mono-fastcgi-server4"
[ -x /usr/sbin/nginx ] || need="$need nginx"
[ -x /usr/sbin/mariadbd ] || need="$need mariadb-server"
command -v wkhtmltopdf >/dev/null 2>&1 || need="$need wkhtmltopdf"
command -v npm >/dev/null 2>&1 || need="$need nodejs npm"
if [ -n "$need" ]; then
  SUDO=""; [ "$(id -u)" = 0 ] || SUDO=sudo
  $SUDO apt-get update
  DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y $need
fi
for stub in smtp s3; do
  [ -d "$ROOT/stubs/$stub/node_modules" ] || (cd "$ROOT/stubs/$stub" && npm ci --no-audit --no-fund)
done
