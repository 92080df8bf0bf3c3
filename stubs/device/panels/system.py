"""System information: the device's name, country prefix, message-centre (SMSC) number, prepay
balance request (message and number sent to a number), its firmware version, and a clock of its
own kept as an offset in seconds from the host's clock. The clock is not part of the factory
defaults: it keeps running through them, as a real one would."""
from datetime import datetime, timedelta

FIRMWARE = (2, 10)
clock = {'offset': 0.0}


def reset(state):
    state['system'] = {'name': 'My SMS Messenger', 'prefix': 64, 'smsc': '', 'balance_message': '',
                       'balance_number': '', 'firmware': '%d.%02d' % FIRMWARE, 'clock_offset': clock['offset']}


def read_system(state, r, w):
    s = state['system']
    w.string(s['name']).ushort(s['prefix']).string(s['smsc'])
    w.string(s['balance_message']).string(s['balance_number']).byte(FIRMWARE[0]).byte(FIRMWARE[1])
    return 0


def write_system(state, r, w):
    s = state['system']
    s['name'], s['prefix'], s['smsc'] = r.string(), r.ushort(), r.string()
    s['balance_message'], s['balance_number'] = r.string(), r.string()
    return 0


def read_clock(state, r, w):
    now = datetime.now() + timedelta(seconds=clock['offset'])
    w.ushort(now.year).byte(now.month).byte(now.day).byte(now.hour).byte(now.minute).byte(now.second)
    return 0


def write_clock(state, r, w):
    try:
        sent = datetime(r.ushort(), r.byte(), r.byte(), r.byte(), r.byte(), r.byte())
    except ValueError:
        return 1
    clock['offset'] = state['system']['clock_offset'] = (sent - datetime.now()).total_seconds()
    return read_clock(state, r, w)


HANDLERS = {0x10: read_system, 0x11: write_system, 0x12: read_clock, 0x13: write_clock}
