// Stand-in for the Windows DLLs user32, shell32, kernel32 and comctl32: the functions the
// program declares with DllImport, doing their work on Linux. WinApi.csproj builds this file
// with gcc and ships it as libuser32.so, libshell32.so, libShell32.dll.so, libkernel32.so and
// libcomctl32.so, names Mono probes beside the assembly for "user32.dll", "Shell32.dll" etc.
//
// Strings: the declarations use the default or CharSet.Auto, which Mono on Linux marshals as
// UTF-8 char*. Mono ends such a string at its first NUL, so a NUL-separated path list in
// SHFILEOPSTRUCT arrives as its first path; the bytes after that NUL are not the caller's,
// so only that path is read.

#define _GNU_SOURCE
#include <ctype.h>
#include <dirent.h>
#include <errno.h>
#include <fcntl.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

typedef int BOOL;
typedef void *HANDLE;

#define MAX_PATH 260
#define S_OK 0
#define E_FAIL ((int)0x80004005)
#define E_INVALIDARG ((int)0x80070057)
#define ERROR_INVALID_FUNCTION 1
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_ACCESS_DENIED 5
#define DE_ERROR_UNKNOWN 0x402

// ---------------------------------------------------------------- paths

// Creates dir and its parents, as Windows has a user's folders in place.
static void make_dirs(const char *dir, mode_t mode)
{
    char buf[PATH_MAX];
    snprintf(buf, sizeof buf, "%s", dir);
    for (char *p = buf + 1; *p; p++) {
        if (*p == '/') {
            *p = '\0';
            mkdir(buf, mode);
            *p = '/';
        }
    }
    mkdir(buf, mode);
}

static const char *home_dir(void)
{
    const char *h = getenv("HOME");
    return (h && *h) ? h : "/";
}

// $XDG_CONFIG_HOME, $XDG_DATA_HOME: the variable, else home + fallback.
static void xdg_base(char *out, size_t n, const char *var, const char *fallback)
{
    const char *v = getenv(var);
    if (v && *v == '/')
        snprintf(out, n, "%s", v);
    else
        snprintf(out, n, "%s/%s", home_dir(), fallback);
}

// A folder of user-dirs.dirs (XDG_MUSIC_DIR="$HOME/Music"), else home + fallback.
static void xdg_user_dir(char *out, size_t n, const char *key, const char *fallback)
{
    char conf[PATH_MAX], line[PATH_MAX];
    size_t klen = strlen(key);
    xdg_base(conf, sizeof conf, "XDG_CONFIG_HOME", ".config");
    strncat(conf, "/user-dirs.dirs", sizeof conf - strlen(conf) - 1);
    snprintf(out, n, "%s/%s", home_dir(), fallback);
    FILE *f = fopen(conf, "r");
    if (!f)
        return;
    while (fgets(line, sizeof line, f)) {
        char *v = line;
        while (isspace((unsigned char)*v))
            v++;
        if (strncmp(v, key, klen) != 0 || v[klen] != '=' || v[klen + 1] != '"')
            continue;
        v += klen + 2;
        char *end = strchr(v, '"');
        if (!end)
            continue;
        *end = '\0';
        if (strncmp(v, "$HOME", 5) == 0)
            snprintf(out, n, "%s%s", home_dir(), v + 5);
        else if (*v == '/')
            snprintf(out, n, "%s", v);
    }
    fclose(f);
}

// Windows paths use '\' as separator; Linux uses '/'.
static void to_unix(char *dst, size_t n, const char *src)
{
    snprintf(dst, n, "%s", src);
    for (char *p = dst; *p; p++)
        if (*p == '\\')
            *p = '/';
}

// ---------------------------------------------------------------- shell32

