#!/bin/sh
# Help viewer for the program under Mono: name this script in MONO_HELP_VIEWER.
# Mono's Help.ShowHelp starts the viewer with one argument, "<file>.chm" or
# "<file>.chm::/<topic>[#anchor]"; xchm opens a topic when given "file:<file>.chm#xchm:/<topic>".
# wx_filesys_no_mimetypesmanager=1 makes xchm's wxWidgets take .htm pages as HTML: Debian's MIME
# database also maps *.htm to application/xhtml+xml, which xchm would show as plain text.
case "$1" in
*.chm::/*)
	set -- "file:${1%%::/*}#xchm:/${1#*::/}"
	;;
esac
wx_filesys_no_mimetypesmanager=1 exec xchm "$@"
