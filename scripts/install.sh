#!/bin/bash
# Installs what the site needs when it is missing (Mono, its FastCGI host, nginx, MariaDB).
set -e
need=""
command -v mono >/dev/null 2>&1 || need="$need mono-complete"
command -v fastcgi-mono-server4 >/dev/null 2>&1 || need="$need mono-fastcgi-server4"
[ -x /usr/sbin/nginx ] || need="$need nginx"
[ -x /usr/sbin/mariadbd ] || need="$need mariadb-server"
command -v wkhtmltopdf >/dev/null 2>&1 || need="$need wkhtmltopdf"
if [ -n "$need" ]; then
  SUDO=""; [ "$(id -u)" = 0 ] || SUDO=sudo
  $SUDO apt-get update
  DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y $need
fi
