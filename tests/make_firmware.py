#!/usr/bin/env python3
"""Makes a firmware file in the scheme ReadFirmwareFile (src/Form1.SearchAndFirmware.cs) reads,
for the tests and for trying the upgrade by hand: a 60928-byte image of random bytes, its table of CRC-8 sums (one per
128-byte block, entry 8 left out of the check), RC4 keyed by the 32 bytes at offset 1024.

usage: make_firmware.py OUT [--damage]   (--damage changes one byte of the image part)
"""
import os, sys

POLY = 0x36


def crc8(block):
    crc = 0
    for data in block:
        for _ in range(8):
            lsb = (crc ^ data) & 1
            if lsb:
                crc ^= POLY
            crc = (crc >> 1) & 0x7F
            if lsb:
                crc |= 0x80
            data >>= 1
    return crc


def rc4_stream(key, n):
    s = list(range(256))
    j = 0
    for i in range(256):
        j = (key[i % len(key)] + s[i] + j) & 0xFF
        s[i], s[j] = s[j], s[i]
    x = y = 0
    out = bytearray()
    for _ in range(n):
        x = (x + 1) & 0xFF
        y = (s[x] + y) & 0xFF
        s[x], s[y] = s[y], s[x]
        out.append(s[(s[x] + s[y]) & 0xFF])
    return out


def make():
    image = os.urandom(60928)
    sums = [crc8(image[b * 128:(b + 1) * 128]) for b in range(476)]
    table = bytes(sums[:8] + [0x5A] + sums[8:])
    seed = os.urandom(128)
    plain = image + table
    ks = rc4_stream(seed[:32], len(plain))
    enc = bytes(p ^ k for p, k in zip(plain, ks))
    return enc[:1024] + seed + enc[1024:60928] + enc[60928:], table


if __name__ == "__main__":
    data, table = make()
    data = bytearray(data)
    if "--damage" in sys.argv:
        data[5000] ^= 0xFF
    with open(sys.argv[1], "wb") as f:
        f.write(data)
    print(" ".join("%d" % c for c in table))
