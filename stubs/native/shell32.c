/*
 * Stand-in for shell32.dll SHAddToRecentDocs, for Mono on Linux (found as libshell32.so on
 * LD_LIBRARY_PATH): a path handed over with SHARD_PATH is recorded in the user's recent documents,
 * one line appended to ~/.recent-documents.
 */
#include <stdio.h>
#include <stdlib.h>

#define SHARD_PATH 0x002

void SHAddToRecentDocs(int flag, const char *path)
{
    const char *home = getenv("HOME");
    char file_name[4096];
    FILE *file;

    if (flag != SHARD_PATH || !path || !home)
        return;
    snprintf(file_name, sizeof(file_name), "%s/.recent-documents", home);
    file = fopen(file_name, "a");
    if (!file)
        return;
    fprintf(file, "%s\n", path);
    fclose(file);
}
