"""Live Status: every point's name and units, the live values of the inputs and outputs (from the
inputs file) and the escalation state of each input's and control program's alarm, computed from
the alarm settings the digital input, analogue input and control program modules keep. An
enabled alarm whose input meets its trigger is active at step 0; the stand-in notices this when
it is asked, so its seconds count from the first read that found it active."""
import time

from protocol import inputs

KINDS = ['DI', 'DO', 'AI', 'AO', 'CP']
DIGITAL, ANALOG, PROGRAMS = 8, 2, 4


def reset(state):
    state['alarm_since'] = {}


def read_names(state, r, w):
    kind = r.byte()
    if kind >= len(KINDS):
        return 1
    names = state['names'][KINDS[kind]]
    units = state['units'].get(KINDS[kind], [''] * len(names))
    w.byte(kind).byte(len(names))
    for name, unit in zip(names, units):
        w.string(name).string(unit)
    return 0


def read_values(state, r, w):
    levels = inputs()
    w.byte(DIGITAL)
    for i in range(DIGITAL):
        w.bool(levels.get('DI%d' % i, 0))
    for i in range(DIGITAL):
        w.uint(levels.get('PC%d' % i, 0))
    for i in range(DIGITAL):
        w.bool(levels.get('DO%d' % i, 0))
    w.byte(ANALOG)
    for key in ('AI', 'AO'):
        for i in range(ANALOG):
            w.ushort(levels.get('%s%d' % (key, i), 0))
    return 0


def alarms(state, levels):
    """(point, alarm enabled, input meets its trigger) for each input and control program."""
    for i, di in enumerate(state.get('di', [{}] * DIGITAL)):
        if di.get('pulse_counter', False):
            met = levels.get('PC%d' % i, 0) >= di.get('pc_trigger', 0)
        else:
            met = bool(levels.get('DI%d' % i, 0)) == di.get('trigger_on', False)
        yield 'DI%d' % i, di.get('alarm_enabled', False), met
    for i, ai in enumerate(state.get('ai', [{}] * ANALOG)):
        raw, trigger = levels.get('AI%d' % i, 0), ai.get('trigger_raw', 0)
        yield 'AI%d' % i, ai.get('alarm_enabled', False), raw > trigger if ai.get('above', False) else raw < trigger
    # A control program's condition is the control program module's business: enabled or not.
    for i, cp in enumerate(state.get('cp', [{}] * PROGRAMS)):
        yield 'CP%d' % i, cp.get('enabled', False), False


def read_escalation_states(state, r, w):
    now, since = time.time(), state['alarm_since']
    groups = {'DI': [], 'AI': [], 'CP': []}
    for point, enabled, met in alarms(state, inputs()):
        if enabled and met:
            since.setdefault(point, now)
        else:
            since.pop(point, None)
        groups[point[:2]].append((enabled, point in since, int(now - since.get(point, now))))
    for kind in ('DI', 'AI', 'CP'):
        w.byte(len(groups[kind]))
        for enabled, active, seconds in groups[kind]:
            w.bool(not enabled).bool(active).byte(0).uint(seconds)
    return 0


HANDLERS = {0x30: read_names, 0x31: read_values, 0x32: read_escalation_states}
