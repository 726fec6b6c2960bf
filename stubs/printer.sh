#!/bin/bash
# Stand-in for the label printer: CUPS with Debian's cups-pdf printer "PDF" as the default
# printer. Printed labels land as PDF files in ~/PDF.
pgrep -x cupsd > /dev/null || cupsd
lpstat -p PDF > /dev/null 2>&1 || lpadmin -p PDF -E -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd 2> /dev/null
lpadmin -d PDF
