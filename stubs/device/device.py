#!/usr/bin/env python3
"""STAND-IN for the hardware (the GSM relay controller), test support only; not firmware.

It answers the device's serial protocol as the program's parsers read it (Device.command below
holds each command and its reply), from the state it keeps for the run (IMEI, firmware version,
operator, signal, mode, password, load time, relay, up to 4000 numbers in slots at addresses
stepping by 8, balance, calls, SMS).

Start (as root, for the link in /dev; Python 3 standard library only):
    python3 stubs/device/device.py [--port /dev/ttyUSB0] [--log FILE] [options, see --help]
It makes a pty pair (what `socat pty,raw,echo=0 pty,raw,echo=0,link=/dev/ttyUSB0` would give, but
with the far end held here, so it sees when the program has the port open: like a real line, what
the device sends while the port is closed is lost), links the port to the pty, prints
"READY <port>" on stdout (flushed) once the link exists, and removes the link on exit (SIGTERM,
SIGINT, "quit"; a link left by a killed run is replaced at the next start).
Mono lists /dev/ttyS*, /dev/ttyUSB*, /dev/ttyACM* in SerialPort.GetPortNames(), so the link is
found there. Open it under Mono with LD_PRELOAD=stubs/device/ptyserial.so (Open needs it).

Standard input, one word a line, makes it act by itself (unsolicited lines end with CR LF):
    call <number>    -> +GTINCALL: <number>        (an incoming call; the call is active)
    hangup           -> +GT: CALL DIS               (the active call ends)
    sms <text>       -> +GTSMS: <text>              (an incoming SMS)
    save <number>    -> +GTWRPN: <number>           (saved by the device's keys; stored too)
    load 0|1         -> +GTLOAD: <0|1>              (relay switched; state too)
    ready            -> +GT: READY                  (as after a restart)
    poff             -> +GT: POFF                   (aborts a firmware upload)
    mute 1|0         stops / resumes every answer (a device that hangs; what it would send is lost)
    chunk <n>        writes each answer n bytes at a time, 50 ms apart (0: whole, as usual)
    send <text>      -> <text>                      (any line, as is)
    add <number>...  stores numbers silently; signal <n>, operator <name>, balance <x> set state
    state            logs a STATE line;  quit        exits
Stdin at EOF is just ignored (it keeps running).

Log (--log FILE, truncated at start; default stderr), one event a line, flushed:
    START port=<port> pty=<pts>   PORT opened|closed   READY   STDIN <line>
    RX <command or GT+AT frame>   TX <bytes written, CR/LF shown as \\r \\n>   TX DROPPED ...
    AUTH <pin> <1|0>   DIAL <number>   DIAL REFUSED <x>   HANGUP <number>   SMS <number> <text>
    SMS REFUSED <x>   SMS FAILED <number> (no balance)   SMS ABORTED <number>   USSD <code> <answer>
    SAVE|ADD <number> OK|EXI|OVF
    UNKNOWN <line>   IGNORED (restarting) <line>   REBOOT   STATE mode=.. password=.. ...
    FIRMWARE start | FIRMWARE PPART <n> | FIRMWARE pass <p> blocks <n> sha1 <hex of the raw bytes>
    FIRMWARE pass <p> crcs <c1,c2,...> | FIRMWARE done | FIRMWARE aborted <why>
    (a block's GT+PDINF line and its +GT: GO answers are not logged one by one)
Replies: one write per batch of commands that arrived together (GT+INFO\\r\\nGT+GETMD\\r\\n... gets
one write holding every answer); delayed answers (USSD, READY, CALL DIS, WAIT PROG) are writes
of their own.
"""
import argparse, hashlib, os, re, select, signal, sys, time, tty

NUM = re.compile(r'^\+?\d{3,15}$')          # a phone number the device accepts
SLOTS = 4000


