/*
 * Stand-in for the few Windows kernel32.dll / user32.dll calls the program makes through
 * DllImport (NativeMethods in x29.cs, HighResolutionTimer.cs), for running under Mono on Linux.
 * pim.exe.config maps "kernel32.dll", "Kernel32.dll", "Kernel32" and "user32.dll" here with <dllmap>.
 *
 * - Named events (OpenEvent, CreateEvent, SetEvent, ResetEvent, WaitForSingleObject, CloseHandle):
 *   shared between processes of the same user. Each name is a small file in
 *   /dev/shm/kernel32stub-<uid>/ (or /tmp/...), mapped shared and holding the state; waiters
 *   sleep on a futex in that mapping. Every process holding a handle keeps a shared flock on the
 *   file, so the event lives exactly as long as some process has it open, as on Windows: when
 *   the last holder exits (also when killed) the lock goes with it, and a later OpenEvent sees
 *   no holder and returns 0 (the leftover file is removed then).
 *   CloseHandle wakes a WaitForSingleObject blocked on that handle in the same process, which
 *   then returns WAIT_FAILED (0xFFFFFFFF). So does a signal that interrupts the wait: Mono
 *   aborts background threads at exit with one and waits for them, so a wait that went on
 *   would keep the process from ending.
 * - QueryPerformanceCounter / QueryPerformanceFrequency: CLOCK_MONOTONIC in nanoseconds, 1e9/s.
 * - SetForegroundWindow: stands in for a window-manager call; there is no Win32 window here,
 *   so nothing is raised, and the result is TRUE for a non-null handle.
 *
 * Build: gcc -O2 -Wall -shared -fPIC -pthread -o libkernel32stub.so kernel32.c
 */
#define _GNU_SOURCE
#include <errno.h>
#include <fcntl.h>
#include <limits.h>
#include <linux/futex.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/file.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <sys/syscall.h>
#include <time.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))

typedef int BOOL;
typedef uint16_t WCHAR;

#define INFINITE 0xFFFFFFFFu
#define WAIT_OBJECT_0 0x00000000u
#define WAIT_TIMEOUT 0x00000102u
#define WAIT_FAILED 0xFFFFFFFFu

/* State shared by all processes that have the event open. */
struct shared_event {
	uint32_t signaled;  /* 1 = signalled */
	uint32_t seq;       /* bumped on every change; waiters sleep on it */
	uint32_t manual;    /* 1 = manual reset */
};

/* One open handle in this process. Handle value = slot index + 1. */
struct handle {
	int used;
	int fd;                     /* -1 for an unnamed event */
	struct shared_event *sh;
	int closed;
	int waiters;
	char path[PATH_MAX];
};

#define MAX_HANDLES 64
static struct handle handles[MAX_HANDLES];
static pthread_mutex_t table_lock = PTHREAD_MUTEX_INITIALIZER;

/* ---- helpers ---- */

static long futex(uint32_t *addr, int op, uint32_t val, const struct timespec *timeout)
{
	return syscall(SYS_futex, addr, op, val, timeout, NULL, 0);
}

static void bump_and_wake(struct shared_event *sh)
{
	__atomic_fetch_add(&sh->seq, 1, __ATOMIC_SEQ_CST);
	futex(&sh->seq, FUTEX_WAKE, INT_MAX, NULL);
}

/* Per-user directory for the event files. */
static int event_dir(char *dir, size_t size)
{
	snprintf(dir, size, "/dev/shm/kernel32stub-%u", (unsigned)getuid());
	if (mkdir(dir, 0700) == 0 || errno == EEXIST)
		return 0;
	snprintf(dir, size, "/tmp/kernel32stub-%u", (unsigned)getuid());
	if (mkdir(dir, 0700) == 0 || errno == EEXIST)
		return 0;
	return -1;
}

