"""Digital inputs: each input's name and alarm settings. The settings packet carries a flags
byte (bit n is FLAGS[n]), the count that triggers a pulse counter's alarm, the periodic report's
user and interval, and four escalation steps (delay in seconds, user, action, output)."""

INPUTS = 8
STEPS = 4
FLAGS = ['alarm_enabled', 'alarm', 'trigger_on', 'pulse_counter', 'reset_on_alarm',
         'return_to_normal', 'periodic', 'periodic_reset']


def reset(state):
    state['di'] = []
    for _ in range(INPUTS):
        point = dict((flag, False) for flag in FLAGS)
        point.update(pc_trigger=0, periodic_user=255, periodic_when=0,
                     escalation=[{'delay': 65535, 'user': 255, 'action': 0, 'output': 0} for _ in range(STEPS)])
        state['di'].append(point)


def read_settings(state, r, w):
    index = r.byte()
    if index >= INPUTS:
        return 1
    point = state['di'][index]
    w.byte(index).byte(sum(1 << bit for bit, flag in enumerate(FLAGS) if point[flag]))
    w.uint(point['pc_trigger']).byte(point['periodic_user']).byte(point['periodic_when'])
    for step in point['escalation']:
        w.escalation(step)
    return 0


def write_settings(state, r, w):
    index, flags = r.byte(), r.byte()
    w.byte(index)
    if index >= INPUTS:
        return 1
    point = state['di'][index]
    for bit, flag in enumerate(FLAGS):
        point[flag] = bool(flags & (1 << bit))
    point['pc_trigger'], point['periodic_user'], point['periodic_when'] = r.uint(), r.byte(), r.byte()
    for step in point['escalation']:
        r.escalation(step)
    return 0


def write_name(state, r, w):
    index, name = r.byte(), r.string()
    if index >= INPUTS:
        return 1
    state['names']['DI'][index] = name
    return 0


HANDLERS = {0x40: read_settings, 0x41: write_settings, 0x42: write_name}
