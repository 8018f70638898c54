#!/usr/bin/env bash
# Puts on this machine what the build, the tests and the start need, each only when missing.
set -e
need=()
for p in mono-complete mono-fastcgi-server4 nginx-light mariadb-server libmono-system-web-mvc3.0-cil python3-aiosmtpd; do
  dpkg -s "$p" >/dev/null 2>&1 || need+=("$p")
done
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
fi
