/*
 * Stand-in for mscoree.dll, the Windows .NET Framework's runtime library, which no registry serves
 * for Linux. Built by gcc into mscoree.dll.so, the name .NET probes for DllImport("mscoree.dll").
 * It holds only the strong-name calls that IxreVik.SecurityByBouncyCastle.StrongNameHelper makes:
 * key containers (kept as files in a folder of the user's), the strong-name public key of a key
 * pair, public-key tokens (SHA-1 through OpenSSL's libcrypto) and the token of an assembly file.
 * Signature generation and StrongNameGetBlob are left out: no method of the helper calls them.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <pwd.h>
#include <sys/stat.h>
#include <unistd.h>
#include <openssl/sha.h>

typedef int BOOL;
typedef uint16_t WCHAR;

#define CALG_RSA_SIGN 0x00002400u
#define CALG_SHA1 0x00008004u
#define PUBLICKEYBLOB 0x06
#define PRIVATEKEYBLOB 0x07
#define E_INVALIDARG 0x80070057u
#define E_OUTOFMEMORY 0x8007000Eu
#define NTE_BAD_KEY 0x80090003u
#define NTE_BAD_KEYSET 0x80090016u
#define CORSEC_E_INVALID_IMAGE_FORMAT 0x8013141Du
#define CORSEC_E_MISSING_STRONGNAME 0x8013141Eu

static __thread uint32_t last_error;

static BOOL fail(uint32_t hresult)
{
    last_error = hresult;
    return 0;
}

static uint32_t u32(const uint8_t *p) { return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24; }
static uint16_t u16(const uint8_t *p) { return (uint16_t)(p[0] | p[1] << 8); }

static void put_u32(uint8_t *p, uint32_t v)
{
    p[0] = (uint8_t)v; p[1] = (uint8_t)(v >> 8); p[2] = (uint8_t)(v >> 16); p[3] = (uint8_t)(v >> 24);
}

/* UTF-16 to a malloc'ed UTF-8 string. */
static char *utf8_from_utf16(const WCHAR *s)
{
    size_t n = 0;
    while (s[n]) n++;
    char *out = malloc(n * 3 + 1), *o = out;
    if (!out) return NULL;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) *o++ = (char)c;
        else if (c < 0x800) { *o++ = (char)(0xC0 | c >> 6); *o++ = (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { *o++ = (char)(0xE0 | c >> 12); *o++ = (char)(0x80 | (c >> 6 & 0x3F)); *o++ = (char)(0x80 | (c & 0x3F)); }
        else { *o++ = (char)(0xF0 | c >> 18); *o++ = (char)(0x80 | (c >> 12 & 0x3F)); *o++ = (char)(0x80 | (c >> 6 & 0x3F)); *o++ = (char)(0x80 | (c & 0x3F)); }
    }
    *o = 0;
    return out;
}

/* $HOME/.mscoree/<container name in hex>.snk; the folder is made when create is set. */
static char *container_path(const char *container, int create)
{
    const char *home = getenv("HOME");
    struct passwd *user = home ? NULL : getpwuid(getuid());
    if (user) home = user->pw_dir;
    if (!home || !container || !*container) return NULL;
    size_t len = strlen(home) + strlen(container) * 2 + 32;
    char *path = malloc(len);
    if (!path) return NULL;
    snprintf(path, len, "%s/.mscoree", home);
    if (create && mkdir(path, 0700) != 0 && errno != EEXIST) { free(path); return NULL; }
    char *o = path + strlen(path);
    *o++ = '/';
    for (const unsigned char *c = (const unsigned char *)container; *c; c++, o += 2) sprintf(o, "%02x", *c);
    strcpy(o, ".snk");
    return path;
}

