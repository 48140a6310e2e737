#!/usr/bin/env bash
# Starts the stand-ins for the outside servers Common talks to, all on 127.0.0.1:
#   FTP  (Debian's python3-pyftpdlib) serving FOLDER/ftp, writable,
#   SMTP (Debian's python3-aiosmtpd) storing each message in the Maildir FOLDER/mail,
#   POP3 (stubs/pop3/pop3.py) serving and deleting the messages of FOLDER/mail.
# usage: start-servers.sh FTP_PORT SMTP_PORT POP3_PORT FOLDER [USER PASSWORD]
# With USER and PASSWORD, FTP and POP3 take only that login (else FTP is anonymous and POP3 takes
# any). The servers run until this script's standard input closes, or it gets TERM or INT.
set -eu
[ $# -ge 4 ] || { echo "usage: $0 FTP_PORT SMTP_PORT POP3_PORT FOLDER [USER PASSWORD]" >&2; exit 2; }
here=$(cd "$(dirname "$0")" && pwd)
py=/usr/bin/python3
mkdir -p "$4/ftp" "$4/mail/cur" "$4/mail/new" "$4/mail/tmp"
login=()
[ $# -ge 6 ] && login=(-u "$5" -P "$6")
pids=()
trap 'kill "${pids[@]}" 2>/dev/null; wait' EXIT
trap 'exit 0' TERM INT
"$py" -m pyftpdlib -i 127.0.0.1 -p "$1" -w -d "$4/ftp" "${login[@]}" </dev/null & pids+=($!)
"$py" -m aiosmtpd -n -l "127.0.0.1:$2" -c aiosmtpd.handlers.Mailbox "$4/mail" </dev/null & pids+=($!)
"$py" "$here/pop3/pop3.py" "$3" "$4/mail" "${@:5:2}" </dev/null & pids+=($!)
exec 3<&0
cat <&3 >/dev/null & pids+=($!)
wait $! || true
