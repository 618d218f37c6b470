/*
 * Stand-in for the native part of System.Data.SQLite on Linux/Mono.
 *
 * System.Data.SQLite 1.0.115.5 P/Invokes "SQLite.Interop.dll" by hashed
 * entry names.  System.Data.SQLite.dll.config (beside this file) maps each
 * of them either straight to Debian's libsqlite3 or to a function here.
 * This file only defines what libsqlite3 lacks: the *_interop helpers, the
 * dispatchers for entry names shared by several managed overloads, and a few
 * SQL functions the managed side expects (last_rows_affected, charindex,
 * reverse).
 *
 * Build: gcc -shared -fPIC -O2 -o libSQLite.Interop.so interop.c -lsqlite3
 */
#include <sqlite3.h>
#include <stddef.h>
#include <stdio.h>
#include <stdint.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

static int u8len(const char *s) { return s ? (int)strlen(s) : 0; }

static int u16len(const void *p) /* length in bytes, without the NUL */
{
  const uint16_t *s = p;
  int n = 0;
  if (!s) return 0;
  while (s[n]) n++;
  return n * 2;
}

/* ---- SQL functions registered on every connection ----------------------- */

/* last_rows_affected(): used by the EF6 provider's INSERT/UPDATE/DELETE SQL. */
static void last_rows_affected_func(sqlite3_context *ctx, int argc, sqlite3_value **argv)
{
  (void)argc; (void)argv;
  sqlite3_result_int(ctx, sqlite3_changes(sqlite3_context_db_handle(ctx)));
}

/* charindex(needle, haystack [, start]): 1-based character position, 0 when
   not found.  The EF6 provider emits it for String.IndexOf / Contains. */
static void charindex_func(sqlite3_context *ctx, int argc, sqlite3_value **argv)
{
  const unsigned char *needle, *hay, *p;
  int nNeedle, nHay, start = 1, pos = 1;
  if (sqlite3_value_type(argv[0]) == SQLITE_NULL || sqlite3_value_type(argv[1]) == SQLITE_NULL)
    return;
  needle = sqlite3_value_text(argv[0]);
  nNeedle = sqlite3_value_bytes(argv[0]);
  hay = sqlite3_value_text(argv[1]);
  nHay = sqlite3_value_bytes(argv[1]);
  if (!needle || !hay) return;
  if (argc == 3) start = sqlite3_value_int(argv[2]);
  if (start < 1) start = 1;
  for (p = hay; ; pos++) {
    if (pos >= start && (hay + nHay) - p >= nNeedle && memcmp(p, needle, nNeedle) == 0) {
      sqlite3_result_int(ctx, pos);
      return;
    }
    if (p >= hay + nHay) break;
    p++;
    while (p < hay + nHay && (*p & 0xC0) == 0x80) p++; /* next UTF-8 character */
  }
  sqlite3_result_int(ctx, 0);
}

/* reverse(text): the characters in the opposite order.  The EF6 provider
   emits it for String.EndsWith. */
static void reverse_func(sqlite3_context *ctx, int argc, sqlite3_value **argv)
{
  const unsigned char *s;
  unsigned char *out;
  int n, i = 0, len;
  (void)argc;
  if (sqlite3_value_type(argv[0]) == SQLITE_NULL) return;
  s = sqlite3_value_text(argv[0]);
  n = sqlite3_value_bytes(argv[0]);
  out = sqlite3_malloc(n + 1);
  if (!s || !out) { sqlite3_free(out); return; }
  while (i < n) {
    for (len = 1; i + len < n && (s[i + len] & 0xC0) == 0x80; len++) ; /* one UTF-8 character */
    memcpy(out + n - i - len, s + i, len);
    i += len;
  }
  out[n] = 0;
  sqlite3_result_text(ctx, (const char *)out, n, sqlite3_free);
}

/* ---- open / close / prepare --------------------------------------------- */

/* extFuncs: bit 1 = extension functions, bit 2 = no core functions. */
EXPORT int sqlite3_open_interop(const char *filename, const char *vfs, int flags, int extFuncs, sqlite3 **ppdb)
{
  int rc = sqlite3_open_v2(filename, ppdb, flags, vfs);
  if (rc == SQLITE_OK && ppdb && *ppdb) {
    if (!(extFuncs & 2))
      sqlite3_create_function(*ppdb, "last_rows_affected", 0, SQLITE_UTF8, 0, last_rows_affected_func, 0, 0);
    if (extFuncs & 1) {
      sqlite3_create_function(*ppdb, "charindex", 2, SQLITE_UTF8 | SQLITE_DETERMINISTIC, 0, charindex_func, 0, 0);
      sqlite3_create_function(*ppdb, "charindex", 3, SQLITE_UTF8 | SQLITE_DETERMINISTIC, 0, charindex_func, 0, 0);
      sqlite3_create_function(*ppdb, "reverse", 1, SQLITE_UTF8 | SQLITE_DETERMINISTIC, 0, reverse_func, 0, 0);
    }
  }
  return rc;
}

