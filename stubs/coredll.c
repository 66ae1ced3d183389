/* Stand-in for the device's coredll.dll (Windows CE's core library), built as
 * libcoredll.so so that Mono finds it here. It holds only the functions the
 * framework imports. */

static int sip_state;

/* No window has the mouse capture. */
void *GetCapture(void)
{
	return 0;
}

/* Keeps the input panel's state (0 off, 1 on). */
int SipShowIM(int status)
{
	sip_state = status;
	return 1;
}

/* There is no idle timer to reset. */
void SystemIdleTimerReset(void)
{
}
