#!/bin/bash
# ./site.sh serves the site at http://127.0.0.1:8080/, with the mail stand-in, until stopped.
# ./site.sh test installs what is missing, starts the site on a fresh database, runs the tests and stops it again.
set -e
cd "$(dirname "$0")"
if [ "$1" = test ]; then
  packages="mono-complete mono-fastcgi-server4 nginx-light sqlite3 libmono-microsoft-web-infrastructure1.0-cil ca-certificates-mono openssl"
  dpkg -s $packages >/dev/null 2>&1 || { apt-get update -q; DEBIAN_FRONTEND=noninteractive apt-get install -y -q $packages; }
  rm -f src/App_Data/airline.db
fi
dotnet build src -nologo -v q
[ -f src/App_Data/airline.db ] || sqlite3 src/App_Data/airline.db < src/App_Data/schema.sql
mkdir -p obj
# The mail stand-in's certificate is made and trusted once a machine; a subject of its own keeps Mono's store from
# holding an older certificate under the same name.
key=/etc/ssl/private/airline-mail.key certificate=/usr/local/share/ca-certificates/airline-mail.crt
if [ ! -f $key ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost/O=Airline mail $(date +%s)" \
    -addext subjectAltName=DNS:localhost -keyout $key -out $certificate
  update-ca-certificates
fi
dotnet build stubs/mail -nologo -v q -o obj/mail
dotnet obj/mail/MailServer.dll $certificate $key mail & pids=$!
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 & pids="$pids $!"
nginx -p "$PWD/" -c nginx.conf & pids="$pids $!"
trap 'kill $pids' EXIT
for i in $(seq 60); do curl -sf -o /dev/null http://127.0.0.1:8080/ && break; sleep 2; done
echo "serving http://127.0.0.1:8080/"
if [ "$1" = test ]; then MAIL_DIR="$PWD/mail" dotnet test tests -nologo; else wait; fi
