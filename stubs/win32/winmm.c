/* Stand-in for the Windows library winmm.dll on Linux: one wheel/pedal device (a device this
   machine lacks) whose identity and current state are read from the text file named by
   WINMM_STUB_DEVICE, again on every call, so a run can move an axis or press a button by
   rewriting the file. No file, no device. Lines of the file (any may be left out):
     vendor=<id>  product=<id>  name=<text>  buttons=<count>
     x=<min>,<max>,<value>   (likewise y, z, r, u, v; an axis without a line is absent)
     pressed=<button>,<button>,...   (1-based)
     pov=<hundredths of a degree, or -1 for centred> */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "wide.h"

typedef struct {
    uint16_t mid, pid;
    uint16_t name[32];
    uint32_t xmin, xmax, ymin, ymax, zmin, zmax;
    uint32_t buttons;
    uint32_t period_min, period_max;
    uint32_t rmin, rmax, umin, umax, vmin, vmax;
    uint32_t caps, max_axes, axes, max_buttons;
    uint16_t reg_key[32];
    uint16_t oem_vxd[260];
} JOYCAPSW;

typedef struct {
    uint32_t size, flags;
    uint32_t x, y, z, r, u, v;
    uint32_t buttons, button_number, pov, reserved1, reserved2;
} JOYINFOEX;

_Static_assert(sizeof(JOYCAPSW) == 728, "JOYCAPSW layout");
_Static_assert(sizeof(JOYINFOEX) == 52, "JOYINFOEX layout");

#define JOYERR_NOERROR 0
#define JOYERR_PARMS 165
#define JOYERR_UNPLUGGED 167
#define AXES "xyzruv"

typedef struct {
    int vendor, product, button_count, pov;
    char name[64];
    int present[6], min[6], max[6], value[6];
    uint32_t pressed;
} Device;

static int read_device(Device *dev)
{
    const char *path = getenv("WINMM_STUB_DEVICE");
    FILE *f = path && *path ? fopen(path, "r") : NULL;
    char line[256];
    if (!f)
        return 0;
    memset(dev, 0, sizeof *dev);
    dev->pov = -1;
    while (fgets(line, sizeof line, f)) {
        char *eq = strchr(line, '=');
        if (!eq)
            continue;
        *eq = 0;
        char *value = eq + 1;
        value[strcspn(value, "\r\n")] = 0;
        const char *axis = strlen(line) == 1 ? strchr(AXES, line[0]) : NULL;
        if (axis) {
            int i = (int)(axis - AXES);
            dev->present[i] = sscanf(value, "%d,%d,%d", &dev->min[i], &dev->max[i], &dev->value[i]) == 3;
        } else if (!strcmp(line, "vendor")) {
            dev->vendor = atoi(value);
        } else if (!strcmp(line, "product")) {
            dev->product = atoi(value);
        } else if (!strcmp(line, "name")) {
            snprintf(dev->name, sizeof dev->name, "%s", value);
        } else if (!strcmp(line, "buttons")) {
            dev->button_count = atoi(value);
        } else if (!strcmp(line, "pov")) {
            dev->pov = atoi(value);
        } else if (!strcmp(line, "pressed")) {
            for (char *part = strtok(value, ","); part; part = strtok(NULL, ",")) {
                int b = atoi(part);
                if (b >= 1 && b <= 32)
                    dev->pressed |= 1u << (b - 1);
            }
        }
    }
    fclose(f);
    return 1;
}

/* The ids a driver supports; only id 0 can hold the device. */
int joyGetNumDevs(void)
{
    return 16;
}

int joyGetDevCapsW(uintptr_t id, JOYCAPSW *caps, int size)
{
    Device dev;
    if (id != 0 || size != (int)sizeof(JOYCAPSW) || !read_device(&dev))
        return JOYERR_PARMS;
    memset(caps, 0, sizeof *caps);
    caps->mid = (uint16_t)dev.vendor;
    caps->pid = (uint16_t)dev.product;
    utf8_to_utf16(dev.name, caps->name, 32);
    uint32_t *ranges[6][2] = {
        { &caps->xmin, &caps->xmax }, { &caps->ymin, &caps->ymax }, { &caps->zmin, &caps->zmax },
        { &caps->rmin, &caps->rmax }, { &caps->umin, &caps->umax }, { &caps->vmin, &caps->vmax } };
    for (int i = 0; i < 6; i++) {
        if (!dev.present[i])
            continue;
        *ranges[i][0] = (uint32_t)dev.min[i];
        *ranges[i][1] = (uint32_t)dev.max[i];
        caps->axes++;
        if (i >= 2)
            caps->caps |= 1u << (i - 2); /* JOYCAPS_HASZ, HASR, HASU, HASV */
    }
    caps->buttons = (uint32_t)dev.button_count;
    caps->max_buttons = 32;
    caps->max_axes = 6;
    return JOYERR_NOERROR;
}

int joyGetPosEx(uint32_t id, JOYINFOEX *info)
{
    Device dev;
    if (id != 0 || !read_device(&dev))
        return JOYERR_UNPLUGGED;
    uint32_t *values[6] = { &info->x, &info->y, &info->z, &info->r, &info->u, &info->v };
    for (int i = 0; i < 6; i++)
        *values[i] = dev.present[i] ? (uint32_t)dev.value[i] : 0;
    info->buttons = dev.pressed;
    info->button_number = 0;
    for (uint32_t b = dev.pressed; b; b &= b - 1)
        info->button_number++;
    info->pov = dev.pov < 0 ? 65535u : (uint32_t)dev.pov;
    return JOYERR_NOERROR;
}

/* The timer resolution calls succeed (TIMERR_NOERROR). */
uint32_t timeBeginPeriod(uint32_t period)
{
    (void)period;
    return 0;
}

uint32_t timeEndPeriod(uint32_t period)
{
    (void)period;
    return 0;
}
