/* Stand-in for the host's native library fortran_to_cs_pipeline.dll (Windows).
 * cppSetWin32Language sets the calling thread's UI language from a culture name such as
 * "zh-CN"; an empty or unknown name leaves it as it is. */
#define _WIN32_WINNT 0x0600
#include <windows.h>

__declspec(dllexport) void cppSetWin32Language(const wchar_t *lang)
{
    LCID locale;
    if (lang == NULL || lang[0] == L'\0')
        return;
    locale = LocaleNameToLCID(lang, 0);
    if (locale != 0)
        SetThreadUILanguage(LANGIDFROMLCID(locale));
}