// Writes the folder of a CSIDL into pszPath (MAX_PATH chars). The user's own folders are
// created when missing, as they always exist on Windows; the system ones are left as they are.
int SHGetFolderPath(HANDLE hwndOwner, int nFolder, HANDLE hToken, int dwFlags, char *pszPath)
{
    char path[PATH_MAX];
    int create = 1;
    mode_t mode = 0755;

    switch (nFolder & 0xff) {
    case 0x00: // CSIDL_DESKTOP
    case 0x19: // CSIDL_COMMON_DESKTOPDIRECTORY: Linux has one desktop, the user's
        xdg_user_dir(path, sizeof path, "XDG_DESKTOP_DIR", "Desktop");
        break;
    case 0x05: // CSIDL_PERSONAL (Documents)
        xdg_user_dir(path, sizeof path, "XDG_DOCUMENTS_DIR", "Documents");
        break;
    case 0x0d: // CSIDL_MYMUSIC
        xdg_user_dir(path, sizeof path, "XDG_MUSIC_DIR", "Music");
        break;
    case 0x15: // CSIDL_TEMPLATES
        xdg_user_dir(path, sizeof path, "XDG_TEMPLATES_DIR", "Templates");
        break;
    case 0x2e: // CSIDL_COMMON_DOCUMENTS (Public Documents)
        xdg_user_dir(path, sizeof path, "XDG_PUBLICSHARE_DIR", "Public");
        break;
    case 0x1a: // CSIDL_APPDATA
        xdg_base(path, sizeof path, "XDG_CONFIG_HOME", ".config");
        mode = 0700;
        break;
    case 0x1c: // CSIDL_LOCAL_APPDATA
        xdg_base(path, sizeof path, "XDG_DATA_HOME", ".local/share");
        mode = 0700;
        break;
    case 0x23: // CSIDL_COMMON_APPDATA (ProgramData)
        snprintf(path, sizeof path, "/usr/share");
        create = 0;
        break;
    case 0x2d: // CSIDL_COMMON_TEMPLATES
        snprintf(path, sizeof path, "/usr/share/templates");
        create = 0;
        break;
    case 0x24: // CSIDL_WINDOWS: the operating system's files
        snprintf(path, sizeof path, "/usr");
        create = 0;
        break;
    case 0x25: // CSIDL_SYSTEM: the system's libraries
        snprintf(path, sizeof path, "/usr/lib");
        create = 0;
        break;
    case 0x26: // CSIDL_PROGRAM_FILES: add-on programs
        snprintf(path, sizeof path, "/opt");
        create = 0;
        break;
    case 0x2b: // CSIDL_PROGRAM_FILES_COMMON: components shared by programs
        snprintf(path, sizeof path, "/usr/local/lib");
        create = 0;
        break;
    default:
        if (pszPath)
            pszPath[0] = '\0';
        return E_INVALIDARG;
    }
    if (pszPath == NULL || strlen(path) >= MAX_PATH) {
        if (pszPath)
            pszPath[0] = '\0';
        return E_FAIL;
    }
    if (create)
        make_dirs(path, mode);
    strcpy(pszPath, path);
    return S_OK;
}

// SHFILEOPSTRUCT as the C# declarations lay it out (sequential, bool as 4-byte BOOL). WinFormM
// declares fFlags as ushort: same offset, the two bytes after it are padding, and only the low
// flag bits are read here.
typedef struct {
    HANDLE hwnd;
    int wFunc;
    const char *pFrom;
    const char *pTo;
    int fFlags;
    BOOL fAnyOperationsAborted;
    HANDLE hNameMappings;
    const char *lpszProgressTitle;
} SHFILEOPSTRUCT;

#define FO_COPY 2
#define FO_DELETE 3
#define FOF_ALLOWUNDO 0x40

static int win_error(int err)
{
    switch (err) {
    case 0:
        return 0;
    case ENOENT:
    case ENOTDIR:
        return ERROR_FILE_NOT_FOUND;
    case EACCES:
    case EPERM:
    case EROFS:
    case EBUSY:
        return ERROR_ACCESS_DENIED;
    default:
        return DE_ERROR_UNKNOWN;
    }
}

