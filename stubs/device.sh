#!/usr/bin/env bash
# Stand-in for the battery monitor (a plain stand-in, not the device): makes a pseudo-terminal pair
# with socat, the program's end linked at the second argument (default /tmp/battery-monitor), and
# writes to the other end, in turn and about a second apart, the blocks of the text file given
# (one Label<TAB>Value a line, a blank line between blocks), each line ending in CR LF and each
# block closed by "Checksum<TAB>" and the byte that makes all the block's bytes add up to 0 mod 256.
file=${1:?usage: device.sh blocks.txt [link]}
link=${2:-/tmp/battery-monitor}
socat pty,raw,echo=0,link="$link" pty,raw,echo=0,link="$link.device" &
trap 'kill $!' EXIT
while [ ! -e "$link.device" ]; do sleep 0.1; done
exec 3>"$link.device"

send() {
  local text=$1$'Checksum\t' sum=0 byte
  for byte in $(printf '%s' "$text" | od -An -v -tu1); do sum=$(( sum + byte )); done
  printf '%s' "$text" >&3
  printf "\\$(printf %03o $(( (256 - (sum + 13 + 10) % 256) % 256 )))\r\n" >&3
  sleep 1
}

while true; do
  block=
  while IFS= read -r line || [ -n "$line" ]; do
    if [ -n "$line" ]; then
      block+=$line$'\r\n'
    elif [ -n "$block" ]; then
      send "$block"
      block=
    fi
  done < "$file"
  [ -n "$block" ] && send "$block"
done