class Device:
    def __init__(self, a, fd, log):
        self.a, self.fd, self.logf = a, fd, log
        self.open = False                   # does the program have the port open?
        self.imei, self.fw, self.op, self.signal = a.imei, a.firmware, a.operator, a.signal
        self.model, self.balance = a.model, a.balance
        self.factory()                      # mode, password, load time, numbers
        self.relay = 0
        self.buf = b''
        self.timers = []                    # (due time, function)
        self.muted, self.chunk = False, 0   # see mute / chunk on standard input
        self.mode_st = 'run'                # run | boot (restart window) | wp | prog | raw
        self.call = None                    # number of the active call
        self.sms = None                     # [number, text] while AT+CMGS takes the text
        self.sms_ref = 0
        self.fw_crcs, self.fw_blocks, self.fw_need, self.fw_total = [], 0, 0, 0
        self.fw_hash, self.fw_raw, self.fw_last = hashlib.sha1(), b'', 0.0

    def factory(self):
        self.mode, self.pwd, self.ltime = 0, '1111', 6
        self.slots = [None] * SLOTS

    # ---- output ----
    def log(self, s):
        self.logf.write(s + '\n'); self.logf.flush()

    def send(self, text):
        """One write to the port; text's lines are already CR LF ended."""
        if not text:
            return
        data = text.encode('latin-1', 'replace')
        shown = text.replace('\r', '\\r').replace('\n', '\\n')
        if not self.open:                   # as on a real line: lost while the port is closed
            self.log('TX DROPPED (port closed) ' + shown)
            return
        if self.muted:
            self.log('TX DROPPED (muted) ' + shown)
            return
        if text.replace('+GT: GO\r\n', ''):  # each block's GO is not logged
            self.log('TX ' + shown)
        end = time.time() + 2
        while data and time.time() < end:
            try:
                data = data[os.write(self.fd, data[:self.chunk or len(data)]):]
                if self.chunk and data:
                    time.sleep(0.05)
            except BlockingIOError:
                select.select([], [self.fd], [], 0.1)
            except OSError:                 # EIO: closed meanwhile
                break
        if data:
            self.log('TX DROPPED %d bytes (not read)' % len(data))

    def later(self, secs, fn):
        self.timers.append((time.time() + secs, fn))

    def count(self):
        return sum(1 for s in self.slots if s)

    def state(self):
        self.log('STATE mode=%d password=%s load_time=%d relay=%d numbers=%d imei=%s firmware=%s '
                 'operator=%s signal=%d balance=%.2f call=%s' % (self.mode, self.pwd, self.ltime,
                 self.relay, self.count(), self.imei, self.fw, self.op, self.signal, self.balance,
                 self.call or '-'))

    def store(self, num):
        """Puts num in the first free slot: 'OK', 'EXI' or 'OVF'."""
        if num in self.slots:
            return 'EXI'
        if None not in self.slots:
            return 'OVF'
        self.slots[self.slots.index(None)] = num
        return 'OK'

    # ---- input from the port ----
    def feed(self, data):
        self.buf += data
        out = []
        while self.buf:
            if self.mode_st == 'raw':       # a firmware block: count bytes, CR/LF included
                take = self.buf[:self.fw_need - len(self.fw_raw)]
                self.fw_raw += take; self.buf = self.buf[len(take):]
                if len(self.fw_raw) == self.fw_need:
                    out.append(self.block_done())
                continue
            self.buf = self.buf.lstrip(b'\r\n')
            if self.buf[:1] == b'\xb5':      # the bootloader knock (0xB5 every 10 ms)
                self.buf = self.buf[1:]
                if self.mode_st == 'boot':
                    self.log('FIRMWARE start')
                    self.mode_st, self.fw_last = 'wp', time.time()
                    out.append('+GT: WP\r\n')
                    self.later(self.a.wait_prog,
                               lambda: self.mode_st == 'wp' and self.send('+GT: WAIT PROG\r\n'))
                continue
            if self.buf.startswith(b'GT+AT={'):  # a frame may hold CR/LF; it ends at "}" + CR/LF
                m = re.search(rb'\}[\r\n]', self.buf)
                if not m:
                    break
                frame, self.buf = self.buf[:m.start() + 1], self.buf[m.end():]
            else:
                m = re.search(rb'[\r\n]', self.buf)
                if not m:
                    if len(self.buf) > 4096:
                        self.buf = b''
                    break
                frame, self.buf = self.buf[:m.start()], self.buf[m.end():]
                if m.group() == b'\r' and self.buf[:1] == b'\n':
                    self.buf = self.buf[1:]
            line = frame.replace(b'\xb5', b'').decode('latin-1')
            if not (self.mode_st == 'prog' and line.startswith('GT+PDINF=')):   # blocks: summary only
                self.log('RX ' + line.replace('\r', '\\r').replace('\n', '\\n')
                         .replace('\x1a', '<^Z>').replace('\x1b', '<ESC>'))
            out.append(self.command(line) or '')
        self.send(''.join(out))

    def command(self, line):
        if self.mode_st == 'boot':
            self.log('IGNORED (restarting) ' + line)
            return ''
        if self.mode_st in ('wp', 'prog'):
            return self.boot_command(line)
        m = re.match(r'^GT\+([A-Z]+)(?:=(.*))?$', line, re.S)
        if not m:
            self.log('UNKNOWN ' + line)
            return ''
        cmd, arg = m.group(1), (m.group(2) or '').strip()
        if cmd == 'AT' and arg.startswith('{') and arg.endswith('}'):
            return self.at(m.group(2)[1:-1])
        if cmd == 'GETDEV':
            return '+GETDEV: "%s"\r\n' % self.model
        if cmd == 'AUTH':
            ok = 1 if arg == self.pwd else 0
            self.log('AUTH %s %d' % (arg, ok))
            return '+AUTH: %d\r\n' % ok
        if cmd == 'INFO':
            return ('\r\n+INFO:\r\nModel: %s\r\nIMEI: %s\r\nFirmware version: %s\r\nOperator: %s\r\n'
                    'Net: %d\r\nPN count: %d\r\nMode: %d\r\nTime: %d\r\nLoad: %d\r\n' %
                    (self.model, self.imei, self.fw, self.op, self.signal, self.count(),
                     self.mode, self.ltime, self.relay))
        if cmd == 'GETMD':
            return '+GETMD: %d\r\n' % self.mode
        if cmd == 'GETPWD':
            return '+GETPWD: %s\r\n' % self.pwd
        if cmd == 'WRMODE':
            ok = arg in ('0', '1', '2')
            if ok: self.mode = int(arg)
            return '+WRMODE: %s\r\n' % ('OK' if ok else 'ERR')
        if cmd == 'WRPWD':
            ok = re.match(r'^[0-9A-Za-z]{4}$', arg) is not None
            if ok: self.pwd = arg
            return '+WRPWD: %s\r\n' % ('OK' if ok else 'ERR')
        if cmd == 'WRLTIME':
            ok = arg.isdigit() and 0 < int(arg) <= 16777215
            if ok: self.ltime = int(arg)
            return '+WRLTIME: %s\r\n' % ('OK' if ok else 'ERR')
        if cmd == 'GETPN':
            try:
                addr, n = [int(x) for x in arg.split(',')]
            except ValueError:
                return '+GETPN: ERR\r\n'
            first = addr // 8
            rows = ['%d: %s\r\n' % (i, self.slots[i]) for i in range(first, min(first + n, SLOTS))
                    if 0 <= i and self.slots[i]]
            return ''.join(rows) + '+GETPN: %d,%d\r\n' % (addr, len(rows))
        if cmd == 'WRPN':
            f = arg.split(',')
            try:
                addr, n, append, nums = int(f[0]), int(f[1]), f[2] == '1', f[3:]
            except (ValueError, IndexError):
                return '+WRPN=ERR\r\n'
            stored = 0
            for k, num in enumerate(nums[:n]):
                if not NUM.match(num):
                    self.log('WRPN refused number ' + num)
                elif append:
                    stored += self.store(num) == 'OK'
                elif 0 <= addr // 8 + k < SLOTS:
                    self.slots[addr // 8 + k] = num; stored += 1
            return '+WRPN=%d,%d\r\n' % (addr, stored)
        if cmd == 'SVPN':
            return '+SVPN: %s\r\n' % (self.store(arg) if NUM.match(arg) else 'ERR')
        if cmd == 'DELPN':       # a stored number matches with or without its leading '+'
            hit = [i for i, s in enumerate(self.slots) if s and s.lstrip('+') == arg.lstrip('+')]
            if hit:
                self.slots[hit[0]] = None
                return '+DELPN: 1\r\n'
            return '+DELPN: 0\r\n'
        if cmd == 'ERALL':
            self.slots = [None] * SLOTS
            return '+ERALL: OK\r\n'
        if cmd == 'FACT':
            self.factory()
            return '+FACT: OK\r\n'
        if cmd == 'REB':
            self.reboot()
            return '+REB: OK\r\n'
        if cmd == 'GTLOAD' and arg in ('0', '1'):
            self.relay = int(arg)
            return '+GTLOAD: %d\r\n' % self.relay
        if cmd == 'LOCKSIMCOM' and arg in ('0', '1'):
            return '+LOCKSIMCOM: %s\r\n' % arg
        if cmd == 'USSD' and re.match(r'^[0-9*#]+#$', arg):
            if arg in ('*100#', '*102#', '*105#'):
                ans = 'Balance: %.2f r.' % self.balance
            else:
                ans = 'Request %s: unknown service' % arg
            self.log('USSD %s %s' % (arg, ans))
            self.later(self.a.ussd_delay, lambda: self.send('+USSD: %s\r\n' % ans))
            return ''
        self.log('UNKNOWN ' + line)
        return ''

    def reboot(self):
        """Restart: a window in which 0xB5 enters the bootloader, then +GT: READY."""
        self.log('REBOOT')
        self.mode_st, self.call, self.sms = 'boot', None, None
        def done():
            if self.mode_st == 'boot':
                self.mode_st = 'run'
                self.log('READY')
                self.send('+GT: READY\r\n')
        self.later(self.a.reboot_secs, done)

    # ---- the modem behind GT+AT={...} ----
    def at(self, body):
        q = lambda s: '+ATRESP: "%s"\r\n' % s
        if self.sms is not None:            # text of an SMS until Ctrl+Z (send) or Esc (cancel)
            if '\x1b' in body:
                self.log('SMS ABORTED ' + self.sms[0]); self.sms = None
                return q('OK')
            self.sms[1] += body.split('\x1a')[0]
            if '\x1a' not in body:
                return ''
            num, text = self.sms; self.sms = None
            if self.balance < self.a.sms_cost:
                self.log('SMS FAILED %s (no balance)' % num)
                return q('error')
            self.sms_ref = (self.sms_ref + 1) % 256
            self.balance -= self.a.sms_cost
            self.log('SMS %s %s' % (num, text))
            return q('+cmgs: %d' % self.sms_ref)
        c = body.strip()
        u = c.upper()
        if not c:
            return ''
        m = re.match(r'^AT\+CMGS="?([^"]*)"?$', c, re.I)
        if m:
            if not NUM.match(m.group(1)):
                self.log('SMS REFUSED ' + m.group(1))
                return q('error')
            self.sms = [m.group(1), '']
            return q('> ')
        m = re.match(r'^ATD(.*);$', c, re.I)
        if m:
            if not NUM.match(m.group(1)) or self.call:
                self.log('DIAL REFUSED ' + m.group(1))
                return q('error')
            self.call = m.group(1)
            self.balance -= self.a.call_cost
            self.log('DIAL ' + self.call)
            if self.a.call_secs > 0:
                n = self.call
                self.later(self.a.call_secs, lambda: self.call == n and self.hangup())
            return q('OK')
        if u == 'ATH':
            if self.call:
                self.later(0.2, self.hangup)
            return q('OK')
        if u in ('AT', 'ATE0', 'ATE1'):
            return q('OK')
        if u == 'AT+CSQ':
            return q('+CSQ: %d,0' % self.signal)
        if u in ('AT+CGSN', 'AT+GSN'):
            return q(self.imei)
        if u == 'AT+COPS?':
            return q('+COPS: 0,0,\\"%s\\"' % self.op)
        self.log('UNKNOWN AT ' + c)
        return q('error')

    def hangup(self):
        if self.call:
            self.log('HANGUP ' + self.call)
        self.call = None
        self.send('+GT: CALL DIS\r\n')

    # ---- firmware bootloader ----
    def boot_command(self, line):
        self.fw_last = time.time()
        m = re.match(r'^GT\+PPART=(\d+)$', line)
        if m and self.mode_st == 'wp':
            self.fw_total, self.mode_st = int(m.group(1)), 'prog'
            self.fw_blocks, self.fw_crcs, self.fw_hash = 0, [], hashlib.sha1()
            self.log('FIRMWARE PPART %d' % self.fw_total)
            return '+GT: WAIT PROGD\r\n'
        m = re.match(r'^GT\+PDINF=(\d+),(\d+)$', line)
        if m and self.mode_st == 'prog' and 0 < int(m.group(1)) <= 4096:
            self.fw_need, self.fw_raw, self.mode_st = int(m.group(1)), b'', 'raw'
            self.fw_crcs.append(m.group(2))
            return '+GT: GO\r\n'
        self.log('UNKNOWN (bootloader) ' + line)
        return ''

    def block_done(self):
        self.fw_last = time.time()
        self.fw_hash.update(self.fw_raw)
        self.fw_blocks += 1
        self.mode_st = 'prog'
        b, n = self.fw_blocks, self.fw_total
        if n and b % n == 0:
            p = b // n
            self.log('FIRMWARE pass %d blocks %d sha1 %s' % (p, n, self.fw_hash.hexdigest()))
            self.log('FIRMWARE pass %d crcs %s' % (p, ','.join(self.fw_crcs)))
            self.fw_hash, self.fw_crcs = hashlib.sha1(), []
            if p == 2:
                self.log('FIRMWARE done')
                self.reboot()
        return '+GT: GO\r\n'

    def tick(self):
        now = time.time()
        due = [t for t in self.timers if t[0] <= now]
        self.timers = [t for t in self.timers if t[0] > now]
        for _, fn in due:
            fn()
        if self.mode_st in ('wp', 'prog', 'raw') and now - self.fw_last > self.a.boot_timeout:
            self.abort('no data for %.0f s' % self.a.boot_timeout)

    def abort(self, why):
        self.log('FIRMWARE aborted ' + why)
        self.send('+GT: POFF\r\n')
        self.reboot()

    # ---- standard input ----
    def stdin(self, line):
        self.log('STDIN ' + line)
        w, _, rest = line.strip().partition(' ')
        rest = rest.strip()
        if w == 'call' and rest:
            self.call = rest; self.send('+GTINCALL: %s\r\n' % rest)
        elif w == 'hangup':
            self.hangup()
        elif w == 'sms':
            self.send('+GTSMS: %s\r\n' % rest)
        elif w == 'save' and rest:
            r = self.store(rest)
            self.log('SAVE %s %s' % (rest, r))
            if r == 'OK':
                self.send('+GTWRPN: %s\r\n' % rest)
        elif w == 'load' and rest in ('0', '1'):
            self.relay = int(rest); self.send('+GTLOAD: %s\r\n' % rest)
        elif w == 'ready':
            self.mode_st = 'run'; self.send('+GT: READY\r\n')
        elif w == 'poff':
            self.abort('by stdin')
        elif w == 'mute' and rest in ('0', '1'):
            self.muted = rest == '1'
        elif w == 'chunk' and rest.isdigit():
            self.chunk = int(rest)
        elif w == 'send':
            self.send(rest + '\r\n')
        elif w == 'add':
            for n in rest.split():
                self.log('ADD %s %s' % (n, self.store(n) if NUM.match(n) else 'ERR'))
        elif w == 'signal' and rest.isdigit():
            self.signal = int(rest)
        elif w == 'operator' and rest:
            self.op = rest
        elif w == 'balance':
            self.balance = float(rest)
        elif w == 'state':
            self.state()
        elif w == 'quit':
            raise SystemExit(0)
        elif w:
            self.log('STDIN UNKNOWN ' + line.strip())


def main():
    p = argparse.ArgumentParser(description='Stand-in for the GSM relay controller (see top of file).')
    p.add_argument('--port', default='/dev/ttyUSB0', help='link the program opens (default /dev/ttyUSB0)')
    p.add_argument('--log', help='log file (truncated); default stderr')
    p.add_argument('--imei', default='861234567890123')
    p.add_argument('--firmware', default='1.0.3')
    p.add_argument('--operator', default='MegaFon')
    p.add_argument('--signal', type=int, default=21)
    p.add_argument('--model', default='RC-4000')
    p.add_argument('--balance', type=float, default=100.0)
    p.add_argument('--sms-cost', type=float, default=2.0)
    p.add_argument('--call-cost', type=float, default=1.5)
    p.add_argument('--reboot-secs', type=float, default=2.0, help='restart time before +GT: READY')
    p.add_argument('--ussd-delay', type=float, default=0.5)
    p.add_argument('--call-secs', type=float, default=0, help='a dialed call ends by itself after this (0 never)')
    p.add_argument('--wait-prog', type=float, default=0.3, help='+GT: WP to +GT: WAIT PROG')
    p.add_argument('--boot-timeout', type=float, default=10.0, help='bootloader gives up (+GT: POFF)')
    a = p.parse_args()
    if not re.match(r'^\d{15}$', a.imei) or not re.match(r'^\d+\.\d+\.\d+$', a.firmware):
        p.error('--imei needs 15 digits, --firmware d.d.d')
    log = open(a.log, 'w') if a.log else sys.stderr

    # The pty pair: the master end stays here, the slave is what the port link points to.
    pidfile = '/tmp/device-stand-in%s.pid' % a.port.replace('/', '_')
    if os.path.lexists(a.port):
        try:                                # a live (not zombie) stand-in owns it?
            pid = open(pidfile).read().strip()
            stat = open('/proc/%s/stat' % pid).read()
            live = stat.rsplit(')', 1)[1].split()[0] != 'Z' and \
                b'device.py' in open('/proc/%s/cmdline' % pid, 'rb').read()
        except OSError:
            live = False
        if live:
            sys.exit('device.py: %s is in use by a running stand-in' % a.port)
        if not os.path.islink(a.port):
            sys.exit('device.py: %s exists and is not a link' % a.port)
        os.unlink(a.port)                   # left by a killed run
    master, slave = os.openpty()
    tty.setraw(slave)                       # no echo, no CR/LF translation; kept while closed
    pts = os.ttyname(slave)
    os.close(slave)                         # closed slave = port closed (POLLHUP on the master)
    os.set_blocking(master, False)
    os.symlink(pts, a.port)
    open(pidfile, 'w').write(str(os.getpid()))

    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    signal.signal(signal.SIGINT, lambda *_: sys.exit(0))
    try:
        d = Device(a, master, log)
        d.log('START port=%s pty=%s' % (a.port, pts))
        d.state()
        print('READY ' + a.port, flush=True)
        hup = select.poll()
        hup.register(master, select.POLLIN)
        ins, sbuf = [sys.stdin.fileno()], b''
        while True:
            was, d.open = d.open, not any(e & select.POLLHUP for _, e in hup.poll(0))
            if was != d.open:
                d.log('PORT ' + ('opened' if d.open else 'closed'))
            r, _, _ = select.select(ins + ([master] if d.open else []), [], [], 0.02)
            if master in r:
                data = b''
                while True:                 # gather what arrives together (one line, several commands)
                    try:
                        data += os.read(master, 4096)
                    except BlockingIOError:
                        pass
                    except OSError:         # EIO: the port was just closed
                        break
                    if not select.select([master], [], [], 0.005)[0] or len(data) > 65536:
                        break
                if data:
                    d.feed(data)
            if ins and ins[0] in r:
                chunk = os.read(ins[0], 4096)
                if not chunk:
                    ins = []                # stdin closed: keep running
                sbuf += chunk
                while b'\n' in sbuf:
                    line, sbuf = sbuf.split(b'\n', 1)
                    d.stdin(line.decode('utf-8', 'replace').rstrip('\r'))
            d.tick()
    finally:
        if os.path.islink(a.port) and os.readlink(a.port) == pts:
            os.unlink(a.port)
        try: os.unlink(pidfile)
        except OSError: pass


if __name__ == '__main__':
    main()
