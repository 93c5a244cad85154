-- Passwords.sdf as shipped: the schema that DalContext's SQL implies, the labels and the
-- categories that a new password's fields come from, and the master password "master" as the
-- SQL Server Compact stand-in (stubs/SqlServerCe) keeps it: its SHA-256 hash. Names compare
-- without regard to case (collate nocase), as SQL Server Compact compares text.
create table SqlCePassword (Hash nvarchar not null);
insert into SqlCePassword values ('fc613b4dfd6736a7bd268c8a0e74ed0d1c04a959f59dd74ef2874983fd443fc9');

create table Category (Id integer primary key autoincrement, Name nvarchar not null collate nocase, Modified datetime);
create table Password (Id integer primary key autoincrement, Name nvarchar not null collate nocase, IsFavorite bit not null, Modified datetime);
create table Label (Id integer primary key autoincrement, Name nvarchar not null, Type smallint not null, [Index] smallint not null, Modified datetime);
create table PasswordItem (PasswordId int not null, LabelId int not null, Value nvarchar not null, Modified datetime);
create table PasswordCategory (PasswordId int not null, CategoryId int not null);
create table CategoryLabel (CategoryId int not null, LabelId int not null);

-- Type is the ItemType: 1 String, 2 Password, 3 Decimal, 4 Memo, 5 Date, 6 Time, 8 NumericPassword, 9 MonthYear.
insert into Label (Name, Type, [Index]) values
  ('User Name', 1, 0), ('Password', 2, 1), ('Web Site', 1, 2), ('E-Mail', 1, 3),
  ('Card Number', 3, 4), ('PIN', 8, 5), ('Expiry Date', 9, 6), ('Account Number', 1, 7),
  ('Date', 5, 8), ('Time', 6, 9), ('Notes', 4, 10);

insert into Category (Name) values ('Web Accounts'), ('Bank Cards'), ('E-Mail'), ('Bank Accounts');

insert into CategoryLabel values
  (1, 1), (1, 2), (1, 3), (1, 11),
  (2, 5), (2, 6), (2, 7), (2, 11),
  (3, 4), (3, 2), (3, 11),
  (4, 8), (4, 1), (4, 2), (4, 11);
