/* Stand-in for the handheld's sound call, PlaySound in CoreDll.DLL, which can't be had here.
   It plays nothing: it prints one line per call with its flags to stderr and reports success. */
#include <stdio.h>

int PlaySound(const void *sound, void *module, int flags)
{
    fprintf(stderr, "PlaySound flags=%d\n", flags);
    return 1;
}
