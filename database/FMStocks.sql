-- FMStocks database: tables, stored procedures and seed data (FMStocks and the SylaLio store).
-- Plain T-SQL; batches are separated by GO.

CREATE TABLE Accounts (
    AccountID int IDENTITY(1,1) PRIMARY KEY,
    FirstName varchar(30) NOT NULL,
    LastName varchar(30) NOT NULL,
    Password varchar(30) NOT NULL,
    Email varchar(50) NOT NULL UNIQUE,
    Balance money NOT NULL DEFAULT (0),
    DateOpened datetime NOT NULL DEFAULT (getdate())
)
GO
CREATE TABLE Stocks (
    Ticker varchar(12) NOT NULL PRIMARY KEY,
    Company varchar(80) NOT NULL,
    Exchange varchar(10) NOT NULL,
    Price money NOT NULL,
    MarketCap float NULL,
    Sales float NULL,
    DailyDollarVol float NULL,
    SalesGrowth float NULL,
    EPSGrowth float NULL,
    NetProfitMargin float NULL,
    InsiderShares float NULL
)
GO
CREATE TABLE Transactions (
    TxID int IDENTITY(1,1) PRIMARY KEY,
    AccountID int NOT NULL,
    Ticker varchar(12) NOT NULL,
    TxType char(1) NOT NULL,
    Shares int NOT NULL,
    Price money NOT NULL,
    TxDate datetime NOT NULL DEFAULT (getdate())
)
GO
CREATE TABLE History (
    Ticker varchar(12) NOT NULL,
    TradeDate datetime NOT NULL,
    Price money NOT NULL,
    Volume int NOT NULL,
    PRIMARY KEY (Ticker, TradeDate)
)
GO
CREATE TABLE Products (
    SKU int NOT NULL PRIMARY KEY,
    Description varchar(100) NOT NULL,
    Price money NOT NULL
)
GO
CREATE TABLE ShoppingCart (
    AccountID int NOT NULL,
    SKU int NOT NULL,
    Quantity int NOT NULL,
    PRIMARY KEY (AccountID, SKU)
)
GO

-- Accounts

CREATE PROCEDURE Account_VerifyUser
    @Email varchar(50),
    @Password varchar(30),
    @AccountID int OUTPUT,
    @FullName varchar(61) OUTPUT
AS
    SET @AccountID = 0
    SET @FullName = ''
    SELECT @AccountID = AccountID, @FullName = FirstName + ' ' + LastName
    FROM Accounts WHERE Email = @Email AND Password = @Password
    RETURN @AccountID
GO
CREATE PROCEDURE Account_GetInfo
    @AccountID int,
    @FullName varchar(61) OUTPUT,
    @Email varchar(50) OUTPUT,
    @Balance money OUTPUT
AS
    SELECT @FullName = FirstName + ' ' + LastName, @Email = Email, @Balance = Balance
    FROM Accounts WHERE AccountID = @AccountID
GO
CREATE PROCEDURE Account_Add
    @FirstName varchar(30),
    @LastName varchar(30),
    @Password varchar(30),
    @Email varchar(50),
    @AccountID int OUTPUT
AS
    SET @AccountID = 0
    IF EXISTS (SELECT * FROM Accounts WHERE Email = @Email)
        RETURN 0
    INSERT INTO Accounts (FirstName, LastName, Password, Email, Balance)
    VALUES (@FirstName, @LastName, @Password, @Email, 100000)
    SET @AccountID = SCOPE_IDENTITY()
    RETURN @AccountID
GO
CREATE PROCEDURE Account_ListPositions
    @AccountID int
AS
    SELECT t.Ticker AS ticker, s.Company AS company,
           SUM(CASE WHEN t.TxType = 'B' THEN t.Shares ELSE -t.Shares END) AS SharesOwned,
           s.Price AS LastPrice,
           SUM(CASE WHEN t.TxType = 'B' THEN t.Shares * t.Price ELSE 0 END) /
               SUM(CASE WHEN t.TxType = 'B' THEN t.Shares ELSE 0 END) AS AvgPricePaid
    FROM Transactions t JOIN Stocks s ON s.Ticker = t.Ticker
    WHERE t.AccountID = @AccountID
    GROUP BY t.Ticker, s.Company, s.Price
    HAVING SUM(CASE WHEN t.TxType = 'B' THEN t.Shares ELSE -t.Shares END) > 0
    ORDER BY t.Ticker
GO
CREATE PROCEDURE Account_Summary
    @AccountID int
