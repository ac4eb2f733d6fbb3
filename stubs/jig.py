#!/usr/bin/env python3
"""Stand-in for the test jig, a device: answers the jig's protocol on a pseudo-terminal.

Usage: jig.py PATH. Links PATH to the pseudo-terminal and answers each '@HEAD data#' from its
own state; a command it cannot carry out is answered with its head alone."""
import datetime, os, select, sys, time, tty

regs = bytearray(256)
state = {"relay": "0000", "speed": 400, "interval": 100, "addr": 0x48}
streams = set()
tick = 0


def word(data, key):
    if data:
        state[key] = int(data, 16) & 0xFFFF
    return "%04X" % state[key]


def answer(head, data):
    if head in ("RT", "RP", "RO", "RM"):
        {"E": streams.add, "D": streams.discard}[data](head)
        return []
    if head in ("RR", "RA"):
        addr, count = int(data[:2], 16), int(data[2:4], 16)
        if count == 0 or addr + count > 256:
            return [head + "FF"]
        return [head + "%02X" % count + regs[addr:addr + count].hex().upper()]
    if head == "RW":
        addr, values = int(data[:2], 16), bytes.fromhex(data[2:])
        if not values or addr + len(values) > 256:
            return ["RWF000000"]
        regs[addr:addr + len(values)] = values
        return ["RWS" + (values[:3].hex().upper() + "0000")[:6]]
    if head == "RX":
        return ["RX%02X%02X" % (int(data, 16), regs[int(data, 16)])]
    if head == "RY":
        regs[int(data[:2], 16)] = int(data[2:4], 16)
        return ["RY" + data[:4]]
    if head == "RI":
        regs[:] = bytes(256)
        return ["RI"]
    if head in ("MR", "MW"):
        return [head + word(data, "interval")]
    if head in ("HD", "HP"):
        return [head + word(data, "speed")]
    if head in ("HI", "HS", "RC", "RH"):
        if data:
            state["addr"] = int(data, 16) & 0xFF
        return [{"RC": "HI", "RH": "HS"}.get(head, head) + "%02X" % state["addr"]]
    if head in ("HR", "HW"):
        if head == "HW":
            state["relay"] = data
        return [head + state["relay"]]
    if head == "HF":
        return ["HFV1.00" + datetime.date.today().strftime("%Y%m%d") + "STANDIN"]
    if head == "HL":
        return ["HLLIB1.0"]
    raise KeyError(head)


def stream():
    frames = []
    if "RT" in streams:
        frames.append("RT" + "".join("1" if (tick + ch) % 9 == 0 else "0" for ch in range(9)))
    for head, channels in (("RP", range(1, 10)), ("RO", range(1, 2))):
        if head in streams:
            frames += [head + "%04d%06.3f" % (ch, (tick * ch) % 1000 / 10) for ch in channels]
    if "RM" in streams:
        frames += ["RM%02X" % no + "".join("%08X" % (tick * 256 + no * 16 + ch) for ch in range(9))
                   for no in range(1, 14)]
    return frames


def main(path):
    global tick
    master, slave = os.openpty()
    tty.setraw(slave)
    if os.path.lexists(path):
        os.remove(path)
    os.symlink(os.ttyname(slave), path)
    buf, due = "", time.monotonic()
    while True:
        replies = []
        if select.select([master], [], [], max(0, due - time.monotonic()))[0]:
            buf += os.read(master, 4096).decode("ascii", "replace")
        if time.monotonic() >= due:
            due += 0.2
            tick += 1
            replies = stream()
        while "#" in buf:
            frame, buf = buf.split("#", 1)
            frame = frame[frame.rfind("@") + 1:]
            try:
                replies += answer(frame[:2], frame[2:])
            except (KeyError, ValueError, IndexError):
                replies.append(frame[:2])
        for reply in replies:
            os.write(master, ("@" + reply + "#").encode("ascii"))


if __name__ == "__main__":
    main(sys.argv[1])
