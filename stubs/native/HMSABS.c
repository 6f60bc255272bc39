/*
 * Stand-in for the transport path selection of the fieldbus device library HMSABS.dll, for Mono
 * on Linux (found as libHMSABS.so on LD_LIBRARY_PATH). There is no device and no selection dialog:
 * ABS_UserSelectPath takes the path id that the person starting the program chose in the
 * environment variable HMSABS_PATH_ID. Unset, or not a number, means the selection was aborted.
 * ABS_DestroyPath frees what ABS_UserSelectPath handed out.
 */
#include <stdlib.h>

#define TP_ERR_NONE 0
#define TP_ERR_ABORTED 5

int ABS_UserSelectPath(unsigned int *path_id, void **path)
{
    const char *text = getenv("HMSABS_PATH_ID");
    char *end;
    unsigned long id;

    if (!text || !*text)
        return TP_ERR_ABORTED;
    id = strtoul(text, &end, 10);
    if (*end)
        return TP_ERR_ABORTED;
    *path_id = (unsigned int)id;
    *path = malloc(sizeof(unsigned int));
    *(unsigned int *)*path = *path_id;
    return TP_ERR_NONE;
}

int ABS_DestroyPath(void *path)
{
    free(path);
    return TP_ERR_NONE;
}
