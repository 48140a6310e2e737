#!/bin/sh
# The update server stand-in's package (see serve.sh): an "installer" that leaves a visible mark,
# the file installed.txt beside itself saying when it ran, and says so on standard output.
mark="$(dirname "$0")/installed.txt"
echo "Talmerel update installed on $(date)" >"$mark"
echo "Talmerel update installed: $mark"
