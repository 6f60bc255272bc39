# Build, test and start the Evvedex OPC Server configurator on Mono.
#   make          builds the stand-ins in stubs/ and the solution
#   make test     builds, then runs the NUnit tests under xvfb-run
#   make run      builds, installs the data files, then starts MelmeVia.exe as root
#                 (make run ARGS=project.xml, ARGS=RestartServer, ARGS=StopServer)

CONFIGURATION ?= Debug
STUBS := $(CURDIR)/stubs/bin
EXE := src/MelmeVia/bin/$(CONFIGURATION)/MelmeVia.exe
TESTS := tests/MelmeVia.Tests/bin/$(CONFIGURATION)/MelmeVia.Tests.exe
# Mono's common application data folder is /usr/share.
DATA_DIR := /usr/share/HMS/Evvedex OPC Server
SUDO := $(if $(filter 0,$(shell id -u)),,sudo -E)
RUN_ENV := MONO_IOMAP=all LD_LIBRARY_PATH="$(STUBS)$${LD_LIBRARY_PATH:+:$$LD_LIBRARY_PATH}" MONO_HELP_VIEWER="$(CURDIR)/stubs/help-viewer"

.PHONY: all stubs build install-data test run clean

all: build

stubs: $(STUBS)/Softing.OPCToolbox.dll $(STUBS)/ServiceProcessStub.dll \
       $(STUBS)/libuser32.so $(STUBS)/libshell32.so $(STUBS)/libHMSABS.so

$(STUBS)/Softing.OPCToolbox.dll: stubs/OPCToolbox/*.cs
	mkdir -p $(STUBS)
	mcs -nologo -target:library -out:$@ $^

$(STUBS)/ServiceProcessStub.dll: stubs/ServiceProcess/*.cs
	mkdir -p $(STUBS)
	mcs -nologo -target:library -out:$@ $^

$(STUBS)/libuser32.so: stubs/native/user32.c
	mkdir -p $(STUBS)
	gcc -shared -fPIC -Wall -o $@ $< $$(pkg-config --cflags mono-2)

$(STUBS)/lib%.so: stubs/native/%.c
	mkdir -p $(STUBS)
	gcc -shared -fPIC -Wall -o $@ $<

build: stubs
	xbuild /nologo /verbosity:minimal /p:Configuration=$(CONFIGURATION) src/MelmeVia.sln

install-data:
	$(SUDO) mkdir -p "$(DATA_DIR)"
	$(SUDO) cp src/MelmeVia/DataSourcesBasic.xml src/MelmeVia/DataSourcesAdvanced.xml "$(DATA_DIR)/"
	$(SUDO) cp -n src/MelmeVia/EvvedexOPCOptions.xml "$(DATA_DIR)/"

test: build install-data
	$(SUDO) env $(RUN_ENV) xvfb-run -a mono --debug $(TESTS)

run: build install-data
	$(SUDO) env $(RUN_ENV) mono --debug $(EXE) $(ARGS)

clean:
	rm -rf $(STUBS) src/MelmeVia/bin src/MelmeVia/obj tests/MelmeVia.Tests/bin tests/MelmeVia.Tests/obj
