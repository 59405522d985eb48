/*
 * Stand-in for Windows' winmm.dll and one sound card held in memory, so that the mixer calls that
 * src/Win32/XP.cs declares can run where there is neither. It exports those calls and no others,
 * with the layouts that XP.Structs marshal, and keeps the card's values for the life of the process.
 * It plays no sound. On Windows the system's winmm.dll is called instead.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define MMSYSERR_BADDEVICEID 2
#define MMSYSERR_INVALHANDLE 5
#define MMSYSERR_NOMEM 7
#define MMSYSERR_INVALFLAG 10
#define MMSYSERR_INVALPARAM 11
#define MIXERR_INVALLINE 1024
#define MIXERR_INVALCONTROL 1025

#define OBJECTF_MASK 0xF0000000u
#define OBJECTF_MIXER 0x00000000u
#define OBJECTF_HMIXER 0x80000000u
#define QUERYMASK 0x0000000Fu

#define TARGET_UNDEFINED 0
#define TARGET_WAVEOUT 1
#define TARGET_WAVEIN 2
#define TARGET_MIDIOUT 3
#define TARGET_MIDIIN 4
#define TARGET_AUX 5

#define DST_SPEAKERS 4
#define DST_WAVEIN 7
#define SRC_MICROPHONE 0x1003
#define SRC_COMPACTDISC 0x1005
#define SRC_WAVEOUT 0x1008

#define CONTROLF_UNIFORM 0x00000001u
#define CONTROLTYPE_VOLUME 0x50030001u
#define CONTROLTYPE_MUTE 0x20010002u

#define CARD_NAME "Stand-in Sound Card"

typedef struct {
    int16_t wMid, wPid;
    int32_t vDriverVersion;
    char szPname[32];
    int32_t fdwSupport, cDestinations;
} MIXERCAPS;

typedef struct {
    int32_t dwType, dwDeviceID;
    int16_t wMid, wPid;
    int32_t vDriverVersion;
    char szPname[32];
} TARGET;

typedef struct {
    int32_t cbStruct, dwDestination, dwSource, dwLineID;
    uint32_t fdwLine;
    int32_t dwUser;
    uint32_t dwComponentType;
    int32_t cChannels, cConnections, cControls;
    char szShortName[16], szName[64];
    TARGET tTarget;
} MIXERLINE;

typedef struct {
    int32_t cbStruct, dwControlID;
    uint32_t dwControlType, fdwControl;
    int32_t cMultipleItems;
    char szShortName[16], szName[64];
    int32_t Bounds[6], Metrics[6];
} MIXERCONTROL;

typedef struct {
    int32_t cbStruct, dwControlID, cChannels, item, cbDetails;
    int32_t *paDetails;
} MIXERCONTROLDETAILS;

#pragma pack(push, 1)
typedef struct {
    uint32_t cbStruct, dwLineID, dwControl, cControls, cbmxctrl;
    MIXERCONTROL *pamxctrl;
} MIXERLINECONTROLS;
#pragma pack(pop)

/* The card: a line is a destination when source is -1. */
static const struct line {
    int32_t id, destination, source;
    uint32_t type;
    int32_t channels, target;
    const char *shortName, *name;
} lines[] = {
    {0x100, 0, -1, DST_SPEAKERS, 2, TARGET_WAVEOUT, "Speakers", "Speakers"},
    {0x101, 0, 0, SRC_WAVEOUT, 2, TARGET_WAVEOUT, "Wave", "Wave Out"},
    {0x102, 0, 1, SRC_COMPACTDISC, 2, TARGET_UNDEFINED, "CD", "CD Audio"},
    {0x200, 1, -1, DST_WAVEIN, 2, TARGET_WAVEIN, "Recording", "Recording Control"},
    {0x201, 1, 0, SRC_MICROPHONE, 1, TARGET_UNDEFINED, "Mic", "Microphone"},
};
#define LINES (int)(sizeof lines / sizeof lines[0])

