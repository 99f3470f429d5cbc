/*
 * Stand-in for the Windows C and C++ runtime that Module1 calls through DllImport("msvcrt"):
 * the build compiles it with gcc into libmsvcrt.so, and src/App.config points the name at it.
 * It exports the functions the module calls under their declared names and hands on to glibc
 * where glibc does the work. The module keeps pointers in 32-bit fields, so every block whose
 * address it keeps comes from one arena reserved below 2 GB.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <sys/mman.h>
#include <unistd.h>

/* glibc's own, declared here since its headers give some of the names below other types. Its
 * stdio is reached under the libio names it also exports, as the plain names are the module's. */
typedef struct _IO_FILE FILE;
FILE *fopen(const char *path, const char *mode);
int _IO_getc(FILE *file);
int _IO_ungetc(int c, FILE *file);
int _IO_fclose(FILE *file);
int _IO_setvbuf(FILE *file, char *buffer, int mode, size_t size);
void flockfile(FILE *file);
void funlockfile(FILE *file);
int fflush(FILE *file);
int strcasecmp(const char *s1, const char *s2);
void bcopy(const void *src, void *dest, size_t n);
const int32_t **__ctype_tolower_loc(void);

#define PTR(field) ((void *)(uintptr_t)(field))
#define FIELD(p) ((uint32_t)(uintptr_t)(p))

/* The arena: blocks of a power of two, each behind a 16-byte header, with a free list a size. */
#define ARENA_BASE 0x10000000UL
#define ARENA_SIZE 0x40000000UL

typedef struct block { uint64_t size_class; struct block *next; } block;

static pthread_mutex_t arena_lock = PTHREAD_MUTEX_INITIALIZER;
static char *arena_top, *arena_end;
static block *free_lists[34];

static void *arena_alloc(uint64_t size)
{
    unsigned size_class = 4;
    while (((uint64_t)1 << size_class) < size)
        size_class++;
    pthread_mutex_lock(&arena_lock);
    if (!arena_end) {
        char *p = mmap(PTR(ARENA_BASE), ARENA_SIZE, PROT_READ | PROT_WRITE,
                       MAP_PRIVATE | MAP_ANONYMOUS | MAP_NORESERVE, -1, 0);
        if (p != MAP_FAILED && (uintptr_t)p + ARENA_SIZE <= 0x80000000UL) {
            arena_top = p;
            arena_end = p + ARENA_SIZE;
        }
    }
    block *b = free_lists[size_class];
    uint64_t total = sizeof(block) + ((uint64_t)1 << size_class);
    if (b)
        free_lists[size_class] = b->next;
    else if (arena_end && (uint64_t)(arena_end - arena_top) >= total) {
        b = (block *)arena_top;
        arena_top += total;
    }
    if (b)
        b->size_class = size_class;
    pthread_mutex_unlock(&arena_lock);
    return b ? b + 1 : NULL;
}

static void arena_free(void *p)
{
    if (!p)
        return;
    block *b = (block *)p - 1;
    pthread_mutex_lock(&arena_lock);
    b->next = free_lists[b->size_class];
    free_lists[b->size_class] = b;
    pthread_mutex_unlock(&arena_lock);
}

/* operator new never returns null: an exhausted arena ends the process as an uncaught bad_alloc. */
void *new(uint32_t size)
{
    void *p = arena_alloc(size);
    if (!p) {
        static const char message[] = "operator new: bad allocation\n";
        write(2, message, sizeof message - 1);
        abort();
    }
    return p;
}

void delete(void *p, uint32_t size)
{
    (void)size;
    arena_free(p);
}

void *memmove(void *dest, const void *src, uint32_t n)
{
    bcopy(src, dest, n);
    return dest;
}

int tolower(int c)
{
    return c >= -128 && c < 256 ? (*__ctype_tolower_loc())[c] : c;
}