// '*' and '?' as Windows matches them: no other special characters, case ignored.
static int wild_match(const char *pat, const char *s)
{
    for (; *pat; pat++, s++) {
        if (*pat == '*') {
            while (pat[1] == '*')
                pat++;
            for (;; s++) {
                if (wild_match(pat + 1, s))
                    return 1;
                if (!*s)
                    return 0;
            }
        }
        if (!*s || (*pat != '?' && tolower((unsigned char)*pat) != tolower((unsigned char)*s)))
            return 0;
    }
    return *s == '\0';
}

// Removes a file, or a folder with all it holds.
static int remove_tree(const char *path)
{
    struct stat st;
    if (lstat(path, &st) != 0)
        return errno;
    if (!S_ISDIR(st.st_mode))
        return unlink(path) == 0 ? 0 : errno;
    DIR *d = opendir(path);
    if (!d)
        return errno;
    int err = 0;
    struct dirent *e;
    char sub[PATH_MAX];
    while ((e = readdir(d)) != NULL) {
        if (strcmp(e->d_name, ".") == 0 || strcmp(e->d_name, "..") == 0)
            continue;
        snprintf(sub, sizeof sub, "%s/%s", path, e->d_name);
        int r = remove_tree(sub);
        if (r && !err)
            err = r;
    }
    closedir(d);
    if (!err && rmdir(path) != 0)
        err = errno;
    return err;
}

// Copies a file (with its mode), or a folder with all it holds; dst is replaced.
static int copy_tree(const char *src, const char *dst)
{
    struct stat st;
    if (stat(src, &st) != 0)
        return errno;
    if (S_ISDIR(st.st_mode)) {
        if (mkdir(dst, st.st_mode & 07777) != 0 && errno != EEXIST)
            return errno;
        DIR *d = opendir(src);
        if (!d)
            return errno;
        int err = 0;
        struct dirent *e;
        char s[PATH_MAX], t[PATH_MAX];
        while ((e = readdir(d)) != NULL) {
            if (strcmp(e->d_name, ".") == 0 || strcmp(e->d_name, "..") == 0)
                continue;
            snprintf(s, sizeof s, "%s/%s", src, e->d_name);
            snprintf(t, sizeof t, "%s/%s", dst, e->d_name);
            int r = copy_tree(s, t);
            if (r && !err)
                err = r;
        }
        closedir(d);
        return err;
    }
    struct stat dt;
    if (stat(dst, &dt) == 0 && dt.st_dev == st.st_dev && dt.st_ino == st.st_ino)
        return EEXIST; // onto itself
    int in = open(src, O_RDONLY);
    if (in < 0)
        return errno;
    int out = open(dst, O_WRONLY | O_CREAT | O_TRUNC, st.st_mode & 07777);
    if (out < 0) {
        int err = errno;
        close(in);
        return err;
    }
    char buf[65536];
    ssize_t n;
    int err = 0;
    while ((n = read(in, buf, sizeof buf)) > 0) {
        for (ssize_t off = 0; off < n;) {
            ssize_t w = write(out, buf + off, n - off);
            if (w < 0) {
                err = errno;
                break;
            }
            off += w;
        }
        if (err)
            break;
    }
    if (n < 0 && !err)
        err = errno;
    if (close(out) != 0 && !err)
        err = errno;
    close(in);
    return err;
}

// Path= of a .trashinfo: the absolute path, URL-escaped.
static void url_escape(FILE *f, const char *s)
{
    for (; *s; s++) {
        unsigned char c = (unsigned char)*s;
        if (isalnum(c) || strchr("/-_.~", c))
            fputc(c, f);
        else
            fprintf(f, "%%%02X", c);
    }
}

