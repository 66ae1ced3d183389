# Builds the library, its device stand-ins, the example app and the tests; `make run` starts the example app.
STUBS = bin/libcoredll.so bin/libBthUtil.so
export LD_LIBRARY_PATH := $(CURDIR)/bin:$(LD_LIBRARY_PATH)
# Windows Forms needs a display: the tests get a virtual one, and so does the app without DISPLAY.
X = $(if $(DISPLAY),,xvfb-run -a)

all: $(STUBS)
	dotnet build src

bin/libcoredll.so: stubs/coredll.c
	mkdir -p bin
	gcc -shared -fPIC -o $@ $<

bin/libBthUtil.so: stubs/bthutil.c
	mkdir -p bin
	gcc -shared -fPIC -o $@ $<

test: $(STUBS)
	dotnet build example
	xvfb-run -a dotnet test tests

run: $(STUBS)
	dotnet build example
	$(X) mono example/bin/Debug/net48/Example.exe

.PHONY: all test run