/* Same, but a new database is created with UTF-16 text encoding. */
EXPORT int sqlite3_open16_interop(const char *filename, const char *vfs, int flags, int extFuncs, sqlite3 **ppdb)
{
  int rc = sqlite3_open_interop(filename, vfs, flags, extFuncs, ppdb);
  if (rc == SQLITE_OK && ppdb && *ppdb)
    sqlite3_exec(*ppdb, "PRAGMA encoding = 'UTF-16'", 0, 0, 0);
  return rc;
}

EXPORT int sqlite3_close_interop(sqlite3 *db) { return sqlite3_close_v2(db); }
EXPORT int sqlite3_finalize_interop(sqlite3_stmt *stmt) { return sqlite3_finalize(stmt); }
EXPORT int sqlite3_reset_interop(sqlite3_stmt *stmt) { return sqlite3_reset(stmt); }
EXPORT int sqlite3_changes_interop(sqlite3 *db) { return sqlite3_changes(db); }
EXPORT int sqlite3_backup_finish_interop(sqlite3_backup *p) { return sqlite3_backup_finish(p); }
EXPORT int sqlite3_blob_close_interop(sqlite3_blob *p) { return sqlite3_blob_close(p); }
EXPORT int sqlite3_malloc_size_interop(void *p) { return (int)sqlite3_msize(p); }

EXPORT const char *sqlite3_errmsg_interop(sqlite3 *db, int *plen)
{
  const char *s = sqlite3_errmsg(db);
  if (plen) *plen = u8len(s);
  return s;
}

EXPORT int sqlite3_prepare_interop(sqlite3 *db, const char *sql, int nbytes, sqlite3_stmt **ppstmt, const char **pztail, int *plen)
{
  int rc = sqlite3_prepare_v2(db, sql, nbytes, ppstmt, pztail);
  if (plen) *plen = (pztail && *pztail) ? u8len(*pztail) : 0;
  return rc;
}

/* ---- string getters returning (pointer, length in bytes) ---------------- */

#define STR8(fn, call) \
  EXPORT const char *fn##_interop(sqlite3_stmt *stmt, int i, int *plen) \
  { const char *s = (const char *)call(stmt, i); if (plen) *plen = u8len(s); return s; }
#define STR16(fn, call) \
  EXPORT const void *fn##_interop(sqlite3_stmt *stmt, int i, int *plen) \
  { const void *s = call(stmt, i); if (plen) *plen = u16len(s); return s; }

STR8(sqlite3_bind_parameter_name, sqlite3_bind_parameter_name)
STR8(sqlite3_column_name, sqlite3_column_name)
STR16(sqlite3_column_name16, sqlite3_column_name16)
STR8(sqlite3_column_decltype, sqlite3_column_decltype)
STR16(sqlite3_column_decltype16, sqlite3_column_decltype16)
STR8(sqlite3_column_database_name, sqlite3_column_database_name)
STR16(sqlite3_column_database_name16, sqlite3_column_database_name16)
STR8(sqlite3_column_table_name, sqlite3_column_table_name)
STR16(sqlite3_column_table_name16, sqlite3_column_table_name16)
STR8(sqlite3_column_origin_name, sqlite3_column_origin_name)
STR16(sqlite3_column_origin_name16, sqlite3_column_origin_name16)

EXPORT const unsigned char *sqlite3_column_text_interop(sqlite3_stmt *stmt, int i, int *plen)
{
  const unsigned char *s = sqlite3_column_text(stmt, i);
  if (plen) *plen = sqlite3_column_bytes(stmt, i);
  return s;
}

EXPORT const void *sqlite3_column_text16_interop(sqlite3_stmt *stmt, int i, int *plen)
{
  const void *s = sqlite3_column_text16(stmt, i);
  if (plen) *plen = sqlite3_column_bytes16(stmt, i);
  return s;
}

EXPORT const unsigned char *sqlite3_value_text_interop(sqlite3_value *v, int *plen)
{
  const unsigned char *s = sqlite3_value_text(v);
  if (plen) *plen = sqlite3_value_bytes(v);
  return s;
}