static struct control {
    int32_t id, line;
    uint32_t type, flags;
    const char *shortName, *name;
    int32_t minimum, maximum;
    int32_t value[2];
} controls[] = {
    {1, 0x100, CONTROLTYPE_VOLUME, 0, "Volume", "Speakers Volume", 0, 65535, {49152, 49152}},
    {2, 0x100, CONTROLTYPE_MUTE, CONTROLF_UNIFORM, "Mute", "Speakers Mute", 0, 1, {0}},
    {3, 0x101, CONTROLTYPE_VOLUME, 0, "Volume", "Wave Out Volume", 0, 65535, {49152, 49152}},
    {4, 0x101, CONTROLTYPE_MUTE, CONTROLF_UNIFORM, "Mute", "Wave Out Mute", 0, 1, {0}},
    {5, 0x102, CONTROLTYPE_VOLUME, 0, "Volume", "CD Audio Volume", 0, 65535, {32768, 32768}},
    {6, 0x102, CONTROLTYPE_MUTE, CONTROLF_UNIFORM, "Mute", "CD Audio Mute", 0, 1, {1}},
    {7, 0x200, CONTROLTYPE_VOLUME, 0, "Volume", "Recording Volume", 0, 65535, {32768, 32768}},
    {8, 0x201, CONTROLTYPE_VOLUME, 0, "Volume", "Microphone Volume", 0, 65535, {16384}},
};
#define CONTROLS (int)(sizeof controls / sizeof controls[0])

/* Open handles, each a number never given out before. */
static struct handle {
    uintptr_t id;
    struct handle *next;
} *handles;
static uintptr_t lastHandle;

/* With -1, the number of destinations; with a destination's index, the number of its sources. */
static int32_t lineCount(int32_t destination)
{
    int32_t n = 0;
    for (int i = 0; i < LINES; i++)
        n += destination < 0 ? lines[i].source < 0 : lines[i].source >= 0 && lines[i].destination == destination;
    return n;
}

static int32_t controlCount(int32_t lineID)
{
    int32_t n = 0;
    for (int i = 0; i < CONTROLS; i++)
        n += controls[i].line == lineID;
    return n;
}

static const struct line *findLine(int32_t id)
{
    for (int i = 0; i < LINES; i++)
        if (lines[i].id == id)
            return &lines[i];
    return NULL;
}

static struct control *findControl(int32_t id)
{
    for (int i = 0; i < CONTROLS; i++)
        if (controls[i].id == id)
            return &controls[i];
    return NULL;
}

/* The card has a device for a target type when one of its lines is bound to that type. */
static int32_t targetDevices(int32_t target)
{
    for (int i = 0; i < LINES; i++)
        if (lines[i].target == target)
            return 1;
    return 0;
}

int32_t mixerGetNumDevs(void) { return 1; }
int32_t waveOutGetNumDevs(void) { return targetDevices(TARGET_WAVEOUT); }
int32_t waveInGetNumDevs(void) { return targetDevices(TARGET_WAVEIN); }
int32_t midiOutGetNumDevs(void) { return targetDevices(TARGET_MIDIOUT); }
int32_t midiInGetNumDevs(void) { return targetDevices(TARGET_MIDIIN); }
int32_t auxGetNumDevs(void) { return targetDevices(TARGET_AUX); }

/* Checks the object that a call names by its flags: a device index or an open handle. */
static uint32_t object(uintptr_t hmxobj, uint32_t flags)
{
    if ((flags & OBJECTF_MASK) == OBJECTF_MIXER)
        return hmxobj < (uintptr_t)mixerGetNumDevs() ? 0 : MMSYSERR_BADDEVICEID;
    if ((flags & OBJECTF_MASK) != OBJECTF_HMIXER)
        return MMSYSERR_INVALFLAG;
    for (struct handle *h = handles; h; h = h->next)
        if (h->id == hmxobj)
            return 0;
    return MMSYSERR_INVALHANDLE;
}

