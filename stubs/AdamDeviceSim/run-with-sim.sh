#!/bin/bash
# Stand-in for an I/O module: runs the program (or the command given) against the module
# stand-in AdamDeviceSim, with no traffic leaving this machine. The program and the stand-in each
# get a network namespace of their own, joined only by a veth pair (program 10.77.0.1/24, module
# 10.77.0.2/24); the serial module sits on a socat pseudo-terminal pair whose program end is
# handed to the program as COM n (ADAM_COM<n>). Everything is removed on exit. Needs root,
# iproute2, socat, mono; build first (dotnet build AdamNET.sln).
# Usage: stubs/AdamDeviceSim/run-with-sim.sh [command ...]
#   default command: env MONO_IOMAP=all xvfb-run -a mono AdamNET/bin/Debug/net48/AdamNET.exe
# Settings (environment): SIM_TYPE (6050; 5070 an APAX coupler, WISE-4050 a WISE module), SIM_SERIAL_TYPE (4050;
#   WSN a wireless coordinator with its nodes, RFID an RFID reader), SIM_ADDRESS (01; "01,03" a module of
#   SIM_SERIAL_TYPE at each address on the line), SIM_COM (1),
#   (5000 as SIM_TYPE: a 5000/TCP, as SIM_SERIAL_TYPE: a serial ADAM-5000, with slot modules
#   5051, 5056, 5017; other slots with SIM_ARGS="--slots 5051,5017,0,0")
#   SIM_ARGS (more stand-in options, e.g. "--fw 5.10"), SIM_EXE (the stand-in's exe),
#   SIM_LOG (its log, /tmp/adam-device-sim.log). A 63xx (SIM_TYPE=6350, 6317) gets the OPC UA server
#   stand-in (stubs/OpcUaServerSim) beside it at 10.77.0.2:4840, logging to SIM_LOG less .log
#   plus -opcua.log.
#   SIM_TYPE=AMAX-5070 (or AMAX-5072) is the EtherCAT coupler, with Debian's pure-ftpd as its FTP side at
#   10.77.0.2:21 (its files in the run's temporary folder); SIM_ARGS="--slots AMAX-5051,AMAX-5056"
#   picks its modules (default: every module of the shipped descriptions).
#   SIM_CLOUD (1: also the broker, Debian's mosquitto with stubs/AdamDeviceSim/mosquitto.conf, on
#   10.77.0.2:1883 and WebSocket 9001, and the EdgeHub stand-in stubs/EdgeHubSim on
#   http://10.77.0.2:8080; their log SIM_CLOUD_LOG, /tmp/adam-cloud-sim.log). SIM_CLOUD_PEER (a model,
#   e.g. 6050: a second module, MAC 02:00:00:4D:00:03, only on the broker, already bound to EdgeHub
#   as "<model> peer"; its firmware SIM_CLOUD_PEER_FW, D6.15B07).
#   SIM_SECURE (1: the module is in secure mode, with HTTPS on 443; e.g. SIM_TYPE=6350
#   SIM_SECURE=1, log in as admin with password 00000000).
set -eu
cd "$(dirname "$0")/../.."
ROOT=$(pwd)
SIM_EXE=${SIM_EXE:-$ROOT/stubs/AdamDeviceSim/bin/Debug/net48/AdamDeviceSim.exe}
SIM_LOG=${SIM_LOG:-/tmp/adam-device-sim.log}
SIM_COM=${SIM_COM:-1}
NS_PROG=adamsim-prog-$$
NS_DEV=adamsim-dev-$$
VETH_PROG=asp$$
VETH_DEV=asd$$
TMP=$(mktemp -d /tmp/adamsim.XXXXXX)
SOCAT_PID=
SIM_PID=

cleanup() {
    # what the command left running in its namespace (e.g. Xvfb), then the stand-in, which stops
    # when its standard input closes
    for pid in $(ip netns pids "$NS_PROG" 2>/dev/null); do kill "$pid" 2>/dev/null || true; done
    exec 3>&- 2>/dev/null || true
    if [ -n "$SIM_PID" ]; then
        for _ in 1 2 3 4 5 6 7 8 9 10; do kill -0 "$SIM_PID" 2>/dev/null || break; sleep 0.2; done
    fi
    for pid in $(ip netns pids "$NS_DEV" 2>/dev/null); do kill "$pid" 2>/dev/null || true; done
    [ -n "$SOCAT_PID" ] && kill "$SOCAT_PID" 2>/dev/null || true
    ip netns del "$NS_PROG" 2>/dev/null || true
    ip netns del "$NS_DEV" 2>/dev/null || true
    rm -rf "$TMP"
}
trap cleanup EXIT
trap 'exit 130' INT TERM

