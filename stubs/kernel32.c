/*
 * Stand-in for Windows' kernel32.dll, the loader: only the three calls that FTDI and GARTABEX
 * import. It is built into the output folder under the exact file name kernel32.dll, which is
 * what .NET loads on Linux for [DllImport("kernel32.dll")].
 */
#include <dlfcn.h>
#include <stdlib.h>
#include <string.h>

/* Windows takes both \ and / in a path; dlopen only /. */
void *LoadLibrary(const char *dllToLoad)
{
    char *path = strdup(dllToLoad);
    for (char *c = path; *c; c++)
        if (*c == '\\')
            *c = '/';
    void *module = dlopen(path, RTLD_NOW);
    free(path);
    return module;
}

void *GetProcAddress(void *hModule, const char *procedureName)
{
    return dlsym(hModule, procedureName);
}

/* Nonzero on success, as Windows' BOOL. */
int FreeLibrary(void *hModule)
{
    return dlclose(hModule) == 0;
}
