#!/usr/bin/env bash
# Ends what scripts/start.sh started, each by its pid.
. "$(dirname "$0")/settings.sh"
for name in nginx fastcgi mariadb; do
  f="$data/$name.pid"
  [ -f "$f" ] || continue
  pid=$(cat "$f"); kill "$pid" 2>/dev/null
  for i in $(seq 40); do kill -0 "$pid" 2>/dev/null || break; sleep 0.5; done
  rm -f "$f"
done
