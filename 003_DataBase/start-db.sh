#!/usr/bin/env bash
# Starts the Firebird 3 server of Debian's packages (firebird3.0-server, firebird3.0-utils) on 127.0.0.1:3050 when it is
# not running, gives SYSDBA the password the code uses (masterkey), creates the three databases from 003_DataBase/sql/*.sql
# when they are absent, registers the aliases the code opens (dbImageImagem, dbImagedDM, dbImageVideo) in databases.conf,
# and writes the DataBase section of %PUBLIC%\EvviZa\DMConfig.xml. Runs as root; quiet and safe to run many times.
# Settings: FB_DB_DIR (folder of the .fdb files, default <repo>/run/db), public (default <repo>/run/public).
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
root="$(dirname "$here")"
dbdir="${FB_DB_DIR:-$root/run/db}"
public="${public:-$root/run/public}"
conf=/etc/firebird/3.0/databases.conf
pwfile=/etc/firebird/3.0/SYSDBA.password

exec 9>/tmp/evviza-start-db.lock
flock 9

up() { (exec 3<>/dev/tcp/127.0.0.1/3050) 2>/dev/null; }
if ! up; then
    mkdir -p /run/firebird3.0 && chown firebird:firebird /run/firebird3.0
    setsid su -s /bin/sh firebird -c /usr/sbin/firebird </dev/null >/dev/null 2>&1 9>&- &
    for _ in $(seq 1 50); do up && break; sleep 0.2; done
    up || { echo "start-db: Firebird did not start on 127.0.0.1:3050" >&2; exit 1; }
fi

# The .fdb folder must be reachable by the user firebird (a clone under /root is not): else Firebird's own data folder.
mkdir -p "$dbdir" && chown firebird:firebird "$dbdir"
if ! su -s /bin/sh firebird -c "test -w '$dbdir'"; then
    dbdir=/var/lib/firebird/3.0/data/evviza
    mkdir -p "$dbdir" && chown firebird:firebird "$dbdir"
fi

# Aliases: a RootDB without a backslash is an alias (DMConfig RootDBisAlias), and the data classes then open the aliases
# dbImagedDM and dbImageVideo. Firebird re-reads databases.conf when it changes.
for pair in dbImageImagem:imagem dbImagedDM:DM dbImageVideo:Video; do
    alias="${pair%%:*}" line="${pair%%:*} = $dbdir/${pair#*:}.fdb"
    grep -qxF "$line" "$conf" || { sed -i "/^$alias[[:space:]]*=/d" "$conf"; echo "$line" >> "$conf"; }
done

# SYSDBA: masterkey, or the package's random password the first time (then changed to masterkey and written back).
svc() { fbsvcmgr localhost:service_mgr user SYSDBA password "$@"; }
if ! svc masterkey info_server_version >/dev/null 2>&1; then
    pw=$(sed -n 's/^ISC_PASSWORD="\(.*\)"/\1/p' "$pwfile")
    svc "$pw" action_modify_user sec_username SYSDBA sec_password masterkey >/dev/null
    sed -i 's/^ISC_PASSWORD=.*/ISC_PASSWORD="masterkey"/' "$pwfile"
fi
isql() { isql-fb -q -u SYSDBA -p masterkey "$@"; }

for pair in dbImageImagem:imagem dbImagedDM:DM dbImageVideo:Video; do
    alias="${pair%%:*}" name="${pair#*:}"
    [ -f "$dbdir/$name.fdb" ] && continue
    printf "CREATE DATABASE 'localhost:%s' DEFAULT CHARACTER SET WIN1252 COLLATION WIN_PTBR;\nCOMMIT;\n" "$alias" | isql >/dev/null
    if ! isql -b -i "$here/sql/$name.sql" "localhost:$alias" >/dev/null; then
        rm -f "$dbdir/$name.fdb"
        echo "start-db: schema $here/sql/$name.sql failed" >&2
        exit 1
    fi
done

# %PUBLIC%\EvviZa\DMConfig.xml, DataBase section: added to an existing file that lacks it (a section that Admin saved
# stays as it is), or written into a file holding only this section (DMConfig adds the other sections when it loads it).
mkdir -p "$public/EvviZa"
cfg="$public/EvviZa/DMConfig.xml"
section="<DataBase><Server>127.0.0.1</Server><Port>3050</Port><RootDB>dbImageImagem</RootDB><ConnectionString>User ID=sysdba;Password=masterkey;Dialect=3;Charset=WIN1252;</ConnectionString></DataBase>"
if [ -s "$cfg" ] && grep -q "<DMConfig" "$cfg"; then
    grep -q "<DataBase>" "$cfg" || SECTION="$section" perl -0pi -e 's{</DMConfig>}{$ENV{SECTION}</DMConfig>}' "$cfg"
else
    printf '<?xml version="1.0" encoding="utf-8"?>\n<DMConfig>%s</DMConfig>\n' "$section" > "$cfg"
fi
