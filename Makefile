# Builds the library, its device stand-ins and its tests; `make run` starts the example app.
STUBS = bin/libcoredll.so bin/libBthUtil.so
export LD_LIBRARY_PATH := $(CURDIR)/bin:$(LD_LIBRARY_PATH)
# Without a display of its own, Windows Forms runs on a virtual one.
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
	$(X) dotnet test tests

run: $(STUBS)
	dotnet build example
	$(X) mono example/bin/Debug/net48/Example.exe

.PHONY: all test run
