#!/bin/sh
# Starts a fresh local slapd on ldap://127.0.0.1:3890/ holding databases.ldif; re-runnable.
set -e
PATH=$PATH:/usr/sbin
HERE=$(cd "$(dirname "$0")" && pwd)
DIR=${LDAP_DIR:-/tmp/configeditor-ldap}
URL=ldap://127.0.0.1:3890/

# Stop an instance this script started earlier.
if [ -f "$DIR/slapd.pid" ]; then
    PID=$(cat "$DIR/slapd.pid")
    kill "$PID" 2>/dev/null || true
    while kill -0 "$PID" 2>/dev/null; do sleep 0.2; done
fi

rm -rf "$DIR"
mkdir -p "$DIR/data"
sed "s|@DIR@|$DIR|g" "$HERE/slapd.conf" > "$DIR/slapd.conf"
slapadd -q -f "$DIR/slapd.conf" -l "$HERE/databases.ldif"
slapd -f "$DIR/slapd.conf" -h "$URL"

i=0
until ldapsearch -x -H "$URL" -b dc=example,dc=org -s base >/dev/null 2>&1; do
    i=$((i + 1))
    if [ $i -ge 50 ]; then echo "slapd did not answer on $URL" >&2; exit 1; fi
    sleep 0.2
done
echo "slapd answering on $URL (data in $DIR)"
