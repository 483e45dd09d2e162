-- Stand-in for SQL Server: the T-SQL functions and operators that the project's SQL and Entity Framework's
-- generated SQL use, written for PostgreSQL 15. Loaded once into a new database (scripts/db.sh).

-- GETDATE(): the current local date and time.
CREATE FUNCTION public.getdate() RETURNS timestamp LANGUAGE sql AS $$ SELECT clock_timestamp()::timestamp $$;

-- DATEDIFF(part, a, b): the number of part boundaries crossed from a to b, as SQL Server counts them.
CREATE FUNCTION public.datediff(part text, a timestamp, b timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$
SELECT (CASE lower(part)
    WHEN 'year' THEN extract(year FROM b) - extract(year FROM a)
    WHEN 'month' THEN (extract(year FROM b) - extract(year FROM a)) * 12 + extract(month FROM b) - extract(month FROM a)
    WHEN 'day' THEN b::date - a::date
    WHEN 'hour' THEN extract(epoch FROM date_trunc('hour', b) - date_trunc('hour', a)) / 3600
    WHEN 'minute' THEN extract(epoch FROM date_trunc('minute', b) - date_trunc('minute', a)) / 60
    WHEN 'second' THEN extract(epoch FROM date_trunc('second', b) - date_trunc('second', a))
END)::integer $$;

-- CHARINDEX(find, text): 1-based position of find in text, 0 when absent.
CREATE FUNCTION public.charindex(find text, search text) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT strpos(search, find) $$;

-- STR(n): n rounded to a whole number, right-justified in 10 characters.
CREATE FUNCTION public.str(n numeric) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT lpad(round(n)::text, 10) $$;

-- ISNULL(a, b).
CREATE FUNCTION public.isnull(a anycompatible, b anycompatible) RETURNS anycompatible LANGUAGE sql IMMUTABLE AS $$ SELECT coalesce(a, b) $$;

-- FORMAT(datetime, '.NET pattern') for the patterns in use: dd, MM, yyyy, HH, hh, mm, ss, tt.
CREATE FUNCTION public.format(t timestamp, pattern text) RETURNS text LANGUAGE sql IMMUTABLE AS $$
SELECT to_char(t, replace(replace(replace(replace(replace(replace(replace(pattern,
    'yyyy', 'YYYY'), 'dd', 'DD'), 'HH', 'HH24'), 'hh', 'HH12'), 'mm', 'MI'), 'ss', 'SS'), 'tt', 'AM')) $$;

-- text + text: string concatenation.
CREATE FUNCTION public.tsql_concat(a text, b text) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT a || b $$;
CREATE OPERATOR public.+ (LEFTARG = text, RIGHTARG = text, FUNCTION = public.tsql_concat);

-- bit columns are boolean here; T-SQL compares them with 1 and 0.
CREATE FUNCTION public.tsql_bool_eq(a boolean, b integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT a = (b <> 0) $$;
CREATE FUNCTION public.tsql_bool_eq(a integer, b boolean) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT (a <> 0) = b $$;
CREATE FUNCTION public.tsql_bool_ne(a boolean, b integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT a <> (b <> 0) $$;
CREATE FUNCTION public.tsql_bool_ne(a integer, b boolean) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT (a <> 0) <> b $$;
CREATE OPERATOR public.= (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = public.tsql_bool_eq, COMMUTATOR = OPERATOR(public.=));
CREATE OPERATOR public.= (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = public.tsql_bool_eq, COMMUTATOR = OPERATOR(public.=));
CREATE OPERATOR public.<> (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = public.tsql_bool_ne, COMMUTATOR = OPERATOR(public.<>));
CREATE OPERATOR public.<> (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = public.tsql_bool_ne, COMMUTATOR = OPERATOR(public.<>));

-- SQL Server assigns 1 and 0 to bit columns: let integers be assigned to boolean columns.
UPDATE pg_catalog.pg_cast SET castcontext = 'a' WHERE castsource = 'integer'::regtype AND casttarget = 'boolean'::regtype;