// Moves path into the freedesktop trash ($XDG_DATA_HOME/Trash) with its .trashinfo, so
// the desktop's trash can restore it, as the Recycle Bin does on Windows.
static int move_to_trash(const char *path)
{
    char trash[PATH_MAX], files[PATH_MAX], info[PATH_MAX];
    char abs[PATH_MAX], dir[PATH_MAX], name[NAME_MAX + 1];
    char infofile[PATH_MAX + 32], target[PATH_MAX + 32];
    struct stat st;

    if (lstat(path, &st) != 0)
        return errno;
    // Absolute path of the entry itself (a link stays a link).
    snprintf(dir, sizeof dir, "%s", path);
    char *slash = strrchr(dir, '/');
    if (slash) {
        snprintf(name, sizeof name, "%s", slash + 1);
        if (slash == dir)
            strcpy(dir, "/");
        else
            *slash = '\0';
    } else {
        snprintf(name, sizeof name, "%s", path);
        strcpy(dir, ".");
    }
    char *real = realpath(dir, NULL);
    if (!real)
        return errno;
    snprintf(abs, sizeof abs, "%s/%s", strcmp(real, "/") == 0 ? "" : real, name);
    free(real);

    xdg_base(trash, sizeof trash, "XDG_DATA_HOME", ".local/share");
    strncat(trash, "/Trash", sizeof trash - strlen(trash) - 1);
    snprintf(files, sizeof files, "%s/files", trash);
    snprintf(info, sizeof info, "%s/info", trash);
    make_dirs(files, 0700);
    make_dirs(info, 0700);

    // A free name: the .trashinfo is created first and exclusively, as the spec asks.
    FILE *f = NULL;
    char trashname[NAME_MAX + 16];
    for (int i = 1; i < 10000 && !f; i++) {
        if (i == 1)
            snprintf(trashname, sizeof trashname, "%s", name);
        else
            snprintf(trashname, sizeof trashname, "%s.%d", name, i);
        snprintf(infofile, sizeof infofile, "%s/%s.trashinfo", info, trashname);
        snprintf(target, sizeof target, "%s/%s", files, trashname);
        if (access(target, F_OK) == 0)
            continue;
        int fd = open(infofile, O_WRONLY | O_CREAT | O_EXCL, 0600);
        if (fd >= 0)
            f = fdopen(fd, "w");
        else if (errno != EEXIST)
            return errno;
    }
    if (!f)
        return EEXIST;
    char date[32];
    time_t now = time(NULL);
    strftime(date, sizeof date, "%Y-%m-%dT%H:%M:%S", localtime(&now));
    fputs("[Trash Info]\nPath=", f);
    url_escape(f, abs);
    fprintf(f, "\nDeletionDate=%s\n", date);
    fclose(f);

    int err = rename(abs, target) == 0 ? 0 : errno;
    if (err == EXDEV) {
        // Another file system: copy into the trash, then remove the original.
        err = copy_tree(abs, target);
        if (!err)
            err = remove_tree(abs);
    }
    if (err)
        unlink(infofile);
    return err;
}

// Calls fn for path, or for every entry its last part's '*'/'?' matches.
// Returns the first error; ERROR_FILE_NOT_FOUND when nothing is there.
static int for_each_match(const char *path, int (*fn)(const char *, void *), void *ctx)
{
    const char *slash = strrchr(path, '/');
    const char *pattern = slash ? slash + 1 : path;
    if (!strpbrk(pattern, "*?"))
        return win_error(fn(path, ctx));
    char dir[PATH_MAX], entry[PATH_MAX];
    if (slash)
        snprintf(dir, sizeof dir, "%.*s", (int)(slash - path), path);
    else
        strcpy(dir, ".");
    DIR *d = opendir(slash == path ? "/" : dir);
    if (!d)
        return win_error(errno);
    int found = 0, err = 0;
    struct dirent *e;
    while ((e = readdir(d)) != NULL) {
        if (strcmp(e->d_name, ".") == 0 || strcmp(e->d_name, "..") == 0)
            continue;
        if (!wild_match(pattern, e->d_name))
            continue;
        found = 1;
        snprintf(entry, sizeof entry, "%s/%s", slash ? dir : ".", e->d_name);
        int r = fn(entry, ctx);
        if (r && !err)
            err = r;
    }
    closedir(d);
    if (!found)
        return ERROR_FILE_NOT_FOUND;
    return win_error(err);
}

static int delete_one(const char *path, void *ctx)
{
    return *(int *)ctx & FOF_ALLOWUNDO ? move_to_trash(path) : remove_tree(path);
}

