#!/usr/bin/env bash
# Runs the setup's installer class (FasteningManager.Setup.Custom) the way the Windows installer does, install (with commit) then
# uninstall, under Mono on a folder laid out like an installed program, and checks what each step leaves.
# Needs root and mono-devel, xvfb, xdotool, openssl; and the dll built first by
#   dotnet build FasteningManager.Setup.Custom/FasteningManager.Setup.Custom.csproj
# Mono keeps the machine's registry in /etc/mono/registry and its certificate stores in /usr/share/.mono; the
# script runs in its own mount namespace with empty folders over both, so this machine's are left untouched.
set -u
[ -z "${SETUP_TEST_NS:-}" ] && exec env SETUP_TEST_NS=1 unshare -m bash "$0" "$@"
cd "$(dirname "$0")/../.."
dll=$PWD/FasteningManager.Setup.Custom/bin/Debug/net48/FasteningManager.Setup.Custom.dll
[ -f "$dll" ] || { echo "build FasteningManager.Setup.Custom first: $dll missing"; echo "0 passed, 1 failed"; exit 1; }

work=$(mktemp -d)
trap 'rm -rf "$work"' EXIT
mkdir -p /etc/mono/registry /usr/share/.mono "$work/registry" "$work/certstore"
mount --bind "$work/registry" /etc/mono/registry
mount --bind "$work/certstore" /usr/share/.mono
mcs -nologo -r:System.Configuration.Install.dll -out:"$work/InstallUtil.exe" stubs/InstallUtil/InstallUtil.cs
mcs -nologo -out:"$work/Check.exe" tests/Setup/Check.cs

# The installed program's folder.
app=$work/app
mkdir -p "$app/runtimes/win-x64/native"
echo "native library" > "$app/runtimes/win-x64/native/e_sqlite3.dll"
openssl req -x509 -newkey rsa:2048 -nodes -keyout "$work/key.pem" -subj "/CN=Setup Test" -days 1 \
    -outform DER -out "$app/setup.cer" 2>/dev/null
cat > "$app/FasteningManager.dll.config" <<'XML'
<?xml version="1.0" encoding="utf-8"?>
<configuration>
  <appSettings>
    <add key="Theme" value="Dark" />
    <add key="Language" value="en" />
    <add key="RetryCount" value="3" />
  </appSettings>
</configuration>
XML

# The installer writes Windows paths (runtimes\win-x64\native), which MONO_IOMAP resolves; its culture is Japanese
# here. A message box (the uninstall's closing notice, or any error) is answered with Return while setup runs.
setup() {
    timeout 120 xvfb-run -a bash -c '
        env MONO_IOMAP=all LC_ALL=ja_JP.UTF-8 mono "$@" & pid=$!
        while kill -0 $pid 2>/dev/null; do sleep 1; xdotool key Return; done
        wait $pid' setup "$work/InstallUtil.exe" "$@" "/Dir=$app" /ExtendedFiles=e_sqlite3.dll /CertFile=setup.cer "$dll" \
        > "$work/setup.log" 2>&1
    local rc=$?
    [ $rc -eq 0 ] || cat "$work/setup.log"
    return $rc
}
passed=0 failed=0
check() {
    if [ "$2" = "$3" ]; then passed=$((passed + 1)); echo "ok   $1"
    else failed=$((failed + 1)); echo "FAIL $1: got '$2', expected '$3'"; fi
}
setting() { sed -n "s/.*key=\"$1\" value=\"\([^\"]*\)\".*/\1/p" "$app/FasteningManager.dll.config"; }

setup; check "install and commit succeed" $? 0
check "install copies the native file up into the folder" "$(cat "$app/e_sqlite3.dll" 2>&1)" "native library"
check "install adds the certificate to the Root store" "$(mono "$work/Check.exe" cert "$app/setup.cer")" present
check "install sets the compatibility value" "$(mono "$work/Check.exe" reg "$app/FasteningManager.exe")" "~ DPIUNAWARE"
check "commit sets Language from the culture, other settings kept" "$(setting Theme) $(setting Language) $(setting RetryCount)" "Dark ja 3"

setup /u; check "uninstall succeeds" $? 0
check "uninstall removes the native file" "$([ -e "$app/e_sqlite3.dll" ] && echo present || echo absent)" absent
check "uninstall removes the certificate" "$(mono "$work/Check.exe" cert "$app/setup.cer")" absent
check "uninstall removes the compatibility value" "$(mono "$work/Check.exe" reg "$app/FasteningManager.exe")" absent

echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
