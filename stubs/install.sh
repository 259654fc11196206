#!/bin/sh
# Stand-in for the application's installer, not the installer itself: it puts application.sh into
# the folder given, under the exe name that Program.Main looks for, creates the folder's update/, and
# records the folder as InstallLocation under the uninstall key that DataInfoManager.Getpath reads,
# in Mono's registry ($MONO_REGISTRY_PATH, else /etc/mono/registry).
set -e
mkdir -p "$1/update"
dir=$(cd "$1" && pwd)
cp "$(dirname "$0")/application.sh" "$dir/Hi Backup.exe"
chmod +x "$dir/Hi Backup.exe"
key="${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software/microsoft/windows/currentversion/uninstall/hi backup"
mkdir -p "$key"
echo "<values><value name=\"InstallLocation\" type=\"string\">$dir</value></values>" > "$key/values.xml"