[ -f "$SIM_EXE" ] || { echo "not built: $SIM_EXE (run: dotnet build AdamNET.sln)" >&2; exit 1; }

ip netns add "$NS_PROG"
ip netns add "$NS_DEV"
ip link add "$VETH_PROG" type veth peer name "$VETH_DEV"
ip link set "$VETH_PROG" netns "$NS_PROG"
ip link set "$VETH_DEV" netns "$NS_DEV"
up() {
    ip -n "$1" link set lo up
    ip -n "$1" addr add "$3/24" dev "$2"
    ip -n "$1" link set "$2" up
    ip -n "$1" route add default dev "$2"   # so 255.255.255.255 leaves by the veth, and only there
}
up "$NS_PROG" "$VETH_PROG" 10.77.0.1
up "$NS_DEV" "$VETH_DEV" 10.77.0.2
# a module reporting another address (SIM_ARGS="--ip 10.78.0.2") answers at it, and from it, as on the wire
SIM_IP=$(printf ' %s ' "${SIM_ARGS:-}" | sed -n 's/.* --ip \([0-9.]*\) .*/\1/p')
if [ -n "$SIM_IP" ]; then
    ip -n "$NS_DEV" addr add "$SIM_IP/24" dev "$VETH_DEV"
    ip -n "$NS_DEV" route replace 10.77.0.0/24 dev "$VETH_DEV" src "$SIM_IP"
fi

socat pty,raw,echo=0,link="$TMP/com-sim" pty,raw,echo=0,link="$TMP/com-prog" &
SOCAT_PID=$!
for _ in $(seq 50); do [ -e "$TMP/com-sim" ] && [ -e "$TMP/com-prog" ] && break; sleep 0.1; done

# the air between Wi-Fi devices: a WISE module stand-in in access point mode writes its beacon here;
# where this machine has no nmcli, the program gets the stand-in that lists them (WISE > AP Scanner)
export SIM_AIR="$TMP/air"
mkdir -p "$SIM_AIR"
command -v nmcli > /dev/null || { mkdir -p "$TMP/bin"; ln -s "$ROOT/stubs/AdamDeviceSim/nmcli" "$TMP/bin/nmcli"; export PATH="$TMP/bin:$PATH"; }
mkfifo "$TMP/sim-stdin"
SIM_DEV="$VETH_DEV" ip netns exec "$NS_DEV" mono "$SIM_EXE" --type "${SIM_TYPE:-6050}" --ip 10.77.0.2 \
    --serial "$TMP/com-sim" --address "${SIM_ADDRESS:-01}" --serial-type "${SIM_SERIAL_TYPE:-4050}" \
    ${SIM_SECURE:+--secure "$SIM_SECURE"} ${SIM_ARGS:-} < "$TMP/sim-stdin" > "$SIM_LOG" 2>&1 &
SIM_PID=$!
exec 3> "$TMP/sim-stdin"
for _ in $(seq 100); do
    ip netns exec "$NS_DEV" ss -Hltn 'sport = :502' | grep -q . && break
    kill -0 "$SIM_PID" 2>/dev/null || { cat "$SIM_LOG" >&2; exit 1; }
    sleep 0.1
done
echo "module stand-in: 10.77.0.2, serial COM$SIM_COM = $TMP/com-prog, log $SIM_LOG" >&2
case "${SIM_TYPE:-6050}" in 63*)
    ip netns exec "$NS_DEV" mono "$ROOT/stubs/OpcUaServerSim/bin/Debug/net48/OpcUaServerSim.exe" --address 10.77.0.2 \
        > "${SIM_LOG%.log}-opcua.log" 2>&1 &
    echo "OPC UA server stand-in: opc.tcp://10.77.0.2:4840, log ${SIM_LOG%.log}-opcua.log" >&2 ;;
