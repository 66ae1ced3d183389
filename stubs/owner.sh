#!/usr/bin/env bash
# Stand-in for the device's Control Panel owner name, so that registration can be tried here.
# Mono keeps Registry.CurrentUser in ~/.mono/registry: this writes NAME there as
# ControlPanel\Owner's binary value "Owner", the UTF-16 name ending in a NUL, as Mono writes it.
set -e
[ $# -eq 1 ] || { echo "usage: $0 NAME" >&2; exit 2; }
dir="$HOME/.mono/registry/CurrentUser/controlpanel/owner"
mkdir -p "$dir"
value=$(printf '%s\0' "$1" | iconv -f UTF-8 -t UTF-16LE | base64 -w0)
printf '<values>\n<value name="Owner"\ntype="bytearray">%s</value>\n</values>\n' "$value" > "$dir/values.xml"