/* The whole file, malloc'ed; NULL when it cannot be read. */
static uint8_t *read_file(const char *path, long *size)
{
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    uint8_t *data = NULL;
    if (fseek(f, 0, SEEK_END) == 0 && (*size = ftell(f)) >= 0 && fseek(f, 0, SEEK_SET) == 0) {
        data = malloc(*size ? (size_t)*size : 1);
        if (data && fread(data, 1, (size_t)*size, f) != (size_t)*size) { free(data); data = NULL; }
    }
    fclose(f);
    return data;
}

BOOL StrongNameKeyInstall(const WCHAR *wszKeyContainer, const uint8_t *pbKeyBlob, int cbKeyBlob)
{
    if (!wszKeyContainer || !pbKeyBlob || cbKeyBlob <= 0) return fail(E_INVALIDARG);
    char *name = utf8_from_utf16(wszKeyContainer);
    char *path = container_path(name, 1);
    free(name);
    if (!path) return fail(E_INVALIDARG);
    FILE *f = fopen(path, "wb");
    free(path);
    if (!f) return fail(NTE_BAD_KEYSET);
    size_t written = fwrite(pbKeyBlob, 1, (size_t)cbKeyBlob, f);
    if (fclose(f) != 0 || written != (size_t)cbKeyBlob) return fail(NTE_BAD_KEYSET);
    return 1;
}

BOOL StrongNameKeyDelete(const char *szKeyContainer)
{
    char *path = container_path(szKeyContainer, 0);
    if (!path) return fail(E_INVALIDARG);
    int removed = remove(path) == 0;
    free(path);
    return removed ? 1 : fail(NTE_BAD_KEYSET);
}

BOOL StrongNameGetPublicKey(const WCHAR *wszKeyContainer, const uint8_t *pbKeyBlob, int cbKeyBlob,
                            uint8_t **ppbPublicKeyBlob, int *pcbPublicKeyBlob)
{
    *ppbPublicKeyBlob = NULL;
    *pcbPublicKeyBlob = 0;
    uint8_t *stored = NULL;
    long size = cbKeyBlob;
    if (!pbKeyBlob || cbKeyBlob <= 0) {
        if (!wszKeyContainer) return fail(E_INVALIDARG);
        char *name = utf8_from_utf16(wszKeyContainer);
        char *path = container_path(name, 0);
        free(name);
        stored = path ? read_file(path, &size) : NULL;
        free(path);
        if (!stored) return fail(NTE_BAD_KEYSET);
        pbKeyBlob = stored;
    }
    /* PRIVATEKEYBLOB: BLOBHEADER (8), "RSA2", bit length, exponent, then the modulus first. */
    uint32_t modulus = size >= 20 ? u32(pbKeyBlob + 12) / 8 : 0;
    if (size < 20 || pbKeyBlob[0] != PRIVATEKEYBLOB || memcmp(pbKeyBlob + 8, "RSA2", 4) != 0 || size < 20 + (long)modulus) {
        free(stored);
        return fail(NTE_BAD_KEY);
    }
    uint32_t rest = 20 + modulus;
    uint8_t *blob = malloc(12 + rest);
    if (!blob) { free(stored); return fail(E_OUTOFMEMORY); }
    put_u32(blob, CALG_RSA_SIGN);
    put_u32(blob + 4, CALG_SHA1);
    put_u32(blob + 8, rest);
    memcpy(blob + 12, pbKeyBlob, rest);
    blob[12] = PUBLICKEYBLOB;
    memcpy(blob + 12 + 8, "RSA1", 4);
    free(stored);
    *ppbPublicKeyBlob = blob;
    *pcbPublicKeyBlob = (int)(12 + rest);
    return 1;
}

