/*
 * STAND-IN for the Pocket PC's system library Coredll.dll, which can't be had here. It keeps only
 * what PPM Advanced calls: a process-wide clipboard holding one block of text (format 13,
 * CF_UNICODETEXT), LocalAlloc, and CreateProcess. The device's help viewer is not rebuilt:
 * CreateProcess starts nothing, prints the image name and command line it was asked to start
 * on stderr, and reports success.
 * Built by src/PPMAdv.csproj: gcc -shared -fPIC -o libcoredll.so coredll.c
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

#define CF_UNICODETEXT 13
#define LMEM_ZEROINIT 0x40

static void *clipboard_data;

int OpenClipboard(void *owner) { return 1; }

int CloseClipboard(void) { return 1; }

int EmptyClipboard(void)
{
	free(clipboard_data);
	clipboard_data = NULL;
	return 1;
}

int IsClipboardFormatAvailable(unsigned int format)
{
	return format == CF_UNICODETEXT && clipboard_data != NULL;
}

void *GetClipboardData(unsigned int format)
{
	return format == CF_UNICODETEXT ? clipboard_data : NULL;
}

/* The clipboard takes over the block, as on the device. */
void *SetClipboardData(unsigned int format, void *data)
{
	if (format != CF_UNICODETEXT)
		return NULL;
	if (clipboard_data != data)
		free(clipboard_data);
	clipboard_data = data;
	return data;
}

void *LocalAlloc(int flags, int bytes)
{
	return (flags & LMEM_ZEROINIT) ? calloc(1, bytes) : malloc(bytes);
}

/* Writes UTF-16 text as UTF-8. */
static void print_utf16(const uint16_t *text)
{
	for (; text && *text; text++) {
		unsigned int c = *text;
		if (c < 0x80)
			fputc(c, stderr);
		else if (c < 0x800)
			fprintf(stderr, "%c%c", 0xC0 | (c >> 6), 0x80 | (c & 0x3F));
		else
			fprintf(stderr, "%c%c%c", 0xE0 | (c >> 12), 0x80 | ((c >> 6) & 0x3F), 0x80 | (c & 0x3F));
	}
}

typedef struct {
	void *hProcess;
	void *hThread;
	int dwProcessId;
	int dwThreadId;
} PROCESS_INFORMATION;

int CreateProcess(const uint16_t *image_name, const uint16_t *command_line, void *process_attributes,
		void *thread_attributes, int inherit_handles, int creation_flags, void *environment,
		void *current_directory, void *startup_info, PROCESS_INFORMATION *process_information)
{
	fputs("CreateProcess: ", stderr);
	print_utf16(image_name);
	fputc(' ', stderr);
	print_utf16(command_line);
	fputc('\n', stderr);
	fflush(stderr);
	if (process_information)
		memset(process_information, 0, sizeof(PROCESS_INFORMATION));
	return 1;
}
