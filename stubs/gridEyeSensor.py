#!/usr/bin/env python3
# Stand-in for the Grid-EYE sensor on a serial port: a device, which is not rebuilt here.
# It opens a pseudo-terminal, links its slave at the path it is given and writes about 10 sensor
# records a second: "***", 2 thermistor bytes, 64 pixels of 2 bytes (low byte first, 12-bit two's
# complement in 0.25 degree C steps), CR LF. A person 4 degrees warmer than the 22 degree
# background walks in from the left edge, across the middle and out at the right edge, then back.
# With --side the person is an upright stripe through the middle rows (side view) instead of a
# round spot (top view).
import argparse
import fcntl
import math
import os
import random
import struct
import termios
import time
import tty

BACKGROUND = 22.0
WARMER = 4.0


def temperature(x, y, person_x, side_view):
    if person_x is None:
        return BACKGROUND
    if side_view:
        return BACKGROUND + (WARMER * math.exp(-(x - person_x) ** 2 / 0.8) if 1 <= y <= 6 else 0)
    return BACKGROUND + WARMER * math.exp(-((x - person_x) ** 2 + (y - 3.5) ** 2) / 1.2)


def record(person_x, side_view):
    thermistor = 25 * 16  # 12-bit sign and magnitude in 0.0625 degree C steps
    data = bytearray(b"***") + bytes([thermistor & 0xFF, thermistor >> 8])
    for y in range(8):
        for x in range(8):
            noise = random.choice((-0.25, 0.0, 0.25))
            quarters = round((temperature(x, y, person_x, side_view) + noise) * 4) & 0xFFF
            data += bytes([quarters & 0xFF, quarters >> 8])
    return bytes(data + b"\r\n")


def positions():
    """An empty room, a walk from left to right, an empty room, a walk back, over and over."""
    while True:
        for direction in (1, -1):
            for _ in range(20):
                yield None
            for step in range(37):
                yield -1 + step * 0.25 if direction == 1 else 8 - step * 0.25


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("port", help="path at which the pseudo-terminal's slave is linked")
    parser.add_argument("--side", action="store_true", help="a side-view person")
    args = parser.parse_args()

    master, slave = os.openpty()
    tty.setraw(slave)
    if os.path.lexists(args.port):
        os.remove(args.port)
    os.symlink(os.ttyname(slave), args.port)
    try:
        for person_x in positions():
            waiting = struct.unpack("i", fcntl.ioctl(slave, termios.FIONREAD, b"\0" * 4))[0]
            # while nobody reads the port, records are lost, as on a real line
            if waiting < 8 * 135:
                os.write(master, record(person_x, args.side))
            time.sleep(0.1)
    finally:
        os.remove(args.port)


if __name__ == "__main__":
    main()