BOOL StrongNameTokenFromPublicKey(const uint8_t *pbPublicKeyBlob, int cbPublicKeyBlob,
                                  uint8_t **ppbStrongNameToken, int *pcbStrongNameToken)
{
    *ppbStrongNameToken = NULL;
    *pcbStrongNameToken = 0;
    if (!pbPublicKeyBlob || cbPublicKeyBlob <= 0) return fail(E_INVALIDARG);
    uint8_t hash[SHA_DIGEST_LENGTH];
    SHA1(pbPublicKeyBlob, (size_t)cbPublicKeyBlob, hash);
    uint8_t *token = malloc(8);
    if (!token) return fail(E_OUTOFMEMORY);
    for (int i = 0; i < 8; i++) token[i] = hash[SHA_DIGEST_LENGTH - 1 - i];
    *ppbStrongNameToken = token;
    *pcbStrongNameToken = 8;
    return 1;
}

/* ---- ECMA-335 partition II: the Assembly table's PublicKey blob of a PE file ---- */

enum { T_Module = 0x00, T_TypeRef, T_TypeDef, T_FieldPtr, T_Field, T_MethodPtr, T_MethodDef, T_ParamPtr,
       T_Param, T_InterfaceImpl, T_MemberRef, T_Constant, T_CustomAttribute, T_FieldMarshal, T_DeclSecurity,
       T_ClassLayout, T_FieldLayout, T_StandAloneSig, T_EventMap, T_EventPtr, T_Event, T_PropertyMap,
       T_PropertyPtr, T_Property, T_MethodSemantics, T_MethodImpl, T_ModuleRef, T_TypeSpec, T_ImplMap,
       T_FieldRVA, T_EncLog, T_EncMap, T_Assembly, T_AssemblyRef = 0x23, T_File = 0x26, T_ExportedType,
       T_ManifestResource, T_GenericParam = 0x2A, T_MethodSpec, T_GenericParamConstraint, T_Count = 64 };

typedef struct { uint32_t rows[T_Count]; int str, guid, blob; } Tables;

static int index_size(const Tables *t, int table) { return t->rows[table] < 0x10000 ? 2 : 4; }

/* A coded index over n tables (-1 for an unused tag). */
static int coded_size(const Tables *t, int bits, int n, const int *tables)
{
    uint32_t max = 0;
    for (int i = 0; i < n; i++)
        if (tables[i] >= 0 && t->rows[tables[i]] > max) max = t->rows[tables[i]];
    return max < (1u << (16 - bits)) ? 2 : 4;
}

#define CODED(bits, ...) coded_size(t, bits, sizeof((int[]){__VA_ARGS__}) / sizeof(int), (int[]){__VA_ARGS__})

