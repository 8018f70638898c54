# Settings shared by the scripts. The connection strings of MilaVia/Web.config and
# tests/app.config name the same database port.
top=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
data="$top/.data"
DB_PORT=${DB_PORT:-3316}
SITE_PORT=${SITE_PORT:-8080}
