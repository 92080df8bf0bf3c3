"""Address book: ten entries of name, number and flags (1 allow control, 2 device, 4 tested,
8 receive balance, 16 P2P)."""
ENTRIES = 10


def reset(state):
    state['users'] = [{'name': '', 'number': '', 'flags': 0} for _ in range(ENTRIES)]
    state['tests'] = []


def read_address_book(state, r, w):
    for entry in state['users']:
        w.string(entry['name']).string(entry['number'] or '0').byte(entry['flags'])
    return 0


def write_address_book(state, r, w):
    for entry in state['users']:
        entry['name'], entry['number'], entry['flags'] = r.string(), r.string(), r.byte()
    return 0


def test_address_book(state, r, w):
    """No modem here: the test is recorded, and a device entry gets its tested bit as the
    remote device's reply would set it. An entry with no number cannot be sent to."""
    user_id = r.byte()
    if user_id >= ENTRIES or state['users'][user_id]['number'] in ('', '0'):
        return 2
    state['tests'].append(user_id)
    if state['users'][user_id]['flags'] & 2:
        state['users'][user_id]['flags'] |= 4
    return 0


HANDLERS = {0x20: read_address_book, 0x21: write_address_book, 0x22: test_address_book}
