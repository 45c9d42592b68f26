#!/usr/bin/env bash
# Starts IxviVan against the stand-ins: builds src/ and the site stand-in, starts the site stand-in (stubs/AdbSite)
# on 127.0.0.1:$ADB_PORT (default 8080) and the FTP upload server (python3-pyftpdlib, the user name and password
# that frmMessVideoSnaps.UploadFtpAltervista sends) on 127.0.0.1:$FTP_PORT (default 2121) with uploads in $FTP_DIR (default
# /tmp/ixvivan-ftp), points IxviVan.ini beside the exe at them, runs the program (mono, MONO_IOMAP=all, stubs/bin
# first in PATH) and stops both servers when it exits. Without a desktop: xvfb-run -a stubs/start.sh
set -euo pipefail
root="$(cd "$(dirname "$0")/.." && pwd)"
port="${ADB_PORT:-8080}"
ftp_port="${FTP_PORT:-2121}"
ftp_dir="${FTP_DIR:-/tmp/ixvivan-ftp}"
out="$root/src/bin/Debug/net48"

dotnet build "$root/src/IxviVan.csproj" -nologo -v q
dotnet build "$root/stubs/AdbSite/AdbSite.csproj" -nologo -v q

mono "$root/stubs/AdbSite/bin/Debug/net48/AdbSite.exe" "$port" > "$out/AdbSite.log" 2>&1 &
site=$!
mkdir -p "$ftp_dir"
/usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p "$ftp_port" -w -d "$ftp_dir" -u "<FTP_USERNAME>" -P "<FTP_PASSWORD>" > "$out/ftp.log" 2>&1 &
ftp=$!
trap 'kill $site $ftp 2>/dev/null' EXIT
for i in $(seq 100); do (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.1; done

ini="$out/IxviVan.ini"
touch "$ini"
sed -i '1s/^\xEF\xBB\xBF//; s/\r$//' "$ini"
grep -qx '\[system\]' "$ini" || echo '[system]' >> "$ini"
awk -v site="home_page=http://127.0.0.1:$port" -v ftp="upload_ftp=ftp://127.0.0.1:$ftp_port/" '
  /^\[/ { system_section = ($0 == "[system]") }
  system_section && /^(home_page|upload_ftp)=/ { next }
  { print }
  $0 == "[system]" { print site; print ftp }' "$ini" > "$ini.new"
mv "$ini.new" "$ini"

cd "$out"
MONO_IOMAP=all PATH="$root/stubs/bin:$PATH" mono IxviVan.exe