EXPORT const void *sqlite3_value_text16_interop(sqlite3_value *v, int *plen)
{
  const void *s = sqlite3_value_text16(v);
  if (plen) *plen = sqlite3_value_bytes16(v);
  return s;
}

/* ---- schema information --------------------------------------------------- */

EXPORT int sqlite3_table_column_metadata_interop(sqlite3 *db, const char *zDb, const char *zTable, const char *zColumn,
    const char **pzDataType, const char **pzCollSeq, int *pNotNull, int *pPrimaryKey, int *pAutoinc, int *pdtLen, int *pcsLen)
{
  int rc = sqlite3_table_column_metadata(db, zDb, zTable, zColumn, pzDataType, pzCollSeq, pNotNull, pPrimaryKey, pAutoinc);
  if (pdtLen) *pdtLen = pzDataType ? u8len(*pzDataType) : 0;
  if (pcsLen) *pcsLen = pzCollSeq ? u8len(*pzCollSeq) : 0;
  return rc;
}

/* Sort order, conflict option (2 = ABORT for unique indexes, else 0) and
   collation of one index column, via PRAGMA index_xinfo / index_list. */
EXPORT int sqlite3_index_column_info_interop(sqlite3 *db, const char *zDb, const char *zIndex, const char *zColumn,
    int *sortOrder, int *onError, const char **pzColl, int *plen)
{
  static __thread char coll[256];
  sqlite3_stmt *st = 0;
  char *sql;
  int rc;
  if (!db || !zIndex || !zColumn) return SQLITE_ERROR;
  if (!zDb) zDb = "main";
  sql = sqlite3_mprintf(
      "SELECT x.\"desc\", x.coll, (SELECT l.\"unique\" FROM pragma_index_list(m.tbl_name, %Q) l WHERE l.name = m.name)"
      " FROM \"%w\".sqlite_master m, pragma_index_xinfo(m.name, %Q) x"
      " WHERE m.type = 'index' AND m.name = ?1 COLLATE NOCASE AND x.name = ?2 COLLATE NOCASE AND x.key",
      zDb, zDb, zDb);
  if (!sql) return SQLITE_NOMEM;
  rc = sqlite3_prepare_v2(db, sql, -1, &st, 0);
  sqlite3_free(sql);
  if (rc != SQLITE_OK) return rc;
  sqlite3_bind_text(st, 1, zIndex, -1, SQLITE_STATIC);
  sqlite3_bind_text(st, 2, zColumn, -1, SQLITE_STATIC);
  if (sqlite3_step(st) == SQLITE_ROW) {
    const char *c = (const char *)sqlite3_column_text(st, 1);
    snprintf(coll, sizeof coll, "%s", c ? c : "");
    if (sortOrder) *sortOrder = sqlite3_column_int(st, 0);
    if (onError) *onError = sqlite3_column_int(st, 2) ? 2 : 0;
    if (pzColl) *pzColl = coll;
    if (plen) *plen = u8len(coll);
    rc = SQLITE_OK;
  } else {
    rc = SQLITE_ERROR;
  }
  sqlite3_finalize(st);
  return rc;
}

/* Need SQLite internals (VDBE cursors); not available from libsqlite3.
   The managed side then simply has no hidden rowid for KeyInfo readers. */
EXPORT int sqlite3_table_cursor_interop(sqlite3_stmt *stmt, int iDb, int rootPage)
{
  (void)stmt; (void)iDb; (void)rootPage;
  return -1;
}

EXPORT int sqlite3_cursor_rowid_interop(sqlite3_stmt *stmt, int cursor, sqlite3_int64 *prowid)
{
  (void)stmt; (void)cursor; (void)prowid;
  return SQLITE_ERROR;
}

/* ---- user-defined functions ---------------------------------------------- */

typedef void (*func_cb)(sqlite3_context *, int, sqlite3_value **);
typedef void (*final_cb)(sqlite3_context *);

/* needCollSeq (SQLiteFunctionEx collation access) cannot be honoured without
   SQLite internals; such functions see an empty collation sequence. */
EXPORT int sqlite3_create_function_interop(sqlite3 *db, const char *zName, int nArg, int eTextRep, void *pUser,
    func_cb xFunc, func_cb xStep, final_cb xFinal, int needCollSeq)
{
  (void)needCollSeq; /* SQLITE_UTF16 already means native byte order here */
  return sqlite3_create_function(db, zName, nArg, eTextRep, pUser, xFunc, xStep, xFinal);
}

