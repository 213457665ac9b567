/* STAND-IN: a plain replacement for the Windows loader's LoadLibrary (kernel32.dll), which
   ConvertPS2PDF calls to check that Ghostscript's library loads. It loads the library with dlopen
   and returns its handle, or 0 when it can't be loaded. Mapped for Mono by the dllmap in
   ConvertPS2PDF.exe.config. */
#include <dlfcn.h>

void *LoadLibrary(const char *lpFileName)
{
    return dlopen(lpFileName, RTLD_NOW | RTLD_GLOBAL);
}