static int row_size(const Tables *t, int table)
{
    int s = t->str, g = t->guid, b = t->blob;
    int typeDefOrRef = CODED(2, T_TypeDef, T_TypeRef, T_TypeSpec);
    switch (table) {
    case T_Module: return 2 + s + 3 * g;
    case T_TypeRef: return CODED(2, T_Module, T_ModuleRef, T_AssemblyRef, T_TypeRef) + 2 * s;
    case T_TypeDef: return 4 + 2 * s + typeDefOrRef + index_size(t, T_Field) + index_size(t, T_MethodDef);
    case T_FieldPtr: return index_size(t, T_Field);
    case T_Field: return 2 + s + b;
    case T_MethodPtr: return index_size(t, T_MethodDef);
    case T_MethodDef: return 8 + s + b + index_size(t, T_Param);
    case T_ParamPtr: return index_size(t, T_Param);
    case T_Param: return 4 + s;
    case T_InterfaceImpl: return index_size(t, T_TypeDef) + typeDefOrRef;
    case T_MemberRef: return CODED(3, T_TypeDef, T_TypeRef, T_ModuleRef, T_MethodDef, T_TypeSpec) + s + b;
    case T_Constant: return 2 + CODED(2, T_Field, T_Param, T_Property) + b;
    case T_CustomAttribute:
        return CODED(5, T_MethodDef, T_Field, T_TypeRef, T_TypeDef, T_Param, T_InterfaceImpl, T_MemberRef, T_Module,
                     T_DeclSecurity, T_Property, T_Event, T_StandAloneSig, T_ModuleRef, T_TypeSpec, T_Assembly,
                     T_AssemblyRef, T_File, T_ExportedType, T_ManifestResource, T_GenericParam,
                     T_GenericParamConstraint, T_MethodSpec)
               + CODED(3, -1, -1, T_MethodDef, T_MemberRef, -1) + b;
    case T_FieldMarshal: return CODED(1, T_Field, T_Param) + b;
    case T_DeclSecurity: return 2 + CODED(2, T_TypeDef, T_MethodDef, T_Assembly) + b;
    case T_ClassLayout: return 6 + index_size(t, T_TypeDef);
    case T_FieldLayout: return 4 + index_size(t, T_Field);
    case T_StandAloneSig: return b;
    case T_EventMap: return index_size(t, T_TypeDef) + index_size(t, T_Event);
    case T_EventPtr: return index_size(t, T_Event);
    case T_Event: return 2 + s + typeDefOrRef;
    case T_PropertyMap: return index_size(t, T_TypeDef) + index_size(t, T_Property);
    case T_PropertyPtr: return index_size(t, T_Property);
    case T_Property: return 2 + s + b;
    case T_MethodSemantics: return 2 + index_size(t, T_MethodDef) + CODED(1, T_Event, T_Property);
    case T_MethodImpl: return index_size(t, T_TypeDef) + 2 * CODED(1, T_MethodDef, T_MemberRef);
    case T_ModuleRef: return s;
    case T_TypeSpec: return b;
    case T_ImplMap: return 2 + CODED(1, T_Field, T_MethodDef) + s + index_size(t, T_ModuleRef);
    case T_FieldRVA: return 4 + index_size(t, T_Field);
    case T_EncLog: return 8;
    case T_EncMap: return 4;
    default: return -1;
    }
}

/* File offset of an RVA, or 0 when no section holds it. */
static uint32_t rva_to_offset(const uint8_t *pe, long size, uint32_t sections, int count, uint32_t rva)
{
    for (int i = 0; i < count; i++) {
        const uint8_t *sh = pe + sections + 40 * i;
        if (sections + 40 * (i + 1) > (uint32_t)size) return 0;
        uint32_t va = u32(sh + 12), vsize = u32(sh + 8), raw = u32(sh + 16), ptr = u32(sh + 20);
        uint32_t span = vsize > raw ? vsize : raw;
        if (rva >= va && rva < va + span) return rva - va + ptr;
    }
    return 0;
}

