#!/usr/bin/env bash
# Makes the stand-in receiver's HTTPS certificate: a CA (ca.crt/ca.key) and a server certificate
# (server.crt/server.key) for 127.0.0.1 and localhost, plus any further IP addresses given, into
# the folder given. On Linux it then trusts the CA machine-wide, as the installer puts the
# receivers' CA into the Root store, so the program's normal certificate validation accepts it.
# Usage: make-cert.sh <folder> [ip ...]
set -euo pipefail
dir=${1:?usage: make-cert.sh <folder> [ip ...]}
shift
mkdir -p "$dir"
san="IP:127.0.0.1,DNS:localhost"
for ip in "$@"; do san="$san,IP:$ip"; done

openssl req -x509 -newkey rsa:2048 -nodes -sha256 -days 825 -subj "/CN=FasteningManager Receiver Test CA" \
    -addext "basicConstraints=critical,CA:TRUE" -addext "keyUsage=critical,keyCertSign,cRLSign" \
    -keyout "$dir/ca.key" -out "$dir/ca.crt" 2>/dev/null
openssl req -newkey rsa:2048 -nodes -subj "/CN=127.0.0.1" -keyout "$dir/server.key" -out "$dir/server.csr" 2>/dev/null
printf 'subjectAltName=%s\nbasicConstraints=CA:FALSE\nkeyUsage=digitalSignature,keyEncipherment\nextendedKeyUsage=serverAuth\n' "$san" > "$dir/server.ext"
openssl x509 -req -sha256 -days 825 -in "$dir/server.csr" -CA "$dir/ca.crt" -CAkey "$dir/ca.key" -CAcreateserial \
    -extfile "$dir/server.ext" -out "$dir/server.crt" 2>/dev/null

if [ "$(uname -s)" = Linux ]; then
    sudo=""
    [ "$(id -u)" -eq 0 ] || sudo=sudo
    $sudo cp "$dir/ca.crt" /usr/local/share/ca-certificates/fasteningmanager-receiver-ca.crt
    $sudo update-ca-certificates >/dev/null
fi
echo "certificate in $dir (CA: $dir/ca.crt)"
