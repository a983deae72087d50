# The client embedded as rustdesk.exe: the stand-in unless CLIENT names the real one.
CLIENT ?= stubs/rustdesk.exe
MCS = mcs -sdk:4.8 -target:winexe -r:System.Windows.Forms

Lanceur.exe: src/Lanceur.cs $(CLIENT)
	$(MCS) -resource:$(CLIENT),rustdesk.exe -out:$@ src/Lanceur.cs

stubs/rustdesk.exe: stubs/rustdesk.cs
	$(MCS) -out:$@ $<

test: Lanceur.exe
	xvfb-run -a bash tests/run.sh

.PHONY: test