/* Points *key at the public key blob inside the image; 0 when the image has none or is no assembly. */
static int assembly_public_key(const uint8_t *pe, long size, const uint8_t **key, uint32_t *key_len)
{
#define NEED(off, n) if ((uint64_t)(off) + (n) > (uint64_t)size) return 0
    NEED(0, 64);
    if (pe[0] != 'M' || pe[1] != 'Z') return 0;
    uint32_t nt = u32(pe + 0x3C);
    NEED(nt, 24);
    if (memcmp(pe + nt, "PE\0\0", 4) != 0) return 0;
    int sections_count = u16(pe + nt + 6);
    uint32_t optional = nt + 24, optional_size = u16(pe + nt + 20);
    NEED(optional, 2);
    uint16_t magic = u16(pe + optional);
    uint32_t dirs = optional + (magic == 0x20B ? 112 : 96);
    NEED(dirs, 15 * 8);
    uint32_t cli_rva = u32(pe + dirs + 14 * 8);
    uint32_t sections = optional + optional_size;
    uint32_t cli = cli_rva ? rva_to_offset(pe, size, sections, sections_count, cli_rva) : 0;
    if (!cli) return 0;
    NEED(cli, 16);
    uint32_t root = rva_to_offset(pe, size, sections, sections_count, u32(pe + cli + 8));
    if (!root) return 0;
    NEED(root, 16);
    if (u32(pe + root) != 0x424A5342) return 0;
    uint32_t p = root + 16 + u32(pe + root + 12);
    NEED(p, 4);
    int streams = u16(pe + p + 2);
    p += 4;
    uint32_t tables = 0, blobs = 0, blobs_size = 0;
    for (int i = 0; i < streams; i++) {
        NEED(p, 9);
        uint32_t offset = u32(pe + p), ssize = u32(pe + p + 4);
        const char *name = (const char *)pe + p + 8;
        size_t name_len = strnlen(name, (size_t)(size - p - 8));
        if (!strcmp(name, "#~") || !strcmp(name, "#-")) tables = root + offset;
        else if (!strcmp(name, "#Blob")) { blobs = root + offset; blobs_size = ssize; }
        p += 8 + ((uint32_t)name_len + 4) / 4 * 4;
    }
    if (!tables || !blobs) return 0;
    NEED(tables, 24);
    Tables t = {0};
    uint8_t heaps = pe[tables + 6];
    t.str = heaps & 1 ? 4 : 2;
    t.guid = heaps & 2 ? 4 : 2;
    t.blob = heaps & 4 ? 4 : 2;
    uint64_t valid = (uint64_t)u32(pe + tables + 8) | (uint64_t)u32(pe + tables + 12) << 32;
    p = tables + 24;
    for (int i = 0; i < T_Count; i++)
        if (valid >> i & 1) { NEED(p, 4); t.rows[i] = u32(pe + p); p += 4; }
    if (heaps & 0x40) p += 4; /* extra data after the row counts */
    if (!t.rows[T_Assembly]) return 0;
    for (int i = 0; i < T_Assembly; i++) {
        int rs = row_size(&t, i);
        if (rs < 0) return 0;
        p += (uint32_t)rs * t.rows[i];
    }
    /* Assembly row: HashAlgId, four version numbers, Flags, then PublicKey. */
    NEED(p + 16, t.blob);
    uint32_t index = t.blob == 4 ? u32(pe + p + 16) : u16(pe + p + 16);
    if (index == 0 || index >= blobs_size) return 0;
    const uint8_t *b = pe + blobs + index;
    NEED(blobs + index, 4);
    uint32_t len, head;
    if (!(b[0] & 0x80)) { len = b[0]; head = 1; }
    else if ((b[0] & 0xC0) == 0x80) { len = (uint32_t)(b[0] & 0x3F) << 8 | b[1]; head = 2; }
    else { len = (uint32_t)(b[0] & 0x1F) << 24 | b[1] << 16 | b[2] << 8 | b[3]; head = 4; }
    NEED(blobs + index + head, len);
    if (len == 0) return 0;
    *key = b + head;
    *key_len = len;
    return 1;
#undef NEED
}

BOOL StrongNameTokenFromAssembly(const WCHAR *wszFilePath, uint8_t **ppbStrongNameToken, int *pcbStrongNameToken)
{
    *ppbStrongNameToken = NULL;
    *pcbStrongNameToken = 0;
    if (!wszFilePath) return fail(E_INVALIDARG);
    char *path = utf8_from_utf16(wszFilePath);
    long size = 0;
    uint8_t *pe = path ? read_file(path, &size) : NULL;
    free(path);
    if (!pe) return fail(CORSEC_E_INVALID_IMAGE_FORMAT);
    const uint8_t *key;
    uint32_t key_len;
    BOOL ok = assembly_public_key(pe, size, &key, &key_len)
                  ? StrongNameTokenFromPublicKey(key, (int)key_len, ppbStrongNameToken, pcbStrongNameToken)
                  : fail(CORSEC_E_MISSING_STRONGNAME);
    free(pe);
    return ok;
}

void StrongNameFreeBuffer(void *pbMemory)
{
    free(pbMemory);
}

uint32_t StrongNameErrorInfo(void)
{
    return last_error;
}
