/* Stand-in for COM's ole32.dll, which Linux lacks (see shared/HOST.md): the CoCreateInstance that
 * Mono calls to create a ComImport class, and a native wrapper forwarding to a connection point. */
#include <stdlib.h>
#include <string.h>

typedef int (*Method)();
typedef struct { Method *vtbl; } Unknown;
typedef struct { Method *vtbl; long refs; Unknown *inner; } Wrapper;

static void *(*create)(const void *clsid);
static const unsigned char iid_unknown[16] = { [8] = 0xC0, [15] = 0x46 };
static const unsigned char iid_connection_point[16] = { 0x86, 0xB2, 0x96, 0xB1, 0xB4, 0xBA, 0x1A, 0x10, 0xB6, 0x9C, 0, 0xAA, 0, 0x34, 0x1D, 7 };

void SetClassFactory(void *(*factory)(const void *clsid)) { create = factory; }

int CoCreateInstance(const void *clsid, void *outer, unsigned context, const void *iid, void **result)
{
    *result = create ? create(clsid) : NULL;
    return *result ? 0 : (int)0x80040154; /* REGDB_E_CLASSNOTREG */
}

static long AddRef(Wrapper *self) { return ++self->refs; }

static long Release(Wrapper *self)
{
    if (--self->refs)
        return self->refs;
    self->inner->vtbl[2](self->inner);
    free(self);
    return 0;
}

static int QueryInterface(Wrapper *self, const void *iid, void **result)
{
    *result = memcmp(iid, iid_unknown, 16) && memcmp(iid, iid_connection_point, 16) ? NULL : self;
    return *result ? (AddRef(self), 0) : (int)0x80004002; /* E_NOINTERFACE */
}

/* IConnectionPoint's five methods take at most two arguments; each calls its slot on inner. */
#define FORWARD(name, slot) static int name(Wrapper *self, void *a, void *b) { return self->inner->vtbl[slot](self->inner, a, b); }
FORWARD(GetConnectionInterface, 3) FORWARD(GetConnectionPointContainer, 4) FORWARD(Advise, 5) FORWARD(Unadvise, 6) FORWARD(EnumConnections, 7)

static Method vtbl[] = { (Method)QueryInterface, (Method)AddRef, (Method)Release, (Method)GetConnectionInterface,
    (Method)GetConnectionPointContainer, (Method)Advise, (Method)Unadvise, (Method)EnumConnections };

/* Takes over a reference to inner, an IConnectionPoint; the wrapper starts with one of its own. */
void *WrapConnectionPoint(Unknown *inner)
{
    Wrapper *self = malloc(sizeof(Wrapper));
    *self = (Wrapper){ vtbl, 1, inner };
    return self;
}