int _stricmp(const char *s1, const char *s2)
{
    return strcasecmp(s1, s2);
}

/* The stream-buffer base (std.streambuf, 56 bytes): +0 the table of the buffer's own underflow and
 * uflow, then the read area: first, next and end. The write area is not used. */
typedef struct streambuf { uint32_t table, eback, gptr, egptr, unused[10]; } streambuf;
typedef struct streambuf_table { int (*underflow)(streambuf *self); int (*uflow)(streambuf *self); } streambuf_table;

char *gptr(streambuf *self) { return PTR(self->gptr); }
char *eback(streambuf *self) { return PTR(self->eback); }
char *egptr(streambuf *self) { return PTR(self->egptr); }

void setg(streambuf *self, char *first, char *next, char *last)
{
    self->eback = FIELD(first);
    self->gptr = FIELD(next);
    self->egptr = FIELD(last);
}

char *_Gndec(streambuf *self)
{
    return PTR(--self->gptr);
}

void _Init(streambuf *self)
{
    self->eback = self->gptr = self->egptr = 0;
    for (int i = 0; i < 10; i++)
        self->unused[i] = 0;
}

/* Peek and take: from the read area while it holds a character, else through the buffer. */
int sgetc(streambuf *self)
{
    if (self->gptr && self->gptr < self->egptr)
        return *(unsigned char *)PTR(self->gptr);
    return ((streambuf_table *)PTR(self->table))->underflow(self);
}

int sbumpc(streambuf *self)
{
    if (self->gptr && self->gptr < self->egptr)
        return *(unsigned char *)PTR(self->gptr++);
    return ((streambuf_table *)PTR(self->table))->uflow(self);
}

void czd(streambuf *self)
{
    _Init(self);
    self->table = 0;
}

/* The one converter this runtime has is char to char, which never converts. */
static uint32_t char_converter[2];

uint32_t _Getcat(void **facet, void *locale)
{
    (void)locale;
    if (facet && !*facet)
        *facet = char_converter;
    return 2;
}

int always_noconv(void *converter)
{
    (void)converter;
    return 1;
}

/* A FILE of glibc's, held in a block whose address fits the module's 32-bit field. */
typedef struct _iobuf { FILE *file; } _iobuf;

/* Opens as the stream buffer's open does; mode bits: in 1, out 2, app 8, trunc 16, binary 32. */
_iobuf *_Fiopen(const char *name, int mode, int protection)
{
    const char *how;
    (void)protection;
    switch (mode & ~32) {
    case 1: how = "r"; break;
    case 2: case 18: how = "w"; break;
    case 8: case 10: how = "a"; break;
    case 3: how = "r+"; break;
    default: return NULL;
    }
    FILE *file = fopen(name, how);
    if (!file)
        return NULL;
    _iobuf *io = new(sizeof *io);
    io->file = file;
    return io;
}

int fgetc(_iobuf *io) { return _IO_getc(io->file); }
int ungetc(int c, _iobuf *io) { return _IO_ungetc(c, io->file); }
void _lock_file(_iobuf *io) { flockfile(io->file); }
void _unlock_file(_iobuf *io) { funlockfile(io->file); }

int fclose(_iobuf *io)
{
    int result = _IO_fclose(io->file);
    arena_free(io);
    return result;
}

/* The Windows modes: 0 full, 64 line, 4 none; glibc's are 0, 1 and 2. */
int setvbuf(_iobuf *io, char *buffer, int mode, uint32_t size)
{
    int how = mode == 0 ? 0 : mode == 64 ? 1 : mode == 4 ? 2 : -1;
    return how < 0 ? -1 : _IO_setvbuf(io->file, buffer, how, size);
}

static __thread void *current_exception, *current_exception_context;

void **__current_exception(void) { return &current_exception; }
void **__current_exception_context(void) { return &current_exception_context; }

void terminate(void)
{
    abort();
}

void _cexit(void)
{
    fflush(NULL);
}
