-- Sample databases for the forms, standing in for the files the Design Card Manager keeps (it is
-- not rebuilt). Run by setup.sh in the sample folder: the main file is the SQL database (ODBC DSN
-- quateNia) and each .mdb file is a SQLite database standing in for an Access file.

-- SQL database: the sql design's KEYTABLENAME table, also the Import form's SQL Server database.
-- Text columns ignore case, as SQL Server's default collation does.
CREATE TABLE Staff (PSYS_SERIAL INTEGER, FirstName TEXT COLLATE NOCASE, LastName TEXT COLLATE NOCASE,
  Department TEXT COLLATE NOCASE, TelNo TEXT COLLATE NOCASE, Notes TEXT COLLATE NOCASE, DOB TEXT COLLATE NOCASE);
INSERT INTO Staff (PSYS_SERIAL, FirstName, LastName, Department) VALUES
  (1, 'Ann', 'Smith', 'Sales'), (2, 'ann ', 'Jones', ''), (3, 'Bob', 'Brown', NULL), (4, 'Carol', 'White', 'Finance');

-- Card design "Staff Card" (Driver sql): its records live in the SQL table above.
ATTACH 'StaffCard.mdb' AS staff;
CREATE TABLE staff.CARDCONFIG (CONFIGFIELD TEXT, CONFIGVALUE TEXT);
INSERT INTO staff.CARDCONFIG VALUES ('KEYTABLENAME', 'Staff'), ('SOURCEDBQ', 'quateNia');
CREATE TABLE staff.FIELDCONFIG (FIELDINDEX INTEGER, TABLEFIELD TEXT);
INSERT INTO staff.FIELDCONFIG VALUES (2, 'FirstName'), (3, 'LastName'), (4, 'Department');
CREATE TABLE staff.RECORDS_Staff_Card (PSYS_SERIAL INTEGER);
INSERT INTO staff.RECORDS_Staff_Card VALUES (1), (2), (3), (4);

-- Card design "Visitor Card" (Driver access): its records live in CONTENTS.
ATTACH 'VisitorCard.mdb' AS visitor;
CREATE TABLE visitor.OBJECTS (FieldIndex INTEGER, Content TEXT, FieldType INTEGER);
INSERT INTO visitor.OBJECTS VALUES (2, 'Forename', 4), (3, 'Surname', 4), (4, 'Company', 4), (5, 'Photo', 2),
  (6, 'Signature', 512), (7, 'Logo', 3);
CREATE TABLE visitor.CONTENTS (SMM_SERIAL INTEGER, SMM_FLAGS TEXT, SMM_MODTM TEXT, USERINFO1 TEXT, USERINFO2 TEXT,
  USERINFO3 TEXT, USERINFO4 TEXT);
INSERT INTO visitor.CONTENTS VALUES (1, '0', '20260101120000', '01,01,2026', 'Dan', 'Green', 'Acme'),
  (2, '0', '20260101120000', '01,01,2026', 'Eve', 'Black', 'Initech');

-- InstantID database (ODBC DSN InstantID too): IDConfig names the fields, ID_Pro holds the records.
ATTACH 'InstantID.mdb' AS instantid;
CREATE TABLE instantid.IDConfig (F_Key TEXT, Xtra_1 TEXT, Xtra_2 TEXT, Xtra_3 TEXT);
INSERT INTO instantid.IDConfig VALUES ('1', '1', 'First Name', ''), ('2', '1', 'Last Name', ''),
  ('52', '1', 'Date Of Birth', ''), ('61', '1', 'Telephone', ''), ('48', '1', 'Unused', ''), ('3', '0', 'Hidden', '0');
CREATE TABLE instantid.ID_Pro (IS_KEY TEXT, Text_1_25 TEXT, Text_2_25 TEXT, Text_3_25 TEXT, Text_46_255 TEXT,
  Date_2 TEXT, Number_1 TEXT, Memo_1 TEXT, Blob_1 BLOB, Blob_2 BLOB);
INSERT INTO instantid.ID_Pro VALUES
  ('0000005', 'Fay', 'Hill', '', '', '31/01/1980 00:00:00', '01234 567890 ext 12', '',
   X'424D460000000000000036000000280000000200000002000000010018000000000010000000130B0000130B000000000000000000000000FF0000FF00000000FF0000FF0000',
   X'424D460000000000000036000000280000000200000002000000010018000000000010000000130B0000130B00000000000000000000FF0000FF00000000FF0000FF00000000'),
  ('0000006', 'Gus', 'Lake', '', '', '15/06/1975 00:00:00', '07700 900123', '', NULL, NULL);
