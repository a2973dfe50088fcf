-- SampleDatabase: the two tables the example suite fills and reads.
CREATE TABLE TestTable (
    Name NVARCHAR(50),
    Email NVARCHAR(100),
    DOB DATETIME
);
CREATE TABLE TestTable2 (
    Name NVARCHAR(50),
    Email NVARCHAR(100),
    DOB DATETIME
);
