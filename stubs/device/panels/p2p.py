"""P2P: point-to-point mode with the address book's SMSC-P2P entry (flag 16), periodic status
polling, and a timeout that switches on a digital output (255 = none). Periods in minutes."""
OUTPUTS = 8
NO_OUTPUT = 255


def reset(state):
    state['p2p'] = {'enabled': False, 'polling': False, 'polling_period': 60,
                    'timeout': False, 'timeout_period': 120, 'timeout_output': NO_OUTPUT}


def read_p2p(state, r, w):
    p = state['p2p']
    w.bool(p['enabled']).bool(p['polling']).ushort(p['polling_period'])
    w.bool(p['timeout']).ushort(p['timeout_period']).byte(p['timeout_output'])
    return 0


def write_p2p(state, r, w):
    new = {'enabled': r.bool(), 'polling': r.bool(), 'polling_period': r.ushort(),
           'timeout': r.bool(), 'timeout_period': r.ushort(), 'timeout_output': r.byte()}
    if new['timeout_output'] >= OUTPUTS and new['timeout_output'] != NO_OUTPUT:
        return 1
    # The device has no one to work point-to-point with unless one entry is SMSC-P2P.
    if new['enabled'] and not any(u['flags'] & 16 for u in state['users']):
        return 2
    state['p2p'] = new
    return 0


HANDLERS = {0x90: read_p2p, 0x91: write_p2p}
