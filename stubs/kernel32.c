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

/* A null module fails here, as on Windows; dlsym would search every loaded library. */
void *GetProcAddress(void *hModule, const char *procedureName)
{
    return hModule ? dlsym(hModule, procedureName) : NULL;
}

/* Nonzero on success, as Windows' BOOL. A null module fails; dlclose would crash on it. */
int FreeLibrary(void *hModule)
{
    return hModule && dlclose(hModule) == 0;
}