// FO_DELETE: to the trash with FOF_ALLOWUNDO, else for good. FO_COPY: pFrom to the file
// pTo; missing folders are made, an existing file is replaced (the shell would ask; the
// answer is yes). Returns 0 on success. No dialog is shown here, so nothing is ever aborted
// by the user.
int SHFileOperation(SHFILEOPSTRUCT *op)
{
    char from[PATH_MAX], to[PATH_MAX];
    if (!op || !op->pFrom || !*op->pFrom)
        return ERROR_FILE_NOT_FOUND;
    op->fAnyOperationsAborted = 0;
    to_unix(from, sizeof from, op->pFrom);

    switch (op->wFunc) {
    case FO_DELETE:
        return for_each_match(from, delete_one, &op->fFlags);
    case FO_COPY: {
        if (!op->pTo || !*op->pTo)
            return ERROR_FILE_NOT_FOUND;
        to_unix(to, sizeof to, op->pTo);
        char parent[PATH_MAX];
        snprintf(parent, sizeof parent, "%s", to);
        char *p = strrchr(parent, '/');
        if (p && p != parent) {
            *p = '\0';
            make_dirs(parent, 0755);
        }
        return win_error(copy_tree(from, to));
    }
    default:
        return ERROR_INVALID_FUNCTION;
    }
}

// No system image list here: the info is cleared and no list handle is returned.
HANDLE SHGetFileInfo(const char *pszPath, int dwFileAttributes, void *psfi, int cbFileInfo,
                     unsigned int uFlags)
{
    if (psfi && cbFileInfo > 0)
        memset(psfi, 0, (size_t)cbFileInfo);
    return NULL;
}

// ---------------------------------------------------------------- user32

#define WM_QUIT 0x0012

// Mono's window handles are not Windows windows: nothing receives the message.
int SendMessage(HANDLE hwnd, int msg, int wParam, intptr_t lParam)
{
    return 0;
}

// WM_QUIT ends the message loop and with it the program, with wParam as exit code.
// Other messages: posted (nothing receives them).
intptr_t PostMessage(HANDLE hwnd, int msg, intptr_t wParam, intptr_t lParam)
{
    if (msg == WM_QUIT) {
        fflush(NULL);
        exit((int)wParam);
    }
    return 1;
}

BOOL DestroyIcon(HANDLE hIcon)
{
    return 1;
}

BOOL MessageBeep(int uType)
{
    return 1;
}

// No tray window here.
HANDLE FindWindowEx(HANDLE hwndParent, HANDLE hwndChildAfter, const char *lpszClass,
                    const char *lpszWindow)
{
    return NULL;
}

typedef struct {
    int left, top, right, bottom;
} RECT;

// A Mono window handle is no Windows window: no rectangle.
BOOL GetWindowRect(HANDLE hwnd, RECT *lpRect)
{
    return 0;
}

BOOL DrawAnimatedRects(HANDLE hwnd, int idAni, const RECT *lprcFrom, const RECT *lprcTo)
{
    return 1;
}

// ---------------------------------------------------------------- kernel32

// A global memory handle here is the pointer itself (Marshal.AllocHGlobal, i.e. malloc).
HANDLE GlobalLock(HANDLE hMem)
{
    return hMem;
}

HANDLE GlobalFree(HANDLE hMem)
{
    free(hMem);
    return NULL;
}

// ---------------------------------------------------------------- comctl32

// The drag image: nothing is drawn, the drag itself goes on.
BOOL ImageList_BeginDrag(HANDLE himlTrack, int iTrack, int dxHotspot, int dyHotspot)
{
    return 1;
}

void ImageList_EndDrag(void)
{
}

BOOL ImageList_DragEnter(HANDLE hwndLock, int x, int y)
{
    return 1;
}

BOOL ImageList_DragLeave(HANDLE hwndLock)
{
    return 1;
}

BOOL ImageList_DragMove(int x, int y)
{
    return 1;
}

BOOL ImageList_DragShowNolock(BOOL fShow)
{
    return 1;
}
