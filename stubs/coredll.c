/* Stand-in for the device's coredll.dll (Windows CE's core library), built as
 * libcoredll.so so that Mono finds it here. It holds only the functions the
 * framework imports. */

#include <dlfcn.h>

static int sip_state;

/* Mono keeps the mouse capture (Control.Capture) itself, so this asks its
 * XplatUI.GrabInfo through Mono's embedding API for the window that has it. */
void *GetCapture(void)
{
	void *(*image_loaded)(const char *) = dlsym(RTLD_DEFAULT, "mono_image_loaded");
	void *(*class_from_name)(void *, const char *, const char *) = dlsym(RTLD_DEFAULT, "mono_class_from_name");
	void *(*method_from_name)(void *, const char *, int) = dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
	void *(*runtime_invoke)(void *, void *, void **, void **) = dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
	void *window = 0;
	unsigned char confined;
	int area[4];
	void *args[] = { &window, &confined, area };
	void *xplatui = class_from_name(image_loaded("System.Windows.Forms"), "System.Windows.Forms", "XplatUI");

	runtime_invoke(method_from_name(xplatui, "GrabInfo", 3), 0, args, 0);
	return window;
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