AS
    SELECT a.AccountID, a.Balance,
           ISNULL((SELECT SUM(CASE WHEN t.TxType = 'B' THEN t.Shares ELSE -t.Shares END * s.Price)
                   FROM Transactions t JOIN Stocks s ON s.Ticker = t.Ticker
                   WHERE t.AccountID = a.AccountID), 0) AS MarketValue,
           ISNULL((SELECT SUM(CASE WHEN t.TxType = 'B' THEN t.Shares * t.Price ELSE -t.Shares * t.Price END)
                   FROM Transactions t WHERE t.AccountID = a.AccountID), 0) AS TotalInvested
    FROM Accounts a WHERE a.AccountID = @AccountID
GO

-- Stocks

CREATE PROCEDURE Ticker_VerifySymbol
    @Ticker varchar(12)
AS
    SELECT Ticker FROM Stocks WHERE Ticker = @Ticker
GO
CREATE PROCEDURE Ticker_ListByTicker
    @Ticker varchar(12)
AS
    SELECT Ticker, Company, Exchange, Price FROM Stocks WHERE Ticker LIKE @Ticker + '%' ORDER BY Ticker
GO
CREATE PROCEDURE Ticker_ListByCompany
    @Company varchar(80)
AS
    SELECT Ticker, Company, Exchange, Price FROM Stocks WHERE Company LIKE '%' + @Company + '%' ORDER BY Ticker
GO
CREATE PROCEDURE Ticker_GetFundamentals
    @Ticker varchar(12)
AS
    SELECT Ticker, Company, Exchange, Price, MarketCap, Sales, DailyDollarVol, SalesGrowth, EPSGrowth,
           NetProfitMargin, InsiderShares
    FROM Stocks WHERE Ticker = @Ticker
GO

-- Orders: TxID is the order number; 0 when the order cannot be filled.

CREATE PROCEDURE Broker_Buy
    @AccountID int,
    @Ticker varchar(12),
    @Shares int,
    @TxID int OUTPUT
AS
    DECLARE @Price money
    SET @TxID = 0
    SELECT @Price = Price FROM Stocks WHERE Ticker = @Ticker
    IF @Price IS NULL OR @Shares <= 0
        RETURN 0
    IF ISNULL((SELECT Balance FROM Accounts WHERE AccountID = @AccountID), 0) < @Price * @Shares
        RETURN 0
    INSERT INTO Transactions (AccountID, Ticker, TxType, Shares, Price) VALUES (@AccountID, @Ticker, 'B', @Shares, @Price)
    SET @TxID = SCOPE_IDENTITY()
    UPDATE Accounts SET Balance = Balance - @Price * @Shares WHERE AccountID = @AccountID
    RETURN @TxID
GO
CREATE PROCEDURE Broker_Sell
    @AccountID int,
    @Ticker varchar(12),
    @Shares int,
    @TxID int OUTPUT
AS
    DECLARE @Price money
    DECLARE @Owned int
    SET @TxID = 0
    SELECT @Owned = ISNULL(SUM(CASE WHEN TxType = 'B' THEN Shares ELSE -Shares END), 0)
    FROM Transactions WHERE AccountID = @AccountID AND Ticker = @Ticker
    IF @Shares <= 0 OR @Owned < @Shares
        RETURN 0
    SELECT @Price = Price FROM Stocks WHERE Ticker = @Ticker
    INSERT INTO Transactions (AccountID, Ticker, TxType, Shares, Price) VALUES (@AccountID, @Ticker, 'S', @Shares, @Price)
    SET @TxID = SCOPE_IDENTITY()
    UPDATE Accounts SET Balance = Balance + @Price * @Shares WHERE AccountID = @AccountID
    RETURN @TxID
GO

-- SylaLio store

CREATE PROCEDURE Product_List
AS
    SELECT SKU, Description, Price FROM Products ORDER BY SKU
GO
CREATE PROCEDURE Product_FindByDescription
    @Description varchar(100)
AS
    SELECT SKU, Description, Price FROM Products WHERE Description LIKE '%' + @Description + '%' ORDER BY SKU
GO
CREATE PROCEDURE Product_GetBySKU
    @SKU int
AS
    SELECT SKU, Description, Price FROM Products WHERE SKU = @SKU
GO
CREATE PROCEDURE ShoppingCart_GetByKey
    @AccountID int,
    @SKU int
AS
    SELECT AccountID, SKU, Quantity FROM ShoppingCart WHERE AccountID = @AccountID AND SKU = @SKU
GO
CREATE PROCEDURE ShoppingCart_Add
    @AccountID int,
    @SKU int,
    @Quantity int
AS
    INSERT INTO ShoppingCart (AccountID, SKU, Quantity) VALUES (@AccountID, @SKU, @Quantity)
