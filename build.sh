#!/bin/bash
# Installs what the build, the program and its stand-ins need when missing, then builds everything.
set -e
cd "$(dirname "$0")"

PACKAGES="mono-devel libgdiplus libmono-system-windows-forms4.0-cil libmono-i18n4.0-all xvfb xauth fonts-dejavu-core socat gcc python3-pyftpdlib cups printer-driver-cups-pdf"
if ! dpkg -s $PACKAGES > /dev/null 2>&1; then
    apt-get update
    apt-get install -y $PACKAGES
fi

gcc -shared -fPIC -o stubs/ptyshim.so stubs/ptyshim.c -ldl
dotnet build DalteVio.sln
