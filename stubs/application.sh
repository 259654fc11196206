#!/bin/sh
# Stand-in for the application that Program.Main starts, not the application itself: it records in
# started.txt, in its own folder, that it was started and what its update/update.ini holds, and
# prints the same.
dir=$(dirname "$0")
{ echo started; cat "$dir/update/update.ini"; } > "$dir/started.txt"
cat "$dir/started.txt"
