/* Stand-in for the host's native library cs_to_fortran_pipeline.dll (Windows).
 * The window calls callBackFunction(code) for each user command (1 save results, 2 stop run,
 * 3 abort, 4 stop multi run, 5 reset solution controls, 6 monitor probe location, 8 window
 * closed, 9 pause/resume, 10 window closed after the run). Codes are queued here in order, and
 * the host reads them with takeCallBackCode(), which returns the oldest unread code (0: none),
 * so two pause/resume toggles sent between two reads are both seen. */
#include <windows.h>

#define QUEUE_LENGTH 64

static SRWLOCK queueLock = SRWLOCK_INIT;
static int queue[QUEUE_LENGTH];
static unsigned int head, tail;

__declspec(dllexport) void callBackFunction(int callBackParameter)
{
    AcquireSRWLockExclusive(&queueLock);
    if (tail - head < QUEUE_LENGTH)
        queue[tail++ % QUEUE_LENGTH] = callBackParameter;
    ReleaseSRWLockExclusive(&queueLock);
}

__declspec(dllexport) int takeCallBackCode(void)
{
    int code = 0;
    AcquireSRWLockExclusive(&queueLock);
    if (head != tail)
        code = queue[head++ % QUEUE_LENGTH];
    ReleaseSRWLockExclusive(&queueLock);
    return code;
}