uint32_t mixerGetDevCaps(uint32_t uMxId, MIXERCAPS *pmxcaps, int32_t cbmxcaps)
{
    if (uMxId >= (uint32_t)mixerGetNumDevs())
        return MMSYSERR_BADDEVICEID;
    if (cbmxcaps != sizeof *pmxcaps)
        return MMSYSERR_INVALPARAM;
    memset(pmxcaps, 0, sizeof *pmxcaps);
    strcpy(pmxcaps->szPname, CARD_NAME);
    pmxcaps->cDestinations = lineCount(-1);
    return 0;
}

uint32_t mixerOpen(uintptr_t *phmx, uint32_t uMxId, uintptr_t dwCallback, uintptr_t dwInstance, uint32_t fdwOpen)
{
    if (fdwOpen != OBJECTF_MIXER)
        return MMSYSERR_INVALFLAG;
    if (uMxId >= (uint32_t)mixerGetNumDevs())
        return MMSYSERR_BADDEVICEID;
    struct handle *h = malloc(sizeof *h);
    if (!h)
        return MMSYSERR_NOMEM;
    h->id = ++lastHandle;
    h->next = handles;
    handles = h;
    *phmx = h->id;
    return 0;
}

uint32_t mixerClose(uintptr_t hmx)
{
    for (struct handle **p = &handles; *p; p = &(*p)->next)
        if ((*p)->id == hmx) {
            struct handle *h = *p;
            *p = h->next;
            free(h);
            return 0;
        }
    return MMSYSERR_INVALHANDLE;
}

uint32_t mixerGetLineInfo(uintptr_t hmxobj, MIXERLINE *pmxl, uint32_t fdwInfo)
{
    uint32_t result = object(hmxobj, fdwInfo);
    if (result)
        return result;
    if (pmxl->cbStruct != sizeof *pmxl)
        return MMSYSERR_INVALPARAM;
    const struct line *line = NULL;
    for (int i = 0; i < LINES && !line; i++) {
        const struct line *l = &lines[i];
        switch (fdwInfo & QUERYMASK) {
        case 0: /* DESTINATION */
            line = l->source < 0 && l->destination == pmxl->dwDestination ? l : NULL;
            break;
        case 1: /* SOURCE */
            line = l->source >= 0 && l->destination == pmxl->dwDestination && l->source == pmxl->dwSource ? l : NULL;
            break;
        case 2: /* LINEID */
            line = l->id == pmxl->dwLineID ? l : NULL;
            break;
        case 3: /* COMPONENTTYPE */
            line = l->type == pmxl->dwComponentType ? l : NULL;
            break;
        case 4: /* TARGETTYPE */
            line = l->target == pmxl->tTarget.dwType ? l : NULL;
            break;
        default:
            return MMSYSERR_INVALFLAG;
        }
    }
    if (!line)
        return MIXERR_INVALLINE;
    memset(pmxl, 0, sizeof *pmxl);
    pmxl->cbStruct = sizeof *pmxl;
    pmxl->dwDestination = line->destination;
    pmxl->dwSource = line->source < 0 ? 0 : line->source;
    pmxl->dwLineID = line->id;
    pmxl->dwComponentType = line->type;
    pmxl->cChannels = line->channels;
    pmxl->cConnections = line->source < 0 ? lineCount(line->destination) : 0;
    pmxl->cControls = controlCount(line->id);
    strcpy(pmxl->szShortName, line->shortName);
    strcpy(pmxl->szName, line->name);
    pmxl->tTarget.dwType = line->target;
    return 0;
}