/* File path for an event name: [A-Za-z0-9._-] kept, any other UTF-16 unit written as %XXXX. */
static int event_path(const WCHAR *name, char *path, size_t size)
{
	char dir[PATH_MAX];
	size_t n;
	if (event_dir(dir, sizeof dir) != 0)
		return -1;
	n = (size_t)snprintf(path, size, "%s/ev_", dir);
	for (; *name; name++) {
		WCHAR c = *name;
		int keep = (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9')
			|| c == '.' || c == '_' || c == '-';
		if (n + 6 >= size)
			return -1;
		n += keep ? (size_t)snprintf(path + n, size - n, "%c", (char)c)
			: (size_t)snprintf(path + n, size - n, "%%%04X", (unsigned)c);
	}
	return 0;
}

/* Serialises create/open/close of event files between processes. */
static int lock_dir(void)
{
	char dir[PATH_MAX], path[PATH_MAX + 8];
	int fd;
	if (event_dir(dir, sizeof dir) != 0)
		return -1;
	snprintf(path, sizeof path, "%s/.lock", dir);
	fd = open(path, O_RDWR | O_CREAT | O_CLOEXEC, 0600);
	if (fd < 0)
		return -1;
	while (flock(fd, LOCK_EX) != 0 && errno == EINTR)
		;
	return fd;
}

static void unlock_dir(int fd)
{
	close(fd);
}

/* True if no process holds the event file open (its flock is free). */
static int no_holder(int fd)
{
	if (flock(fd, LOCK_EX | LOCK_NB) == 0) {
		flock(fd, LOCK_UN);
		return 1;
	}
	return 0;
}

static struct shared_event *map_event(int fd)
{
	void *p = mmap(NULL, sizeof(struct shared_event), PROT_READ | PROT_WRITE, MAP_SHARED, fd, 0);
	return p == MAP_FAILED ? NULL : p;
}

/* Puts a mapped event into a free slot; returns the handle value or 0. */
static intptr_t add_handle(int fd, struct shared_event *sh, const char *path)
{
	intptr_t h = 0;
	int i;
	pthread_mutex_lock(&table_lock);
	for (i = 0; i < MAX_HANDLES; i++) {
		if (!handles[i].used) {
			handles[i].used = 1;
			handles[i].fd = fd;
			handles[i].sh = sh;
			handles[i].closed = 0;
			handles[i].waiters = 0;
			snprintf(handles[i].path, sizeof handles[i].path, "%s", path ? path : "");
			h = i + 1;
			break;
		}
	}
	pthread_mutex_unlock(&table_lock);
	return h;
}

/* Open handle for a value, or NULL; table_lock must be held. */
static struct handle *find_handle(intptr_t h)
{
	if (h < 1 || h > MAX_HANDLES || !handles[h - 1].used || handles[h - 1].closed)
		return NULL;
	return &handles[h - 1];
}

/* Unmaps and drops the process's hold on the event; table_lock must be held. */
static void release_handle(struct handle *e)
{
	munmap(e->sh, sizeof(struct shared_event));
	if (e->fd >= 0) {
		int dl = lock_dir();
		close(e->fd);
		/* Last holder gone: remove the file so the name no longer exists. */
		int fd = open(e->path, O_RDWR | O_CLOEXEC);
		if (fd >= 0) {
			if (no_holder(fd))
				unlink(e->path);
			close(fd);
		}
		if (dl >= 0)
			unlock_dir(dl);
	}
	e->used = 0;
}

/* Opens an existing event file that a live process holds; returns handle or 0. dir lock held. */
static intptr_t open_existing(const char *path)
{
	struct shared_event *sh;
	intptr_t h;
	int fd = open(path, O_RDWR | O_CLOEXEC);
	if (fd < 0)
		return 0;
	if (no_holder(fd)) {
		/* Leftover of a process that ended without closing: the event is gone. */
		unlink(path);
		close(fd);
		errno = ENOENT;
		return 0;
	}
	flock(fd, LOCK_SH);
	sh = map_event(fd);
	if (!sh || !(h = add_handle(fd, sh, path))) {
		if (sh)
			munmap(sh, sizeof *sh);
		close(fd);
		return 0;
	}
	return h;
}

/* ---- named events ---- */

EXPORT intptr_t OpenEvent(uint32_t dwDesiredAccess, BOOL bInheritHandle, const WCHAR *lpName)
{
	char path[PATH_MAX];
	intptr_t h;
	int dl;
	(void)dwDesiredAccess;
	(void)bInheritHandle;
	if (!lpName || event_path(lpName, path, sizeof path) != 0)
		return 0;
	if ((dl = lock_dir()) < 0)
		return 0;
	h = open_existing(path);
	unlock_dir(dl);
	return h;
}

EXPORT intptr_t CreateEvent(void *lpEventAttributes, BOOL bManualReset, BOOL bInitialState,
	const WCHAR *lpName)
{
	char path[PATH_MAX];
	struct shared_event *sh;
	intptr_t h;
	int dl, fd;
	(void)lpEventAttributes;
	if (!lpName) {
		/* Unnamed: only this process can reach it. */
		sh = mmap(NULL, sizeof *sh, PROT_READ | PROT_WRITE, MAP_SHARED | MAP_ANONYMOUS, -1, 0);
		if (sh == MAP_FAILED)
			return 0;
		sh->manual = bManualReset ? 1 : 0;
		sh->signaled = bInitialState ? 1 : 0;
		if (!(h = add_handle(-1, sh, NULL)))
			munmap(sh, sizeof *sh);
		return h;
	}
	if (event_path(lpName, path, sizeof path) != 0)
		return 0;
	if ((dl = lock_dir()) < 0)
		return 0;
	fd = open(path, O_RDWR | O_CREAT | O_CLOEXEC, 0600);
	if (fd < 0) {
		unlock_dir(dl);
		return 0;
	}
	if (flock(fd, LOCK_EX | LOCK_NB) != 0) {
		/* Held by a live process: like Windows, return a handle to the existing event. */
		close(fd);
		h = open_existing(path);
		unlock_dir(dl);
		return h;
	}
	/* New, or a leftover nobody holds: start from a fresh state. */
	if (ftruncate(fd, 0) != 0 || ftruncate(fd, sizeof *sh) != 0 || !(sh = map_event(fd))) {
		close(fd);
		unlink(path);
		unlock_dir(dl);
		return 0;
	}
	sh->manual = bManualReset ? 1 : 0;
	sh->signaled = bInitialState ? 1 : 0;
	sh->seq = 0;
	flock(fd, LOCK_SH);
	if (!(h = add_handle(fd, sh, path))) {
		munmap(sh, sizeof *sh);
		close(fd);
		unlink(path);
	}
	unlock_dir(dl);
	return h;
}

/* Declared in the program as returning IntPtr, hence intptr_t. */
EXPORT intptr_t SetEvent(intptr_t hEvent)
{
	struct handle *e;
	pthread_mutex_lock(&table_lock);
	e = find_handle(hEvent);
	if (e) {
		__atomic_store_n(&e->sh->signaled, 1, __ATOMIC_SEQ_CST);
		bump_and_wake(e->sh);
	}
	pthread_mutex_unlock(&table_lock);
	return e != NULL;
}

EXPORT BOOL ResetEvent(intptr_t hEvent)
{
	struct handle *e;
	pthread_mutex_lock(&table_lock);
	e = find_handle(hEvent);
	if (e)
		__atomic_store_n(&e->sh->signaled, 0, __ATOMIC_SEQ_CST);
	pthread_mutex_unlock(&table_lock);
	return e != NULL;
}

EXPORT uint32_t WaitForSingleObject(intptr_t hHandle, uint32_t dwMilliseconds)
{
	struct handle *e;
	struct shared_event *sh;
	struct timespec now, end, left;
	uint32_t result;
	long rc;

	pthread_mutex_lock(&table_lock);
	e = find_handle(hHandle);
	if (e)
		e->waiters++;
	pthread_mutex_unlock(&table_lock);
	if (!e)
		return WAIT_FAILED;
	sh = e->sh;

	if (dwMilliseconds != INFINITE) {
		clock_gettime(CLOCK_MONOTONIC, &end);
		end.tv_sec += dwMilliseconds / 1000;
		end.tv_nsec += (long)(dwMilliseconds % 1000) * 1000000L;
		if (end.tv_nsec >= 1000000000L) {
			end.tv_sec++;
			end.tv_nsec -= 1000000000L;
		}
	}
	for (;;) {
		/* Read seq first: any SetEvent/CloseHandle after this makes the futex wait return. */
		uint32_t seq = __atomic_load_n(&sh->seq, __ATOMIC_SEQ_CST);
		if (__atomic_load_n(&e->closed, __ATOMIC_SEQ_CST)) {
			result = WAIT_FAILED;
			break;
		}
		if (sh->manual) {
			if (__atomic_load_n(&sh->signaled, __ATOMIC_SEQ_CST)) {
				result = WAIT_OBJECT_0;
				break;
			}
		} else {
			uint32_t one = 1;
			if (__atomic_compare_exchange_n(&sh->signaled, &one, 0, 0, __ATOMIC_SEQ_CST,
					__ATOMIC_SEQ_CST)) {
				result = WAIT_OBJECT_0;
				break;
			}
		}
		if (dwMilliseconds == INFINITE) {
			rc = futex(&sh->seq, FUTEX_WAIT, seq, NULL);
		} else {
			clock_gettime(CLOCK_MONOTONIC, &now);
			left.tv_sec = end.tv_sec - now.tv_sec;
			left.tv_nsec = end.tv_nsec - now.tv_nsec;
			if (left.tv_nsec < 0) {
				left.tv_sec--;
				left.tv_nsec += 1000000000L;
			}
			if (left.tv_sec < 0) {
				result = WAIT_TIMEOUT;
				break;
			}
			rc = futex(&sh->seq, FUTEX_WAIT, seq, &left);
		}
		/* Mono's GC signals restart the wait; only its thread-abort signal (sent to background
		 * threads at shutdown) gets here, and the thread must go back to managed code for it. */
		if (rc != 0 && errno == EINTR) {
			result = WAIT_FAILED;
			break;
		}
	}

	pthread_mutex_lock(&table_lock);
	e->waiters--;
	if (e->closed && e->waiters == 0)
		release_handle(e);
	pthread_mutex_unlock(&table_lock);
	return result;
}

EXPORT BOOL CloseHandle(intptr_t hObject)
{
	struct handle *e;
	pthread_mutex_lock(&table_lock);
	e = find_handle(hObject);
	if (e) {
		__atomic_store_n(&e->closed, 1, __ATOMIC_SEQ_CST);
		if (e->waiters == 0)
			release_handle(e);
		else
			bump_and_wake(e->sh);  /* the last waiter to leave releases it */
	}
	pthread_mutex_unlock(&table_lock);
	return e != NULL;
}

/* ---- timer ---- */

EXPORT BOOL QueryPerformanceCounter(int64_t *lpPerformanceCount)
{
	struct timespec ts;
	if (clock_gettime(CLOCK_MONOTONIC, &ts) != 0)
		return 0;
	*lpPerformanceCount = (int64_t)ts.tv_sec * 1000000000LL + ts.tv_nsec;
	return 1;
}

EXPORT BOOL QueryPerformanceFrequency(int64_t *lpFrequency)
{
	*lpFrequency = 1000000000LL;
	return 1;
}

/* ---- user32 ---- */

EXPORT BOOL SetForegroundWindow(void *hWnd)
{
	return hWnd != NULL;
}
