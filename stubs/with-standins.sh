#!/usr/bin/env bash
# Runs a command "with the stand-ins" in place of what can't be had here (the app's backend, its mail
# server, the Play Store page): in a private mount namespace it bind-mounts a hosts file that maps every
# host the app names to 127.0.0.1, makes a certificate for those names and trusts it for this run only
# (SSL_CERT_FILE), starts stubs/AstroServer (HTTP 80, HTTPS 443, SMTP 587), runs the command, stops it.
# Needs root (for the namespace and the ports); the machine's own files stay unchanged.
# Usage: stubs/with-standins.sh COMMAND [ARGS...]
set -euo pipefail
here="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
if [ "${STANDINS_NAMESPACE:-}" != 1 ]; then
    exec unshare --mount --propagation private env STANDINS_NAMESPACE=1 bash "${BASH_SOURCE[0]}" "$@"
fi

hosts=(api.horoscope-service.example astro.horoscope-service.example api.astro-service.example
    astro.astro-service.example api.astroservice.example api-service.example astro-service.example
    api.service.example astro.service.example api.birthrecords.example api.birthsync.example
    api.example astro.example charts.example horoscope-api.example api.astrology.example
    astro-site.example contact.example play.google.com smtp.gmail.com)

work="$(mktemp -d "${TMPDIR:-/tmp}/standins.XXXXXX")"
server_pid=""
cleanup() {
    if [ -n "$server_pid" ]; then kill "$server_pid" 2>/dev/null || true; wait "$server_pid" 2>/dev/null || true; fi
    rm -rf "$work"
}
trap cleanup EXIT

{ cat /etc/hosts; for h in "${hosts[@]}"; do echo "127.0.0.1 $h"; done; } > "$work/hosts"
mount --bind "$work/hosts" /etc/hosts

# A certificate authority for this run, and the servers' certificate for every host, signed by it.
san="$(printf 'DNS:%s,' "${hosts[@]}")"
(
    cd "$work"
    openssl req -x509 -newkey rsa:2048 -nodes -days 2 -subj "/CN=Stand-ins CA" -keyout ca.key -out ca.pem \
        -addext "basicConstraints=critical,CA:TRUE" -addext "keyUsage=critical,keyCertSign,cRLSign" 2>/dev/null
    openssl req -newkey rsa:2048 -nodes -subj "/CN=stand-ins" -keyout server.key -out server.csr 2>/dev/null
    printf 'subjectAltName=%s\nbasicConstraints=CA:FALSE\nextendedKeyUsage=serverAuth\n' "${san%,}" > server.ext
    openssl x509 -req -in server.csr -CA ca.pem -CAkey ca.key -CAcreateserial -days 2 -out server.pem -extfile server.ext 2>/dev/null
    openssl pkcs12 -export -out server.pfx -inkey server.key -in server.pem -certfile ca.pem -passout pass:
    cat /etc/ssl/certs/ca-certificates.crt ca.pem > trusted.pem 2>/dev/null || cp ca.pem trusted.pem
)
export SSL_CERT_FILE="$work/trusted.pem"
export STANDIN_CERT="$work/server.pfx"
export STANDIN_DATA="${STANDIN_DATA:-$work/data}"
manifest="$here/../birthData.Droid/Properties/AndroidManifest.xml"
export STANDIN_STORE_VERSION="${STANDIN_STORE_VERSION:-$(sed -n 's/.*android:versionName="\([^"]*\)".*/\1/p' "$manifest")}"

dotnet build "$here/AstroServer/AstroServer.csproj" -nologo -v quiet -o "$work/server" > "$work/build.log" || { cat "$work/build.log"; exit 1; }
dotnet "$work/server/AstroServer.dll" > "$work/server.log" 2>&1 &
server_pid=$!
for port in 80 443 587; do
    for _ in $(seq 150); do
        if (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then break; fi
        if ! kill -0 "$server_pid" 2>/dev/null; then cat "$work/server.log"; exit 1; fi
        sleep 0.2
    done
done

set +e
"$@"
status=$?
set -e
exit "$status"
