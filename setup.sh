#!/usr/bin/env bash
# Installs what building, testing and running the game need on a bare Debian machine (as root, no prompts, idempotent).
set -euo pipefail
pkgs="xvfb xauth libsdl2-2.0-0 libopenal-dev libfreeimage-dev fonts-dejavu-core ffmpeg"
if ! dpkg -s $pkgs >/dev/null 2>&1; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -q
  apt-get install -y -q --no-install-recommends $pkgs
fi
# mgcb 3.8.3 runs mgcb-ffprobe/mgcb-ffmpeg from PATH to build sounds
ln -sf "$(command -v ffmpeg)" /usr/local/bin/mgcb-ffmpeg
ln -sf "$(command -v ffprobe)" /usr/local/bin/mgcb-ffprobe