GO
CREATE PROCEDURE ShoppingCart_Modify
    @AccountID int,
    @SKU int,
    @Quantity int
AS
    UPDATE ShoppingCart SET Quantity = @Quantity WHERE AccountID = @AccountID AND SKU = @SKU
GO
CREATE PROCEDURE ShoppingCart_Remove
    @AccountID int,
    @SKU int
AS
    DELETE FROM ShoppingCart WHERE AccountID = @AccountID AND SKU = @SKU
GO
CREATE PROCEDURE ShoppingCart_RemoveAll
    @AccountID int
AS
    DELETE FROM ShoppingCart WHERE AccountID = @AccountID
GO
CREATE PROCEDURE ShoppingCart_ListByAccount
    @AccountID int
AS
    SELECT c.SKU, p.Description, p.Price, c.Quantity, p.Price * c.Quantity AS Total
    FROM ShoppingCart c JOIN Products p ON p.SKU = c.SKU
    WHERE c.AccountID = @AccountID
    ORDER BY c.SKU
GO
CREATE PROCEDURE ShoppingCart_TotalByAccount
    @AccountID int
AS
    SELECT ISNULL(SUM(c.Quantity), 0) AS Items, ISNULL(SUM(p.Price * c.Quantity), 0) AS Total
    FROM ShoppingCart c JOIN Products p ON p.SKU = c.SKU
    WHERE c.AccountID = @AccountID
GO

-- Seed data

INSERT INTO Accounts (FirstName, LastName, Password, Email, Balance) VALUES ('Test', 'Account One', 'ta', 'ta1', 100000)
INSERT INTO Accounts (FirstName, LastName, Password, Email, Balance) VALUES ('Test', 'Account Two', 'ta', 'ta2', 50000)
GO
INSERT INTO Stocks VALUES ('GE', 'General Electric Company', 'NYSE', 42.50, 420000, 129000, 1250, 11.5, 14.2, 10.6, 0.5)
INSERT INTO Stocks VALUES ('GEER', 'Geerlings & Wade Inc', 'NASDAQ', 4.25, 16, 34, 0.2, 8.1, -12.0, 2.3, 31.0)
INSERT INTO Stocks VALUES ('GEC', 'General Electric Capital Corp', 'NYSE', 25.10, 5200, 900, 3.5, 4.0, 6.5, 8.2, 1.0)
INSERT INTO Stocks VALUES ('MSFT', 'Microsoft Corporation', 'NASDAQ', 85.75, 460000, 22900, 4100, 28.0, 31.0, 39.4, 22.0)
INSERT INTO Stocks VALUES ('AMZN', 'Amazon.com Inc', 'NASDAQ', 64.00, 22000, 1640, 1200, 169.0, -45.0, -20.0, 40.0)
INSERT INTO Stocks VALUES ('PETS', 'Pets.com Inc', 'NASDAQ', 0.19, 4, 5, 0.1, 320.0, -90.0, -150.0, 12.0)
INSERT INTO Stocks VALUES ('IBM', 'International Business Machines', 'NYSE', 112.00, 200000, 88000, 900, 6.0, 9.0, 8.9, 0.4)
GO
INSERT INTO Transactions (AccountID, Ticker, TxType, Shares, Price, TxDate) VALUES (1, 'GE', 'B', 100, 40.00, '2026-01-15 10:30:00')
INSERT INTO Transactions (AccountID, Ticker, TxType, Shares, Price, TxDate) VALUES (1, 'MSFT', 'B', 50, 80.00, '2026-02-02 11:00:00')
GO
INSERT INTO History VALUES ('GE', '2026-11-30', 41.10, 1520000)
INSERT INTO History VALUES ('GE', '2026-12-01', 41.75, 1380000)
INSERT INTO History VALUES ('GE', '2026-12-02', 42.05, 1610000)
INSERT INTO History VALUES ('GE', '2026-12-03', 41.90, 1290000)
INSERT INTO History VALUES ('GE', '2026-12-04', 42.50, 1450000)
INSERT INTO History VALUES ('MSFT', '2026-12-04', 85.75, 2100000)
GO
INSERT INTO Products VALUES (1001001, 'Stuffed Teddy Bear', 14.95)
INSERT INTO Products VALUES (1002003, 'Wooden Train Set', 39.50)
INSERT INTO Products VALUES (1003005, 'Kite with Tail', 9.99)
INSERT INTO Products VALUES (1004007, 'Stuffed Gorilla', 24.95)
INSERT INTO Products VALUES (1005009, 'Gorilla Puppet', 12.50)
INSERT INTO Products VALUES (1006011, 'Building Blocks', 19.99)
GO
