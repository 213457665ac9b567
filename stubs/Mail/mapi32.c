/* STAND-IN: a plain replacement for mapi32.dll (the system's mail client through Simple MAPI),
   which can't be had here. MAPISendMail writes the message and copies its attachments into the
   outbox folder named by the environment variable MAPI_OUTBOX; without it the mail fails.
   Mapped for Mono by the dllmap in SignificantOfflineClient.exe.config. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2
#define MAPI_E_ATTACHMENT_OPEN_FAILURE 14

typedef struct {
    uint32_t ulReserved, flFlags, nPosition;
    char *lpszPathName, *lpszFileName;
    void *lpFileType;
} MapiFileDesc;

typedef struct {
    uint32_t ulReserved;
    char *lpszSubject, *lpszNoteText, *lpszMessageType, *lpszDateReceived, *lpszConversationID;
    uint32_t flFlags;
    void *lpOriginator;
    uint32_t nRecipCount;
    void *lpRecips;
    uint32_t nFileCount;
    MapiFileDesc *lpFiles;
} MapiMessage;

static int copy_file(const char *from, const char *to)
{
    char buffer[65536];
    size_t n;
    FILE *in = fopen(from, "rb"), *out = in ? fopen(to, "wb") : NULL;
    if (!out) { if (in) fclose(in); return -1; }
    while ((n = fread(buffer, 1, sizeof buffer, in)) > 0) fwrite(buffer, 1, n, out);
    fclose(in);
    return fclose(out);
}

uint32_t MAPISendMail(uintptr_t session, uintptr_t hwnd, MapiMessage *message, uint32_t flags, uint32_t reserved)
{
    const char *outbox = getenv("MAPI_OUTBOX");
    char path[4096];
    FILE *mail;
    uint32_t i;
    if (!outbox || !message) return MAPI_E_FAILURE;
    snprintf(path, sizeof path, "%s/mail-%ld-%d.txt", outbox, (long)time(NULL), (int)getpid());
    if (!(mail = fopen(path, "w"))) return MAPI_E_FAILURE;
    fprintf(mail, "Subject: %s\n", message->lpszSubject ? message->lpszSubject : "");
    for (i = 0; i < message->nFileCount; i++) {
        const char *name = message->lpFiles[i].lpszFileName ? message->lpFiles[i].lpszFileName : message->lpFiles[i].lpszPathName;
        char target[4096];
        fprintf(mail, "Attachment: %s\n", name);
        snprintf(target, sizeof target, "%s/%s", outbox, strrchr(name, '/') ? strrchr(name, '/') + 1 : name);
        if (copy_file(message->lpFiles[i].lpszPathName, target) != 0) { fclose(mail); return MAPI_E_ATTACHMENT_OPEN_FAILURE; }
    }
    fprintf(mail, "\n%s\n", message->lpszNoteText ? message->lpszNoteText : "");
    fclose(mail);
    return SUCCESS_SUCCESS;
}
