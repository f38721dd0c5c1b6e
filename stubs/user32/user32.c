/*
 * Stand-in for Windows' user32.dll, for running under Mono on Linux.
 * Mono loads libuser32.so from beside the assemblies for DllImport("user32.dll").
 * It exports only the three calls IxroRo.HelperClassesWin declares:
 *   SystemParametersInfo - answers the keyboard repeat settings with Windows' defaults
 *                          (delay 1 = 500 ms, speed 31 = about 30 repeats a second);
 *   SendInput            - sends nothing and reports every input as sent;
 *   GetFocus             - no native window has the focus, so it returns 0.
 */
#include <stdint.h>

#define SPI_GETKEYBOARDSPEED 0x000A
#define SPI_GETKEYBOARDDELAY 0x0016

int SystemParametersInfo(uint32_t uiAction, uint32_t uiParam, int *pvParam, uint32_t fWinIni)
{
    switch (uiAction) {
    case SPI_GETKEYBOARDDELAY:
        *pvParam = 1;
        return 1;
    case SPI_GETKEYBOARDSPEED:
        *pvParam = 31;
        return 1;
    default:
        return 0;
    }
}

uint32_t SendInput(uint32_t nInputs, void *pInputs, int cbSize)
{
    return nInputs;
}

void *GetFocus(void)
{
    return 0;
}
