/* Stand-in for the device's BthUtil.dll (the Bluetooth radio's library),
 * built as libBthUtil.so so that Mono finds it here. It keeps the radio mode
 * in memory: 0 off, 1 connectable, 2 discoverable. */

#define ERROR_INVALID_PARAMETER 87

static unsigned int radio_mode;

int BthGetMode(unsigned int *mode)
{
	*mode = radio_mode;
	return 0;
}

int BthSetMode(unsigned int mode)
{
	if (mode > 2)
		return ERROR_INVALID_PARAMETER;
	radio_mode = mode;
	return 0;
}
