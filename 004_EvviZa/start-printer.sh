#!/usr/bin/env bash
# The printer that EvviZa's Windows print (btnWinPrint: PrintDialog, PrintPreviewDialog, PrintDocument) prints on: Debian's
# CUPS (package cups) with its PDF printer (package printer-driver-cups-pdf), which writes each job as a PDF into
# ~/PDF of the user who printed (the Out setting of /etc/cups/cups-pdf.conf). Starts cupsd when it is not running and
# makes the queue PDF the default printer. Runs as root; quiet and safe to run many times.
set -euo pipefail
exec 9>/tmp/evviza-start-printer.lock
flock 9
up() { lpstat -r 2>/dev/null | grep -q "is running"; }
if ! up; then
    mkdir -p /run/cups
    setsid cupsd </dev/null >/dev/null 2>&1 9>&-
    for _ in $(seq 1 50); do up && break; sleep 0.2; done
    up || { echo "start-printer: cupsd did not start" >&2; exit 1; }
fi
lpstat -v PDF >/dev/null 2>&1 || lpadmin -p PDF -E -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null
lpadmin -d PDF
