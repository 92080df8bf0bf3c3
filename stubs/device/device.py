#!/usr/bin/env python3
"""Stand-in for the SMS Messenger device (no device is attached on this machine).

Speaks the device's side of the serial protocol on stdin/stdout; stubs/device/start.sh joins
it to a pseudo-terminal with socat. It holds the configuration in memory from factory defaults,
keeps what the tool writes and answers reads from it. Each panel's packets live in
panels/<panel>.py, which gives HANDLERS = {command: handler(state, reader, writer) -> error}
and reset(state) for its part of the factory defaults. The physical inputs come from the file
protocol.INPUTS_FILE names. With SMS_DEVICE_DUMP set, the state is written there as JSON after
every request, so a run can read back what the device holds."""
import glob
import importlib.util
import json
import os
import sys

from protocol import Decoder, Reader, Writer, encode, inputs

HERE = os.path.dirname(os.path.abspath(__file__))
MODULES = []
for path in sorted(glob.glob(os.path.join(HERE, 'panels', '*.py'))):
    spec = importlib.util.spec_from_file_location(os.path.basename(path)[:-3], path)
    module = importlib.util.module_from_spec(spec)
    spec.loader.exec_module(module)
    MODULES.append(module)

state = {}


def reset(workshop):
    """Factory defaults; workshop ones are those of a freshly programmed device."""
    state.clear()
    state['names'] = {'DI': ['Unused'] * 8, 'DO': ['Unused'] * 8, 'AI': ['Unused'] * 2,
                      'AO': ['Unused'] * 2, 'CP': ['Unused'] * 4}
    state['units'] = {'AI': [''] * 2, 'AO': [''] * 2}
    state['workshop_defaults'] = workshop
    for module in MODULES:
        if hasattr(module, 'reset'):
            module.reset(state)


def identify(st, r, w):
    w.string('SMS Messenger')
    return 0


def workshop_defaults(st, r, w):
    reset(True)
    return 0


def user_defaults(st, r, w):
    reset(False)
    return 0


HANDLERS = {0x01: identify, 0x02: workshop_defaults, 0x03: user_defaults}
for module in MODULES:
    HANDLERS.update(module.HANDLERS)


def main():
    reset(True)
    decoder = Decoder()
    while True:
        data = os.read(0, 4096)
        if not data:
            return
        for command, payload in decoder.add(data):
            writer = Writer()
            handler = HANDLERS.get(command)
            error = handler(state, Reader(payload), writer) if handler else 0xFF
            # A line 'ERR<command in hex> <error>' in the inputs file makes that command fail.
            error = inputs().get('ERR%02X' % command, error)
            os.write(1, encode(command, bytes([error]) + bytes(writer.data)))
            print('command 0x%02x -> error %d' % (command, error), file=sys.stderr, flush=True)
            if os.environ.get('SMS_DEVICE_DUMP'):
                with open(os.environ['SMS_DEVICE_DUMP'] + '.tmp', 'w') as f:
                    json.dump(state, f, indent=1)
                os.replace(os.environ['SMS_DEVICE_DUMP'] + '.tmp', os.environ['SMS_DEVICE_DUMP'])


if __name__ == '__main__':
    main()
