#!/usr/bin/env bash
# Stand-in for the printer that CustomReport's Printer prints to (a Windows printer, none here):
# CUPS with Debian's cups-pdf backend. Makes a queue "PDF" that writes each job as a PDF file into
# /var/spool/cups-pdf/out and makes it the default printer; installs the packages when missing and
# starts cupsd when it isn't running. When all is set up already it only checks (well under a
# second). Needs root for the first run.
set -euo pipefail
queue=PDF
out=/var/spool/cups-pdf/out
conf=/etc/cups/cups-pdf.conf

ready() {
    lpstat -r 2>/dev/null | grep -q "is running" &&
        [ "$(lpstat -d 2>/dev/null)" = "system default destination: $queue" ] &&
        lpstat -p "$queue" 2>/dev/null | grep -q "enabled" &&
        grep -qx "Out $out" "$conf" 2>/dev/null
}
ready && exit 0

missing=()
for p in cups printer-driver-cups-pdf; do
    dpkg -s "$p" >/dev/null 2>&1 || missing+=("$p")
done
if [ ${#missing[@]} -gt 0 ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y "${missing[@]}"
fi

# Every user's jobs go to one folder that anyone can read.
mkdir -p "$out"
chmod 1777 "$out"
sed -i -e "s|^#\?Out .*|Out $out|" -e "s|^#\?AnonDirName .*|AnonDirName $out|" -e "s|^#\?UserUMask .*|UserUMask 0000|" "$conf"
grep -qx "Out $out" "$conf" || echo "Out $out" >>"$conf"
grep -qx "AnonDirName $out" "$conf" || echo "AnonDirName $out" >>"$conf"
grep -qx "UserUMask 0000" "$conf" || echo "UserUMask 0000" >>"$conf"

if ! lpstat -r 2>/dev/null | grep -q "is running"; then
    mkdir -p /run/cups
    cupsd
    for _ in $(seq 100); do
        lpstat -r 2>/dev/null | grep -q "is running" && break
        sleep 0.1
    done
fi
lpstat -p "$queue" >/dev/null 2>&1 ||
    lpadmin -p "$queue" -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
cupsenable "$queue"
cupsaccept "$queue"
lpadmin -d "$queue"
ready