static void describe(const struct control *c, MIXERCONTROL *m)
{
    memset(m, 0, sizeof *m);
    m->cbStruct = sizeof *m;
    m->dwControlID = c->id;
    m->dwControlType = c->type;
    m->fdwControl = c->flags;
    strcpy(m->szShortName, c->shortName);
    strcpy(m->szName, c->name);
    m->Bounds[0] = c->minimum;
    m->Bounds[1] = c->maximum;
}

uint32_t mixerGetLineControls(uintptr_t hmxobj, MIXERLINECONTROLS *pmxlc, uint32_t fdwControls)
{
    uint32_t result = object(hmxobj, fdwControls), query = fdwControls & QUERYMASK;
    if (result)
        return result;
    if (query > 2) /* ALL, ONEBYID, ONEBYTYPE */
        return MMSYSERR_INVALFLAG;
    if (pmxlc->cbStruct != sizeof *pmxlc || pmxlc->cbmxctrl != sizeof(MIXERCONTROL))
        return MMSYSERR_INVALPARAM;
    if (query == 1) {
        const struct control *c = findControl(pmxlc->dwControl);
        if (!c)
            return MIXERR_INVALCONTROL;
        if (pmxlc->cControls != 1)
            return MMSYSERR_INVALPARAM;
        describe(c, pmxlc->pamxctrl);
        pmxlc->dwLineID = c->line;
        return 0;
    }
    if (!findLine(pmxlc->dwLineID))
        return MIXERR_INVALLINE;
    if (pmxlc->cControls != (query == 0 ? (uint32_t)controlCount(pmxlc->dwLineID) : 1))
        return MMSYSERR_INVALPARAM;
    char *next = (char *)pmxlc->pamxctrl;
    for (int i = 0; i < CONTROLS; i++)
        if (controls[i].line == (int32_t)pmxlc->dwLineID && (query == 0 || controls[i].type == pmxlc->dwControl)) {
            describe(&controls[i], (MIXERCONTROL *)next);
            if (query == 2)
                return 0;
            next += pmxlc->cbmxctrl;
        }
    return query == 0 ? 0 : MIXERR_INVALCONTROL;
}

/* Reads or writes a control's values: one a channel, or one for all channels when cChannels is 1. */
static uint32_t details(uintptr_t hmxobj, MIXERCONTROLDETAILS *pmxcd, uint32_t fdwDetails, int set)
{
    uint32_t result = object(hmxobj, fdwDetails);
    if (result)
        return result;
    if (fdwDetails & QUERYMASK) /* only VALUE */
        return MMSYSERR_INVALFLAG;
    if (pmxcd->cbStruct != sizeof *pmxcd || pmxcd->cbDetails != sizeof(int32_t))
        return MMSYSERR_INVALPARAM;
    struct control *c = findControl(pmxcd->dwControlID);
    if (!c)
        return MIXERR_INVALCONTROL;
    int32_t channels = findLine(c->line)->channels, stored = c->flags & CONTROLF_UNIFORM ? 1 : channels;
    int32_t n = pmxcd->cChannels, *values = pmxcd->paDetails;
    if (n != 1 && n != channels)
        return MMSYSERR_INVALPARAM;
    if (!set) {
        for (int i = 0; i < n; i++)
            values[i] = c->value[i < stored ? i : 0];
        return 0;
    }
    for (int i = 0; i < n; i++)
        if (values[i] < c->minimum || values[i] > c->maximum)
            return MMSYSERR_INVALPARAM;
    for (int i = 0; i < stored; i++)
        c->value[i] = values[n == 1 ? 0 : i];
    return 0;
}

uint32_t mixerGetControlDetails(uintptr_t hmxobj, MIXERCONTROLDETAILS *pmxcd, uint32_t fdwDetails)
{
    return details(hmxobj, pmxcd, fdwDetails, 0);
}

uint32_t mixerSetControlDetails(uintptr_t hmxobj, MIXERCONTROLDETAILS *pmxcd, uint32_t fdwDetails)
{
    return details(hmxobj, pmxcd, fdwDetails, 1);
}
