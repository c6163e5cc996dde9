#!/bin/sh
# Starts PostgreSQL, the site and the push gateway stand-in on http://127.0.0.1:8080 and keeps them up.
# "./start.sh test" starts them on a fresh database, runs the tests, then stops what it started.
set -e
cd "$(dirname "$0")"
root=$(pwd)
conf=/tmp/mideno-nginx.conf
service postgresql start
[ "$1" != test ] || su postgres -c "dropdb --if-exists mideno"
su postgres -c "psql -tAc \"select 1 from pg_roles where rolname = 'mideno'\"" | grep -q 1 ||
    su postgres -c "psql -qc \"create role mideno login password 'mideno'\""
su postgres -c "createdb -O mideno mideno" 2>/dev/null || true
export PGPASSWORD=mideno
[ -n "$(psql -h 127.0.0.1 -U mideno -d mideno -tAc "select to_regclass('mo')")" ] ||
    psql -q -h 127.0.0.1 -U mideno -d mideno -f src/schema.sql
mkdir -p /var/tmp/emailNotify
dotnet build src -nologo -v q
cat > $conf <<END
pid /tmp/mideno-nginx.pid;
events {}
http {
    server {
        listen 127.0.0.1:8080;
        root $root/src;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
END
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:$root/src,/push:$root/stubs /socket=tcp:127.0.0.1:9000 &
fcgi=$!
nginx -c $conf
stop="kill $fcgi; nginx -s stop -c $conf"
[ "$1" != test ] || stop="$stop; service postgresql stop"
trap "$stop" EXIT
trap exit INT TERM
if [ "$1" = test ]; then
    for i in $(seq 60); do curl -sf http://127.0.0.1:8080/Default.aspx >/dev/null && break; sleep 1; done
    dotnet test tests
else
    wait $fcgi
fi
