#!/usr/bin/env bash
# Stands in for the program's update server (an FTP server holding, for each software ID, a folder
# with the newest version's version file and packages). It builds FOLDER/ID holding one package,
# install.sh (a shell script that leaves installed.txt beside itself when run), and its version
# file, written by UpdateServer.exe (this folder's program, on the project's own VersionInformation)
# with an Execute action that runs it and closes the program ("install.sh-q"); then serves FOLDER
# read-only with Debian's python3-pyftpdlib on 127.0.0.1 until it gets TERM or INT.
# usage: serve.sh PORT USER PASSWORD [FOLDER [ID [VERSION]]]
# The program's defaults (Talmerel.UI/Settings.xml, Updates.cs): 2121 talmerel update, ID 1101,
# version 1.0.0; VERSION defaults to 1.1.0. FOLDER defaults to a new temporary folder.
set -eu
[ $# -ge 3 ] || { echo "usage: $0 PORT USER PASSWORD [FOLDER [ID [VERSION]]]" >&2; exit 2; }
here=$(cd "$(dirname "$0")" && pwd)
folder=${4:-$(mktemp -d)}
id=${5:-1101}
version=${6:-1.1.0}
exe="$here/bin/Debug/net48/UpdateServer.exe"
[ -f "$exe" ] || dotnet build "$here/UpdateServer.csproj" >&2
mkdir -p "$folder/$id"
cp "$here/install.sh" "$folder/$id/install.sh"
mono "$exe" "$folder/$id" "$id" "$version" "install.sh-q"
exec /usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p "$1" -d "$folder" -u "$2" -P "$3" </dev/null
