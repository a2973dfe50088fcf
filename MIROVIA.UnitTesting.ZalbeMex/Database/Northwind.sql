-- Northwind, as far as DataAccess and its tests read and empty it.
CREATE TABLE Customers (
    CustomerID NCHAR(5) NOT NULL PRIMARY KEY,
    CompanyName NVARCHAR(40) NOT NULL,
    ContactName NVARCHAR(30),
    ContactTitle NVARCHAR(30),
    Address NVARCHAR(60)
);
CREATE TABLE Employees (
    EmployeeID INT NOT NULL PRIMARY KEY,
    LastName NVARCHAR(20) NOT NULL,
    FirstName NVARCHAR(10) NOT NULL
);
CREATE TABLE Orders (
    OrderID INT NOT NULL PRIMARY KEY,
    CustomerID NCHAR(5) REFERENCES Customers (CustomerID),
    EmployeeID INT REFERENCES Employees (EmployeeID),
    OrderDate DATETIME
);
CREATE TABLE [Order Details] (
    OrderID INT NOT NULL REFERENCES Orders (OrderID),
    ProductID INT NOT NULL,
    Quantity SMALLINT NOT NULL,
    PRIMARY KEY (OrderID, ProductID)
);
CREATE TABLE CustomerCustomerDemo (
    CustomerID NCHAR(5) NOT NULL REFERENCES Customers (CustomerID),
    CustomerTypeID NCHAR(10) NOT NULL,
    PRIMARY KEY (CustomerID, CustomerTypeID)
);
CREATE TABLE EmployeeTerritories (
    EmployeeID INT NOT NULL REFERENCES Employees (EmployeeID),
    TerritoryID NVARCHAR(20) NOT NULL,
    PRIMARY KEY (EmployeeID, TerritoryID)
);
