/*
 * Stand-in for the device's power driver (coredll.dll on Windows CE), for running the program
 * on a desktop. It exports only GetSystemPowerStatusEx2. The values come from the name=value
 * lines of the file named by the environment variable POWER_STATUS, with the field names of
 * SYSTEM_POWER_STATUS_EX2; without that file it reports AC online and no battery.
 * Build: gcc -shared -fPIC -o libcoredll.so coredll.c
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <stddef.h>

typedef struct {
    uint8_t ACLineStatus;
    uint8_t BatteryFlag;
    uint8_t BatteryLifePercent;
    uint8_t Reserved1;
    uint32_t BatteryLifeTime;
    uint32_t BatteryFullLifeTime;
    uint8_t Reserved2;
    uint8_t BackupBatteryFlag;
    uint8_t BackupBatteryLifePercent;
    uint8_t Reserved3;
    uint32_t BackupBatteryLifeTime;
    uint32_t BackupBatteryFullLifeTime;
    uint32_t BatteryVoltage;
    int32_t BatteryCurrent;
    uint32_t BatteryAverageCurrent;
    uint32_t BatteryAverageInterval;
    uint32_t BatterymAHourConsumed;
    int32_t BatteryTemperature;
    uint32_t BackupBatteryVoltage;
    uint8_t BatteryChemistry;
} SYSTEM_POWER_STATUS_EX2;

static SYSTEM_POWER_STATUS_EX2 cached;
static int loaded;

#define FIELD(name) { #name, offsetof(SYSTEM_POWER_STATUS_EX2, name), sizeof(((SYSTEM_POWER_STATUS_EX2 *)0)->name) }
static const struct { const char *name; size_t offset; size_t size; } fields[] = {
    FIELD(ACLineStatus), FIELD(BatteryFlag), FIELD(BatteryLifePercent),
    FIELD(BatteryLifeTime), FIELD(BatteryFullLifeTime),
    FIELD(BackupBatteryFlag), FIELD(BackupBatteryLifePercent),
    FIELD(BackupBatteryLifeTime), FIELD(BackupBatteryFullLifeTime),
    FIELD(BatteryVoltage), FIELD(BatteryCurrent), FIELD(BatteryAverageCurrent),
    FIELD(BatteryAverageInterval), FIELD(BatterymAHourConsumed), FIELD(BatteryTemperature),
    FIELD(BackupBatteryVoltage), FIELD(BatteryChemistry),
};

static void set_field(SYSTEM_POWER_STATUS_EX2 *status, const char *name, long value)
{
    for (size_t i = 0; i < sizeof(fields) / sizeof(fields[0]); i++) {
        if (strcmp(fields[i].name, name) != 0)
            continue;
        char *at = (char *)status + fields[i].offset;
        if (fields[i].size == 1) {
            uint8_t v = (uint8_t)value;
            memcpy(at, &v, 1);
        } else {
            uint32_t v = (uint32_t)value;
            memcpy(at, &v, 4);
        }
    }
}

/* AC online, no system battery, every battery value unknown. */
static void read_status(SYSTEM_POWER_STATUS_EX2 *status)
{
    memset(status, 0, sizeof(*status));
    status->ACLineStatus = 1;
    status->BatteryFlag = 128;
    status->BatteryLifePercent = 255;
    status->BatteryLifeTime = 0xFFFFFFFF;
    status->BatteryFullLifeTime = 0xFFFFFFFF;
    status->BackupBatteryFlag = 128;
    status->BackupBatteryLifePercent = 255;
    status->BackupBatteryLifeTime = 0xFFFFFFFF;
    status->BackupBatteryFullLifeTime = 0xFFFFFFFF;
    status->BatteryChemistry = 255;

    const char *path = getenv("POWER_STATUS");
    FILE *file = path ? fopen(path, "r") : NULL;
    if (!file)
        return;
    char line[256];
    while (fgets(line, sizeof(line), file)) {
        char *eq = strchr(line, '=');
        if (!eq)
            continue;
        *eq = '\0';
        char *name = strtok(line, " \t");
        if (name)
            set_field(status, name, strtol(eq + 1, NULL, 0));
    }
    fclose(file);
}

/* Copies the status into the caller's struct; without update the values of the last read are
 * given again. Returns the number of bytes copied. */
uint32_t GetSystemPowerStatusEx2(SYSTEM_POWER_STATUS_EX2 *status, uint32_t length, int update)
{
    if (update || !loaded) {
        read_status(&cached);
        loaded = 1;
    }
    if (length > sizeof(cached))
        length = sizeof(cached);
    memcpy(status, &cached, length);
    return length;
}