esac
case "${SIM_TYPE:-6050}" in [Aa][Mm][Aa][Xx]*)
    # the coupler's FTP side: Debian's pure-ftpd, user root with an empty password (FtpHelper.cs)
    mkdir -m 777 "$TMP/ftp"
    printf '\n\n' | pure-pw useradd root -u nobody -g nogroup -d "$TMP/ftp" -f "$TMP/ftp.passwd" -F "$TMP/ftp.pdb" -m > /dev/null
    ip netns exec "$NS_DEV" pure-ftpd -S 10.77.0.2,21 -l "puredb:$TMP/ftp.pdb" -E -H -4 >> "$SIM_LOG" 2>&1 &
    echo "coupler FTP: ftp://10.77.0.2:21 (root, no password), files in $TMP/ftp" >&2 ;;
esac
if [ "${SIM_CLOUD:-0}" = 1 ]; then
    SIM_CLOUD_LOG=${SIM_CLOUD_LOG:-/tmp/adam-cloud-sim.log}
    ip netns exec "$NS_DEV" mosquitto -c "$ROOT/stubs/AdamDeviceSim/mosquitto.conf" > "$SIM_CLOUD_LOG" 2>&1 &
    PEER=()
    if [ -n "${SIM_CLOUD_PEER:-}" ]; then
        PEER=(--device "$SIM_CLOUD_PEER peer,ADAM-$SIM_CLOUD_PEER,0200004D0003")
        ip netns exec "$NS_DEV" mono "$SIM_EXE" --type "$SIM_CLOUD_PEER" --ip 10.77.0.3 --fw "${SIM_CLOUD_PEER_FW:-D6.15B07}" \
            --lan off --broker 10.77.0.2:1883 < "$TMP/sim-stdin" >> "$SIM_CLOUD_LOG" 2>&1 &
    fi
    ip netns exec "$NS_DEV" mono "$ROOT/stubs/EdgeHubSim/bin/Debug/net48/EdgeHubSim.exe" --broker 10.77.0.2:1883 \
        --address 10.77.0.2 "${PEER[@]}" < "$TMP/sim-stdin" >> "$SIM_CLOUD_LOG" 2>&1 &
    echo "broker: 10.77.0.2:1883 (WebSocket 9001), EdgeHub stand-in: http://10.77.0.2:8080, log $SIM_CLOUD_LOG" >&2
fi

[ $# -gt 0 ] || set -- env MONO_IOMAP=all xvfb-run -a mono AdamNET/bin/Debug/net48/AdamNET.exe
# The program runs as root here: chromium, the desktop's browser (Tools > MQTT), starts as root
# only with --no-sandbox, and xdg-open (with no desktop environment) waits for the browser it
# starts. So its choice for text/html and http(s) links (a module's web page, Help > Check
# Up-To-Date), folders and certificates (Setup > Manage Certificate's Open Folder and Open) is a
# launcher that starts chromium so and returns.
if [ "$(id -u)" = 0 ]; then
    mkdir -p "$TMP/xdg/applications"
    printf '#!/bin/sh\nchromium --no-sandbox "$@" >/dev/null 2>&1 &\n' > "$TMP/xdg/browser"
    chmod +x "$TMP/xdg/browser"
    printf '[Desktop Entry]\nType=Application\nName=Browser\nExec=%s %%U\nMimeType=text/html;x-scheme-handler/http;x-scheme-handler/https;inode/directory;application/pkix-cert;\n' "$TMP/xdg/browser" \
        > "$TMP/xdg/applications/browser.desktop"
    printf '[Default Applications]\ntext/html=browser.desktop\nx-scheme-handler/http=browser.desktop\nx-scheme-handler/https=browser.desktop\ninode/directory=browser.desktop\napplication/pkix-cert=browser.desktop\n' > "$TMP/xdg/applications/mimeapps.list"
    export XDG_DATA_HOME="$TMP/xdg"
fi
# in the background (with this shell's input) so that a signal to this script cleans up at once
ip netns exec "$NS_PROG" env "ADAM_COM$SIM_COM=$TMP/com-prog" "$@" <&0 &
status=0
wait $! || status=$?
exit $status