EXPORT const char *sqlite3_context_collseq_interop(sqlite3_context *ctx, int *ptype, int *penc, int *plen)
{
  (void)ctx;
  if (ptype) *ptype = 0;
  if (penc) *penc = 0;
  if (plen) *plen = 0;
  return 0;
}

EXPORT int sqlite3_context_collcompare_interop(sqlite3_context *ctx, const void *p1, int n1, const void *p2, int n2)
{
  (void)ctx; (void)p1; (void)n1; (void)p2; (void)n2;
  return 2; /* same as the original when the function has no collation */
}

/* ---- entry names shared by several managed overloads ---------------------- */

/* sqlite3_config_none(op), sqlite3_config_int(op, int),
   sqlite3_config_log(op, callback, pUser) all use one entry name. */
EXPORT int interop_config(int op, void *a, void *b)
{
  switch (op) {
    case SQLITE_CONFIG_LOG:
      return sqlite3_config(op, a, b);
    case 0: /* SQLITE_CONFIG_NONE: probes for SQLITE_MISUSE (already initialized) */
    case SQLITE_CONFIG_SINGLETHREAD:
    case SQLITE_CONFIG_MULTITHREAD:
    case SQLITE_CONFIG_SERIALIZED:
      return sqlite3_config(op);
    default:
      return sqlite3_config(op, (int)(intptr_t)a);
  }
}

/* sqlite3_db_config_charptr(db, op, char*), sqlite3_db_config_int_refint(db,
   op, int, int*) and sqlite3_db_config_intptr_two_ints(db, op, void*, int,
   int) likewise share one entry name. */
EXPORT int interop_db_config(sqlite3 *db, int op, void *a, void *b, void *c)
{
  switch (op) {
    case SQLITE_DBCONFIG_MAINDBNAME:
      return sqlite3_db_config(db, op, (const char *)a);
    case SQLITE_DBCONFIG_LOOKASIDE:
      return sqlite3_db_config(db, op, a, (int)(intptr_t)b, (int)(intptr_t)c);
    default:
      return sqlite3_db_config(db, op, (int)(intptr_t)a, (int *)b);
  }
}

/* sqlite3_key, sqlite3_rekey (encryption) and the sqlite3_win32_* calls. */
EXPORT int interop_unsupported(void) { return SQLITE_NOTFOUND; }

/* ---- version information ------------------------------------------------- */

EXPORT const char *interop_libversion(void) { return "1.0.115.5"; }
EXPORT const char *interop_sourceid(void) { return "libSQLite.Interop.so stand-in over system libsqlite3"; }
EXPORT int interop_compileoption_used(const char *zOptName) { (void)zOptName; return 0; }
EXPORT const char *interop_compileoption_get(int n) { (void)n; return 0; }

/* ---- virtual tables (SQLiteModule) --------------------------------------- */

typedef struct {
  sqlite3_module mod; /* own copy: the managed one is a temporary */
  void *pClientData;
  void (*xDestroy)(void *);
  sqlite3 *db;
  char *zName;
} interop_module;

static void interop_module_free(void *p)
{
  interop_module *m = p;
  if (m->xDestroy) m->xDestroy(m->pClientData);
  sqlite3_free(m->zName);
  sqlite3_free(m);
}

EXPORT void *sqlite3_create_disposable_module(sqlite3 *db, const char *zName, const sqlite3_module *p,
    void *pClientData, void (*xDestroy)(void *))
{
  interop_module *m;
  if (!db || !zName || !p) return 0;
  m = sqlite3_malloc(sizeof *m);
  if (!m) return 0;
  memset(m, 0, sizeof *m);
  /* The managed struct is a version-2 module (up to xRollbackTo). */
  memcpy(&m->mod, p, offsetof(sqlite3_module, xShadowName));
  if (m->mod.iVersion > 2) m->mod.iVersion = 2;
  m->pClientData = pClientData;
  m->xDestroy = xDestroy;
  m->db = db;
  m->zName = sqlite3_mprintf("%s", zName);
  /* pAux (the 2nd argument of xCreate/xConnect) is m, not pClientData.
     On failure SQLite itself calls interop_module_free(m). */
  if (sqlite3_create_module_v2(db, zName, &m->mod, m, interop_module_free) != SQLITE_OK) return 0;
  return m;
}

EXPORT void sqlite3_dispose_module(void *p)
{
  interop_module *m = p;
  char *zName;
  if (!m || !m->zName) return;
  zName = sqlite3_mprintf("%s", m->zName);
  if (zName) sqlite3_create_module_v2(m->db, zName, 0, 0, 0); /* drop; SQLite frees m */
  sqlite3_free(zName);
}
