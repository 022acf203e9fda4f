#!/usr/bin/env bash
# ./run.sh test   install what is missing, build, start MariaDB, the claims-core stand-in and the
#                 service, run the tests, then stop what it started
# ./run.sh start  the same without the tests, leaving everything running
# ./run.sh stop   stop what ./run.sh start left running
set -euo pipefail
cd "$(dirname "$0")"
root=$PWD
mode=${1:-test}

stop() {
    for name in nginx fastcgi claims-core; do
        if [ -f ".run/$name.pid" ]; then
            kill "$(cat ".run/$name.pid")" 2>/dev/null || true
            rm -f ".run/$name.pid"
        fi
    done
    if [ -f .run/mariadb.started ]; then
        service mariadb stop >/dev/null
        rm -f .run/mariadb.started
    fi
}

if [ "$mode" = stop ]; then
    stop
    exit 0
fi
stop

packages="mono-complete mono-fastcgi-server4 nginx-light mariadb-server"
if ! dpkg -s $packages >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $packages
fi

dotnet build src/Claim_Digitization.csproj
mkdir -p .run
mcs -out:.run/ClaimsCore.exe -r:System.Web.Extensions stubs/ClaimsCore/ClaimsCore.cs

if ! service mariadb status >/dev/null 2>&1; then
    service mariadb start
    touch .run/mariadb.started
fi
mariadb < db/schema.sql

claims_core=$(sed -n 's/.*key="ClaimsCoreUrl" value="\([^"]*\)".*/\1/p' src/Web.config)
mono .run/ClaimsCore.exe "$claims_core" stubs/ClaimsCore/claims.json > .run/claims-core.log 2>&1 &
echo $! > .run/claims-core.pid
fastcgi-mono-server4 /applications=/:"$root/src" /socket=tcp:127.0.0.1:9000 > .run/fastcgi.log 2>&1 &
echo $! > .run/fastcgi.pid
nginx -p "$root/" -c deploy/nginx.conf &
if [ "$mode" = test ]; then
    trap stop EXIT
fi

# The first request compiles the service; wait until it answers (nginx says 502 until then).
for i in $(seq 60); do
    code=$(curl -s -o /dev/null -m 30 -w '%{http_code}' http://127.0.0.1:8090/Service1.svc || true)
    if [ "$code" != 000 ] && [ "$code" != 502 ]; then
        break
    fi
    sleep 1
done
echo "Service: http://127.0.0.1:8090/Service1.svc/ESB_DigitizedData"

if [ "$mode" = test ]; then
    dotnet test tests/Claim_Digitization.Tests/Claim_Digitization.Tests.csproj
fi
